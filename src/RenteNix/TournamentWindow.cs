/*
 * Shows a side panel for the running tournament. A loop posts the player's credits to the
 * tournament server, starting 2 s after Start and then every secondsBetweenHits. Each good answer
 * goes through onGetHitResult into RefreshUserInfo, which updates the neighbour rows, top three,
 * prize table, countdown and player count, then allows the next post through canHit. When an
 * answer marks the tournament complete, the prize is claimed and the result window opens; its OK
 * pays the credits and returns home. Init works out the slide-in position and whether the player
 * list sits faded (alpha mode). The "more" button slides the prize and top-three panels in and out
 * with tweens, tracked by hasMore and hasPlayers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SolvoTix;
using System.Linq;
using Assets.Scripts.GlobalMachine;

namespace RenteNix
{


    public class TournamentWindow : MonoBehaviourGM
    {
        [Space (10)]
        public Machine machine;
        public Windows windows;
        public GameController gameController;
        public CoinsMegaEffect coinsMegaEffect;
        public WinBonusEffect winBonusEffect;
        public AlphaHelper alphaHelper;

        public tk2dUIItem playersInfo;
        public Highlight playersIcon;
        public tk2dTextMesh numPlayers;

        [Space (10)]
        public tk2dTextMesh timeText;

        public List<TournamentUserItem> players = new List<TournamentUserItem>();
        [Space (10)]
        public Transform dummyLeft;
        public Transform depthMaskLeft;
        /// <summary>
        /// Added to the left edge to get the panel's resting x; Init subtracts it back out to test
        /// for alpha mode.
        /// </summary>
        float xOffset = -224;
        /// <summary>
        /// Alpha of the faded player list; alphaHelper fades between this and 1.
        /// </summary>
        float playersAlpha = .5f;

        [Space (10)]
        public GameObject prizeObject;
        public GameObject top3Object;
        public tk2dUIItem moreButton;
        public tk2dTextMesh moreText;
        public GameObject moreArrow;

        [Header("Prizes")]
        public DragObject prizeItems;
        public GameObject slide;
        public TournamentUserItem prizeItem;
        List<TournamentUserItem> prizeAddedItems = new List<TournamentUserItem>();

        [Space (10)]
        public tk2dTextMesh prizePoolText;
        public tk2dTextMesh positionText;
        public tk2dTextMesh prizeText;
        public tk2dTextMesh playersText;

        [Space (10)]
        public AlphaHelper tournamentBonusGameClocks;
        public tk2dTextMesh tournamentBonusGameClocksText;
        private bool wannaShowBonusClocks;

        /// <summary>
        /// 1 while the player list is fully shown, playersAlpha while it is faded; set by Init,
        /// ShowPlayers and HidePlayersAlpha.
        /// </summary>
        public float WantedAlpha { get; private set; }

        float xStart;
        /// <summary>
        /// Added to xStart to park the panel away from its resting spot; WannaActive starts it
        /// there and Show(false) tweens it back there.
        /// </summary>
        float xInvisibleOffset = -200;

        /// <summary>
        /// Local x targets of the prize panel when the "more" view is open or closed.
        /// </summary>
        float allPrizesVisibleX = 457;
        float allPrizesInvisibleX = -10;

        /// <summary>
        /// Local x targets of the top-three panel when the "more" view is open or closed.
        /// </summary>
        float top3VisibleX = 480;
        float top3InvisibleX = -10;

        /// <summary>
        /// Vertical gap between prize rows; InitSlide also uses 10 * yDf (400) as the drag range.
        /// </summary>
        float yDf = 40;

        /// <summary>
        /// hasMore turns true only when the open tween completes (MoreOrLessDone); hasPlayers is
        /// true while the list is at full alpha.
        /// </summary>
        bool hasMore;
        bool hasPlayers;

        /// <summary>
        /// Copied from each server answer; once true, Hit posts nothing more.
        /// </summary>
        ObscuredBool TournamentComplete = false;
        [Header ("Top 3")]
        [Space (10)]

        public List<TournamentUserItem> top3items = new List<TournamentUserItem>();

        /// <summary>
        /// End prize and position from the final answer; TournamentWin is zeroed on a refused claim
        /// and after payout, so it is never paid twice.
        /// </summary>
        ObscuredInt TournamentWin = 0;
        ObscuredInt TournamentPosition = 0;

        /// <summary>
        /// Starts at 5 and is replaced by the server's timeLimit after every good answer.
        /// </summary>
        float secondsBetweenHits = 5;

        /// <summary>
        /// False while a post is in flight; set back by a failed answer or at the end of
        /// RefreshUserInfo.
        /// </summary>
        private bool canHit = true;
        bool alphaMode;
        /// <summary>
        /// Highest player count seen so far; the icon highlights only when a newer count exceeds
        /// it.
        /// </summary>
        int lastPlayersNum = 1;
        /// <summary>
        /// Makes sure the tournament-start action is logged once per window.
        /// </summary>
        bool userActionSent;

        bool inited;

        /// <summary>
        /// RefreshUserInfo by default; WannaHit(true) clears it, after which answers only re-enable
        /// posting.
        /// </summary>
        Action<UserTournamentPositionInfo> onGetHitResult;

        public bool TournamentDone
        {
            get
            {
                return TournamentComplete || gameDone;
            }
        }

        int remainingSecs;
        public int RemainingSeconds
        {
            get
            {
                return remainingSecs;
            }
        }

        bool gameStarted;
        bool gameDone;

        UserTournamentPositionInfo userTournamentPositionInfo;

        /// <summary>
        /// Asserts the scene references, parks both "more" panels hidden at their invisible x,
        /// resets the outcome and hooks the hit result. It also places the bonus clocks and sets
        /// the "more" label.
        /// </summary>
        void Awake()
        {
            Libs.Assert.IsAssigned(machine);
            Libs.Assert.IsAssigned(windows);
            Libs.Assert.IsAssigned(coinsMegaEffect);
            coinsMegaEffect.Init("ScoreIcon", 2f);
            Libs.Assert.IsAssigned(gameController);
            Libs.Assert.IsAssigned(winBonusEffect);
            Libs.Assert.IsAssigned(alphaHelper);

            Libs.Assert.IsAssigned(playersInfo);
            Libs.Assert.IsAssigned(playersIcon);
            Libs.Assert.IsAssigned(numPlayers);
            Libs.Assert.IsAssigned(dummyLeft);
            Libs.Assert.IsAssigned(depthMaskLeft);
            Libs.Assert.IsAssigned(prizeObject);
            Libs.Assert.IsAssigned(top3Object);
            Libs.Assert.IsAssigned(prizeItems);
            Libs.Assert.IsAssigned(slide);
            Libs.Assert.IsAssigned(prizeItem);
            Libs.Assert.IsAssigned(moreButton);
            Libs.Assert.IsAssigned(moreText);
            Libs.Assert.IsAssigned(moreArrow);
            Libs.Assert.IsAssigned(prizePoolText);
            Libs.Assert.IsAssigned(positionText);
            Libs.Assert.IsAssigned(prizeText);
            Libs.Assert.IsAssigned(playersText);
            Libs.Assert.IsAssigned(tournamentBonusGameClocks);
            Libs.Assert.IsAssigned(tournamentBonusGameClocksText);

            prizeObject.SetActive(false);
            top3Object.SetActive(false);
            prizeObject.SetLocalPositionX(allPrizesInvisibleX);
            top3Object.SetLocalPositionX(top3InvisibleX);

            TournamentComplete = false;
            TournamentWin = 0;
            TournamentPosition = 0;

            onGetHitResult = RefreshUserInfo;

            timeText.Deactivate();

            foreach (TournamentUserItem item in players)
                item.gameObject.Deactivate();
            // A zero clock position from the machine means none is set, so the clocks keep their
            // scene position.
            wannaShowBonusClocks = gm.machine.TournamentClockPos != Vector3.zero;
            if (wannaShowBonusClocks)
            {
                tournamentBonusGameClocks.transform.localPosition = gm.machine.TournamentClockPos;
            }

            moreText.text = CTranslation.Instance.GetText("Base.More");
        }

        /// <summary>
        /// Init is guarded, so it does nothing here if WannaActive already ran it.
        /// </summary>
        void Start()
        {
            Init();
            StartCoroutine(TournamentHit());
        }

        /// <summary>
        /// Handlers are added here and removed in OnDisable, so toggling the object never
        /// subscribes twice. The players click is hooked only if Init has already set alpha mode;
        /// WannaActive runs Init before Activate.
        /// </summary>
        void OnEnable()
        {
            moreButton.OnClick += ShowMoreOrLess;
            if (alphaMode)
                playersInfo.OnClick += ShowPlayersAlpha;
            StartCoroutine(RefreshTime());
        }

        void OnDisable()
        {
            moreButton.OnClick -= ShowMoreOrLess;
            if (alphaMode)
                playersInfo.OnClick -= ShowPlayersAlpha;

            // Ends the countdown, the hit loop started in Start and any post still running.
            StopAllCoroutines();
        }

        /// <summary>
        /// xStart is the larger of dummyLeft.x and depthMaskLeft.localX, plus xOffset. Example:
        /// dummyLeft 100, mask 50 gives xStart -124 and hideX 100, so alpha mode is on. With mask
        /// 150, xStart is -74 and hideX 150 &gt; 100, so alpha mode is off. Alpha mode is on
        /// whenever dummyLeft is at least the mask's x.
        /// </summary>
        void Init()
        {
            if (inited)
                return;
            inited = true;

            xStart = dummyLeft.position.x < depthMaskLeft.localPosition.x ? depthMaskLeft.localPosition.x : dummyLeft.position.x;
            xStart += xOffset;

            gameObject.SetLocalPositionX(xStart);
            float hideX = xStart - xOffset;
            alphaMode = hideX <= dummyLeft.position.x;
            WantedAlpha = alphaMode ? playersAlpha : 1f;
            if (alphaMode)
            {
                alphaHelper.SetAlpha(playersAlpha);
            }
            else
            {
                // Without alpha mode the list is always fully shown, so its click area is switched
                // off.
                playersInfo.GetComponent<Collider>().enabled = false;
            }
            hasPlayers = !alphaMode;
        }

        IEnumerator TournamentHit()
        {
            // The wait is re-read on each pass, so an interval changed by an answer applies from
            // the next cycle.
            yield return new WaitForSeconds(2);
            while (true)
            {
                Hit();
                yield return new WaitForSeconds(secondsBetweenHits);
            }
        }

        /// <summary>
        /// force skips the in-flight check but not a completed tournament. Credits are sent as a
        /// long together with tournament id, name and fcbid.
        /// </summary>
        void Hit(bool force = false)
        {
            if (!force && !canHit)
            {
                return;
            }

            if (TournamentComplete)
            {
                return;
            }

            canHit = false;
            StartCoroutine(HTTP.Post(gm.urls.Get("serverTournamentHit"), HTTP.Query(gm.onlineInfo.UserId, "tid", GameManagerStatics.tournamentId,
                "points", (long)gm.ActualCredits, "name", gm.DisplayPlayerName, "fcbid", gm.FcbId), OnHitAnswer));
        }

        // A failed hit allows the next one.
        void OnHitAnswer(string answer)
        {
            // On success canHit stays false until RefreshUserInfo finishes; the timer text first
            // appears with the first good answer.
            var result = new XMLResultUserTournamentPosition(answer);
            if (result.IsOK && onGetHitResult != null)
            {
                timeText.Activate();
                onGetHitResult(result.positionInfo);
            }
            else
                canHit = true;
        }

        /// <summary>
        /// Clicks are ignored during auto spin or while reels spin.
        /// </summary>
        void ShowPlayersAlpha()
        {
            if (!alphaMode)
                return;
            if (machine.autoSpin)
                return;
            if (gm.isSpinning)
                return;
            ShowPlayers();
        }

        /// <summary>
        /// The button is disabled at once to block repeat clicks. The fade from playersAlpha to 1
        /// over 0.3 s runs only if the list is not already shown.
        /// </summary>
        void ShowPlayers()
        {
            WantedAlpha = 1;
            playersInfo.enabled = false;
            if (!hasPlayers)
            {
                alphaHelper.Show(playersAlpha, 1, PlayersShowDone, 0.3f);
            }
        }

        /// <summary>
        /// Both buttons stay off during the 0.3 s fade; PlayersHideDone re-enables only the players
        /// button, and the more button waits for the next show.
        /// </summary>
        void HidePlayersAlpha()
        {
            if (!alphaMode)
                return;
            WantedAlpha = alphaMode ? playersAlpha : 1f;
            playersInfo.enabled = false;
            moreButton.enabled = false;
            alphaHelper.Hide(PlayersHideDone, 1, playersAlpha, 0.3f);
        }

        /// <summary>
        /// Only acts when inactive; it places the panel at its hidden x first, so Show(true) slides
        /// it in.
        /// </summary>
        public void WannaActive()
        {
            if (gameObject.activeSelf)
                return;
            Init();
            gameObject.SetLocalPositionX(xStart + xInvisibleOffset);
            gameObject.Activate();
            Show(true);
        }

        /// <summary>
        /// Fades only in alpha mode, with the "more" panels closed and the list currently shown.
        /// </summary>
        public void WannaHideToAlpha()
        {
            if (!alphaMode)
                return;
            if (hasMore)
                return;
            if (!hasPlayers)
                return;
            HidePlayersAlpha();
        }

        /// <summary>
        /// With "more" open, the panels slide out first, and the fade runs through ShowMore's 0.6 s
        /// delayed call.
        /// </summary>
        public void WannaHide()
        {
            if (!hasPlayers)
                return;
            if (hasMore)
            {
                ShowMore(false, HidePlayersAlpha);
            }
            else
            {
                HidePlayersAlpha();
            }
        }

        /// <summary>
        /// Ignored while inactive; hiding also closes the "more" panels so they do not stay out
        /// alone.
        /// </summary>
        public void Show(bool show)
        {
            if (!gameObject.activeSelf)
                return;

            float x = show ? xStart : xStart + xInvisibleOffset;
            if (!show && hasMore)
                ShowMore(false, null);

            LeanTween.moveLocalX(gameObject, x, 0.6f).setEase(LeanTweenType.easeInOutQuad);
        }

        void MoveToInvisible()
        {
        }

        /// <summary>
        /// The collider is switched off so clicks on the shown list do not restart the show.
        /// </summary>
        void PlayersShowDone()
        {
            hasPlayers = true;
            moreButton.enabled = true;
            playersInfo.enabled = false;
            playersInfo.GetComponent<Collider>().enabled = false;
        }

        void PlayersHideDone()
        {
            hasPlayers = false;
            playersInfo.enabled = true;
            playersInfo.GetComponent<Collider>().enabled = true;
        }

        /// <summary>
        /// The server's timeLimit becomes the polling interval and remaining resets the local
        /// countdown.
        /// </summary>
        void RefreshUserInfo(UserTournamentPositionInfo posInfo)
        {
            if (posInfo == null)
                return;
            userTournamentPositionInfo = posInfo;
            secondsBetweenHits = ((int)posInfo.timeLimit);
            remainingSecs = (int)posInfo.remaining;

            TournamentComplete = posInfo.tournamentComplete;
            if (TournamentComplete)
            {
                TournamentPosition = posInfo.endPosition;
                TournamentWin = posInfo.endPrize;
                if (TournamentWin > 0)
                {
                    coinsMegaEffect.gameObject.SetActive(true);
                }

                CheckShowWin();
            }

            // Logged on the first answer that gives the user a position (actPosition > 0).
            if (!userActionSent && posInfo.actPosition > 0)
            {
                UserActions.Instance.LogAction(
                    UserActions.UserAction.TOURNAMENT_START,
                    GameManagerStatics.tournamentId,
                    GameManagerStatics.tournamentMachineId,
                    GameManagerStatics.tournamentBuyInOriginal,
                    gm.ActualCredits,
                    remainingSecs,
                    posInfo.actPosition
                );
                userActionSent = true;
            }


            prizePoolText.text = CTranslation.Instance.GetText("Tournaments.PrizePool") + ": " + Utils.GetNumberWithSign(posInfo.tournamentWin);
            positionText.text = CTranslation.Instance.GetText("Tournaments.MyPosition") + " " + Utils.GetNumber(posInfo.actPosition);
            playersText.text = CTranslation.Instance.GetText("Tournaments.Players") + " " + Utils.GetNumber(posInfo.userCount);
            if (posInfo.userCount > lastPlayersNum)
            {
                lastPlayersNum = posInfo.userCount;
                playersIcon.StartEffect(HighlightMode.highlight);
            }
            // Counts up to 99999 are shown in full; larger ones use the big-number form.
            numPlayers.text = posInfo.userCount <= 99999 ? Utils.GetNumber(posInfo.userCount) : Utils.GetBigNumberText(posInfo.userCount);
            RefreshPlayers(posInfo);
            RefreshTop3Info(posInfo);
            RefreshPrizes(posInfo);
            // Restored last, so the next loop pass can post again.
            canHit = true;
        }


        public void CheckShowWin()
        {
            if (!TournamentComplete)
                return;
            // With a prize, the win stat and quest progress are recorded and the prize is claimed;
            // the result window opens with the claim's answer (a refused claim pays nothing).
            if (TournamentWin > 0)
            {
                gm.globalStats.IncStat(GlobalStatsConstants.TOURNAMENT_WINS, 1);
                windows.questInfoWindow.CheckProgressValueToAdd(GlobalStatsConstants.TOURNAMENT_WINS);
                StartCoroutine(HTTP.Post(gm.urls.Get("serverTournamentWin"), HTTP.Query(gm.onlineInfo.UserId, "tid", GameManagerStatics.tournamentId),
                    answer => HasWin(new XMLResultTournamentWin(answer).prize > 0)));
            }
            else
            {
                // Without a prize there is nothing to claim, so the window opens as accepted.
                HasWin(true);
            }
        }

        /// <summary>
        /// The window is initialised before it is shown; a refused claim (prize 0 from the server)
        /// is passed as a flag, and TournamentWin is zeroed so the OK pays nothing.
        /// </summary>
        void HasWin(bool isOK)
        {
            Window window = windows.GetWindowReferenceObject(WindowType.tournamentWinWindow);
            TournamentWinWindow tourWin = window.GetComponent<TournamentWinWindow>();

            tourWin.InitWindow(userTournamentPositionInfo, DialogOKAction, !isOK);
            if (!isOK)
                TournamentWin = 0;

            windows.ShowWindow(WindowType.tournamentWinWindow, null, null);
            tourWin = null;
            window = null;
        }

        /// <summary>
        /// Pays the prize as real credits, zeroes it, clears the tournament and returns home, in
        /// that order.
        /// </summary>
        void DialogOKAction()
        {
            if (TournamentWin > 0)
            {
                gm.IncRealCredits((int)TournamentWin, true);
            }
            TournamentWin = 0;
            gm.ClearTournament();
            gameController.GoHome();
        }

        /// <summary>
        /// Removes itself from the hide event before fading the clocks out over 0.3 s, so it runs
        /// once per subscription.
        /// </summary>
        void BonusGameWindowStartsToHide()
        {
            if (windows.windowObject)
                windows.windowObject.OnStartWindowHideAction -= BonusGameWindowStartsToHide;
            tournamentBonusGameClocks.Hide(1, 0.3f);
        }

        /// <summary>
        /// Shows the seconds as a TimeSpan, e.g. 3725 becomes "01:02:05". The value drops by one
        /// each second, never below 0, and each answer overwrites it.
        /// </summary>
        IEnumerator RefreshTime()
        {
            while (true)
            {
                timeText.text = string.Format("{0}", new TimeSpan(0, 0, remainingSecs).ToString());
                yield return new WaitForSeconds(1f);
                remainingSecs--;
                if (remainingSecs < 0)
                    remainingSecs = 0;
            }
        }

        /// <summary>
        /// obj is the bool given through setOnCompleteParam. Panels are deactivated only after the
        /// slide-out finishes, and the arrow is mirrored (x scale -1) while open.
        /// </summary>
        void MoreOrLessDone(object obj)
        {
            bool show = (bool)obj;

            hasMore = show;

            if (!show)
            {
                prizeObject.Deactivate();
                top3Object.Deactivate();
                moreText.text = CTranslation.Instance.GetText("Base.More");
            }
            else
            {
                moreText.text = CTranslation.Instance.GetText("Base.Less");
            }

            moreArrow.transform.localScale = show ? new Vector3(-1, 1, 1) : new Vector3(1, 1, 1);
            moreButton.enabled = true;
        }

        /// <summary>
        /// Opening: the prize panel slides in over 0.3 s and the top-three panel over 0.5 s after a
        /// 0.1 s delay. That later tween ends at 0.6 s and calls MoreOrLessDone(true). A scrolling
        /// prize list is reset first.
        /// </summary>
        void ShowMore(bool show, Action onActionEnd)
        {
            if (show)
            {
                prizeObject.Activate();
                top3Object.Activate();
                if (slide.activeSelf)
                    InitSlide();
                LeanTween.moveLocalX(prizeObject, allPrizesVisibleX, 0.3f).setEase(LeanTweenType.easeInOutQuad);
                LeanTween.moveLocalX(top3Object, top3VisibleX, 0.5f).setDelay(0.1f).setEase(LeanTweenType.easeInOutQuad).setOnCompleteParam(true).setOnComplete(MoreOrLessDone);
            }
            else
            {
                // The longer slide carries the completion, so both panels are out before they hide.
                LeanTween.moveLocalX(prizeObject, allPrizesInvisibleX, 0.6f).setEase(LeanTweenType.easeInOutQuad).setOnCompleteParam(false).setOnComplete(MoreOrLessDone);
                LeanTween.moveLocalX(top3Object, top3InvisibleX, 0.3f).setEase(LeanTweenType.easeInOutQuad);
            }

            // 0.6 s matches the longest slide in either direction, so the callback runs after both
            // panels have stopped.
            if (onActionEnd != null)
                LeanTween.delayedCall(0.6f, onActionEnd);
        }

        /// <summary>
        /// The button stays disabled until MoreOrLessDone, so a second click cannot start a toggle
        /// mid-tween.
        /// </summary>
        void ShowMoreOrLess()
        {
            moreButton.enabled = false;
            ShowMore(!hasMore, null);
        }

        /// <summary>
        /// Fills at most four rows: the nearest users above, then the user, then users below.
        /// Example: actPosition 10, 5 above, 3 below gives usersUp[3], usersUp[4], the user and
        /// usersDown[0], ranked 8, 9, 10, 11. With nobody below, three rows above are shown, ranked
        /// 7 to 10. Rows past the list are hidden.
        /// </summary>
        void RefreshPlayers(UserTournamentPositionInfo posInfo)
        {
            if (posInfo == null)
                return;
            List<TournamentUserInfo> orderedPlayers = new List<TournamentUserInfo>();

            int usersUpCount = posInfo.usersUp.Count;
            int usersDownCount = posInfo.usersDown.Count;
            int actPos = posInfo.actPosition;
            int maxUpToShow = usersDownCount > 0 ? 2 : 3; //si hay usuarios por debajo, entonces arriba solo tienen que ir 2
            int upToShow = Mathf.Min(maxUpToShow, usersUpCount);
            for (int i = usersUpCount - upToShow; i < usersUpCount; i++)
                orderedPlayers.Add(posInfo.usersUp[i]);
            TournamentUserInfo us = new TournamentUserInfo(gm.onlineInfo.UserId, gm.FcbId, gm.DisplayPlayerName, posInfo.actScore);
            orderedPlayers.Add(us);

            int maxDownToShow = 4 - orderedPlayers.Count;
            int downToShow = Mathf.Min(maxDownToShow, usersDownCount);
            for (int i = 0; i < downToShow; i++)
                orderedPlayers.Add(posInfo.usersDown[i]);

            int aPos = actPos - upToShow;
            for (int i = 0; i < players.Count; i++, aPos++)
            {
                bool visible = i <= (orderedPlayers.Count - 1);
                players[i].gameObject.SetActive(visible);
                if (visible)
                {
                    TournamentUserInfo ui = orderedPlayers[i];
                    // The user's own row is found by reference to the local entry and gets the
                    // "MyBg" background.
                    players[i].Refresh(ui.uid, ui.fcbId, ui.name, aPos, (int)ui.points, ui != us ? "playerBg" : "MyBg", false);
                    ui = null;
                }
            }

            orderedPlayers.ClearItems();
            orderedPlayers = null;
        }

        /// <summary>
        /// Forces a post even while one is in flight; clearing the callback stops all later answers
        /// from updating the panel.
        /// </summary>
        public void WannaHit(bool clearHitCompleteAction = false)
        {
            if (clearHitCompleteAction)
                onGetHitResult = null;
            Hit(true);
        }

        /// <summary>
        /// Rows are ranked by index (1, 2, 3), so top3items needs at least as many entries as
        /// top3Users. An empty list leaves the rows unchanged.
        /// </summary>
        void RefreshTop3Info(UserTournamentPositionInfo posInfo)
        {
            if (posInfo == null)
                return;
            if (posInfo.top3Users.Count > 0)
            {
                for (int i = 0; i < posInfo.top3Users.Count; i++)
                {
                    TournamentUserInfo ui = posInfo.top3Users[i];
                    top3items[i].Refresh(ui.uid, ui.fcbId, ui.name, i + 1, (int)ui.points, null, false);
                    ui = null;
                }
            }
        }

        /// <summary>
        /// Starts at index 1 because entry 0 is the template prizeItem itself, which is deactivated
        /// rather than destroyed.
        /// </summary>
        void DestroyPrizeItems()
        {
            for (int i = 1; i < prizeAddedItems.Count; i++)
            {
                Destroy(prizeAddedItems[i].gameObject);
            }
            prizeAddedItems.ClearItems();
            prizeItem.gameObject.Deactivate();
        }

        /// <summary>
        /// With the same number of prizes only the values are rewritten; otherwise the rows are
        /// rebuilt. The user's prize is prizes[actPosition - 1] when the position is within
        /// 1..count, else 0.
        /// </summary>
        void RefreshPrizes(UserTournamentPositionInfo posInfo)
        {
            if (posInfo == null)
                return;

            int count = posInfo.prizes.Count;
            if (count == 0)
            {
                // Returns before the "my prize" text, so that text keeps its last value.
                DestroyPrizeItems();
                return;
            }

            int pos = 1;

            //solo cambia el valor del premio
            if (count == prizeAddedItems.Count)
            {
                for (int i = 0; i < count; i++, pos++)
                    prizeAddedItems[i].Refresh(null, null, null, pos, posInfo.prizes[i], null, false);
            }
            else
            {
                //hay un premio distinto, el tamanio slide tiene que ser recalculado
                DestroyPrizeItems();

                //el primero es el prefab
                float firstY = 150;
                float offset = yDf;
                prizeItem.Refresh(null, null, null, pos, posInfo.prizes[0], null, false);
                prizeAddedItems.Add(prizeItem);
                pos++;

                for (int i = 1; i < count; i++)
                {
                    TournamentUserItem tUI = Instantiate(prizeItem);
                    tUI.Refresh(null, null, null, pos, posInfo.prizes[i], null, false);
                    // Clones are parented next to the template; row i sits at y = 150 - i * 40,
                    // e.g. row 3 at 30.
                    tUI.transform.parent = prizeItem.transform.parent;
                    tUI.transform.localPosition = new Vector3(0, firstY - i * offset, 0);
                    prizeAddedItems.Add(tUI);
                    pos++;
                }

                foreach (var item in prizeAddedItems)
                    item.Activate();

                // More than 11 rows become a draggable list.
                bool wannaSlide = count > 11;
                if (wannaSlide)
                {
                    InitSlide();
                    slide.Activate();
                }
                else
                {
                    slide.Deactivate();
                }
            }

            int prizeActPos = 0;
            int actPos = ((int)posInfo.actPosition);
            if (actPos > 0 && actPos <= count)
            {
                prizeActPos = (posInfo.prizes[actPos - 1]);
            }

            prizeText.text = CTranslation.Instance.GetText("Tournaments.MyPrize") + " " + prizeActPos.GetNumberWithSign();
        }

        /// <summary>
        /// Activates every row, wires the drag callback, resets the list to y 0 and its maximum
        /// position, and allows a 400-unit drag. The 0 update lets each row decide its visibility
        /// at once.
        /// </summary>
        void InitSlide()
        {
            foreach (var item in prizeAddedItems)
                item.Activate();
            prizeItems.OnUpdatePosition = UpdatePrizesItems;
            prizeItems.gameObject.SetLocalPositionY(0);
            prizeItems.InitPositionToMax();
            prizeItems.InitDrag(10 * yDf, 0);
            UpdatePrizesItems(0f);
        }

        /// <summary>
        /// On each drag move, every row rechecks its own activation.
        /// </summary>
        void UpdatePrizesItems(float pc)
        {
            foreach (var item in prizeAddedItems)
                item.CheckActivation();
        }

        #region IDestroy
        /// <summary>
        /// Releases scene references, lists and the hit callback when the object is destroyed.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            machine = null;
            windows = null;
            userTournamentPositionInfo = null;
            coinsMegaEffect = null;
            gameController = null;
            winBonusEffect = null;
            alphaHelper = null;

            playersInfo = null;

            players.ClearItems();
            players = null;
            top3items.ClearItems();
            top3items = null;
            prizeAddedItems.ClearItems();
            prizeAddedItems = null;

            onGetHitResult = null;
        }
        #endregion
    }
}
