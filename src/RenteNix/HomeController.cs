/*
 * Runs the home screen that lists the slot machines of one world. Awake checks the inspector
 * references and starts CreateMachines, which chains LoadWorld, InitMachines and CenterMachines to
 * build and position the row of machine icons. Start fills the header (credits, level, experience,
 * league, quests) and starts the server hit and the dialog checks, or leaves them to
 * OnHomeSceneVisible while the loading screen is up. Touches drag the row in Update and
 * TouchRoutine, and LateUpdate lets it coast to a stop; MoveMachines keeps the row inside the
 * limits set by leftMachine and rightMachine. Both bonus handlers subscribe to the same
 * server-time event, and the flags waitingForServerTime and dailyBonusWaitingForServerTime decide
 * which of them acts on a reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.GlobalMachine;
using BuildSettings;
using ConfigAssets;
using SolvoTix;
using CodeStage.AntiCheat.ObscuredTypes;
using Libs;
using Prime31;
using UnityEngine;

namespace RenteNix
{
	public partial class HomeController : MonoBehaviourGM
	{
        #region vars

        /// <summary>
        /// Duration in seconds of one swing of the ping-pong rotation on the quest and tournament
        /// counters; worldAnimationTime is set from it.
        /// </summary>
        private const float WORLD_ANIMATION_TIME = 0.3f;

        /// <summary>
        /// Horizontal spacing between slots in the machine row: slot n is placed at local x = n *
        /// 360, so slot 3 sits at 1080.
        /// </summary>
        private readonly int machineDiff = 360;
        [Space(10)] public GameObject fpsDisplay;
        public GameObject reporter;
        public tk2dTextMesh debugWarning;
        public HTTP httpHitter;
        public NetworkWatcher networkWatcher;

        [Space(10)] 
        public tk2dUICamera uiCamera;

        public CC_FastVignette vignette;

        [Space(10)] public GameObject waitCircle;
        [Space(10)] public Windows windows;

        public GameObject machines;
        public MachineIcon machineIconPrefab;
        public GameObject levelProgressArrow;
        [Space(10)] public GameObject background;

        [Space(10)] public GameObject playerInfoButton;
        public tk2dTextMesh fcbUserNameText;
        public tk2dTextMesh fcbUserNameTextShadow;
        public GameObject guestIcon;
        public tk2dSpriteFromTexture fcbPicture;
        [Space(10)] public CoinsMegaEffect coinsMegaEffect;
        [Space(10)] public tk2dTextMesh creditsText;
        public tk2dTextMesh levelText;
        public tk2dClippedSprite experienceProgress;
        public tk2dTextMesh experienceText;
        public GameObject questText;
        public GameObject questNumero;
        public tk2dTextMesh questNumberText;
        public Highlight questButtonHighlight;
        public Highlight freeCoinsButtonHighlight;

        [Space(10)] public tk2dUIItem gotoButton;


        public GameObject goToButtonObject;

        [Space(10)] public tk2dTextMesh leaguePosition;
        public tk2dSprite leagueIcon;
        public tk2dSprite leagueTrend;
        public tk2dUIItem leagueItem;

        [Space(10)] public tk2dTextMesh bonusTextMesh;
        public tk2dTextMesh getBonusTextMesh;
        public GameObject bonusButton;
        
        public Highlight bonusButtonHighlight;
        public tk2dClippedSprite bonusProgress;

        [Space(10)] public CoinsEffect coinsEffect;
        public CoinsEffect diamondsEffect;
        public CoinsDailyBonus coinsEffectDailyBonus;

        [Space(10)] public tk2dTextMesh onlineInfoTextMesh;

        [Space(10)] public tk2dUIItem questButton;
        public GameObject questUnlock;
        public tk2dTextMesh questUnlockTextMesh;

        [Space(10)] public TournamentsMenuWindow tournamentWindow;
        public tk2dUIItem tournamentsButton;
        public GameObject tournamentUnlock;
        public tk2dTextMesh tournamentUnlockTextMesh;
        public tk2dTextMesh tournamentsText;
        public GameObject tournamentsNumWinObj;
        public tk2dTextMesh tournamentsNumWinText;
        public Highlight tournamentsButtonHighlight;
        public AlphaHelper tournamentsPlayersBubble;
        public tk2dTextMesh tournamentsPlayersText;

        [Space(10)] public AlphaHelper newLimitedOffer;

        /// <summary>
        /// Row objects in slot order; its first and last entries become leftMachine and
        /// rightMachine, and OnMachinesUp destroys every entry before a world is rebuilt.
        /// </summary>
        private List<GameObject> machineList = new List<GameObject>();
        /// <summary>
        /// MachineIcon components of the current row, searched by machine number in CreateMachines
        /// and by asset number in GetMachineIcon.
        /// </summary>
        public List<MachineIcon> machineIcons = new List<MachineIcon>();

        public LoadingController loadingController;

        public GameObject starEffectPrefab;

        /// <summary>
        /// Outermost row objects, taken from machineList after InitMachines; MoveMachines uses
        /// their world x as the scroll limits.
        /// </summary>
        private GameObject leftMachine = null;
        private GameObject rightMachine = null;

        /// <summary>
        /// Static, so it is read through the type name rather than an instance; true from the start
        /// of a drag until the coasting tween completes.
        /// </summary>
        public static bool slidingMachines = false;
        /// <summary>
        /// Set when a touch begins inside the band accepted by CheckSliding and cleared by
        /// OnEndSliding; LateUpdate starts coasting only after it is false.
        /// </summary>
        private bool wannaSliding = false;
        /// <summary>
        /// While true, Update ignores touches; OnWorldLoaded clears it.
        /// </summary>
        private bool loadingWorld = false;
        /// <summary>
        /// True while the coasting tween started in LateUpdate runs; its completion handler clears
        /// it.
        /// </summary>
        private bool inSlide = false;
        /// <summary>
        /// Row speed in world units per second, measured from the last drag frame; LateUpdate eases
        /// it to zero over one second.
        /// </summary>
        private float slideSpeed = 0f;
        private tk2dCameraAnchor machinesAnchor;
        /// <summary>
        /// World x of the row with its anchor offset reset to zero, captured in CenterMachines; it
        /// is the reference line for centering a machine and for the scroll limits.
        /// </summary>
        private float machinesPosX = 0f;
        /// <summary>
        /// A touch must move more than this many world units from where it began before it counts
        /// as a drag.
        /// </summary>
        private readonly int minDragDistance = 15;
        /// <summary>
        /// Used only for the next-world link, which is placed at y = -20 + 50 = 30.
        /// </summary>
        private readonly float machinesPosY = -20.0f;

        /// <summary>
        /// Earliest time the next daily-bonus server request may be sent; an invalid server reply
        /// pushes it one minute ahead.
        /// </summary>
        private DateTime dailyBonusHitTime = DateTime.Now;

        /// <summary>
        /// Experience value the bar currently shows; AddExperience tweens it toward the stored
        /// experience.
        /// </summary>
        private long actExp = 0L;

        /// <summary>
        /// Set by RefreshBonusButton when the countdown ends, so OnGetServerTime acts only on that
        /// request and ignores replies asked for by the version or daily-bonus checks.
        /// </summary>
        private bool waitingForServerTime = false;
        /// <summary>
        /// Same role for the daily bonus: set in CheckDailyBonus, cleared by
        /// OnDailyBonusGetServerTime, and while set no second request is sent.
        /// </summary>
        private bool dailyBonusWaitingForServerTime = false;
        private bool animationInterupted;
        /// <summary>
        /// False while a world is being built; Update, LateUpdate and the tutorial check in
        /// CheckShowDialogsPeriodically wait until CenterMachines sets it.
        /// </summary>
        private bool machinesCentered;
        private Tutorial tutorial = null;
        /// <summary>
        /// False when the first-world animation is due, in which case WaitForFirstHit skips the
        /// AdManager initialisation.
        /// </summary>
        private bool initAdManager = true;
        private readonly float worldAnimationTime = WORLD_ANIMATION_TIME;
        /// <summary>
        /// Guard that makes a nested call to RefreshOnlineInfo return at once.
        /// </summary>
        private bool refreshingOnlineInfo = false;
        /// <summary>
        /// World that was shown before OnMachinesUp starts building a new one.
        /// </summary>
        private World oldWorld = null;

        /// <summary>
        /// Side on which a newly loaded world is placed: left at -WorldOffset, right at
        /// +WorldOffset, center at 0.
        /// </summary>
        private enum WorldPosition { left, center, right }

        private World world = null;

        private bool waitForAnimation;

        private List<int> mouseIndex = new List<int>();
        private readonly ObscuredString gcmSenderId = "YOUR_GCM_SENDER_ID";
        #endregion

        #region GAME SETTINGS

        /// <summary>
        /// Asserts every inspector reference first, so a missing one is reported here instead of as
        /// a null reference later in Start or a coroutine.
        /// </summary>
        void Awake()
        {
            Assert.IsAssigned(fpsDisplay);
            // The FPS display is visible only in debug mode.
            fpsDisplay.SetActive(ConfigDebug.Asset.debugMode);

            Assert.IsAssigned(httpHitter);
            Assert.IsAssigned(networkWatcher);

            Assert.IsAssigned(uiCamera);

            Assert.IsAssigned(vignette);

            Assert.IsAssigned(waitCircle);

            Assert.IsAssigned(machineIconPrefab);
            Assert.IsAssigned(levelProgressArrow);

            Assert.IsAssigned(background);

            Assert.IsAssigned(windows);

            Assert.IsAssigned(machines);

            Assert.IsAssigned(fcbUserNameText);
            Assert.IsAssigned(fcbUserNameTextShadow);
            Assert.IsAssigned(playerInfoButton);
            Assert.IsAssigned(guestIcon);
            Assert.IsAssigned(fcbPicture);

            Assert.IsAssigned(coinsMegaEffect);

            Assert.IsAssigned(creditsText);
            Assert.IsAssigned(levelText);
            Assert.IsAssigned(experienceProgress);
            Assert.IsAssigned(experienceText);
            Assert.IsAssigned(questText);
            Assert.IsAssigned(questNumero);
            Assert.IsAssigned(questNumberText);
            Assert.IsAssigned(questButtonHighlight);
            Assert.IsAssigned(freeCoinsButtonHighlight);

            Assert.IsAssigned(gotoButton);
            Assert.IsAssigned(goToButtonObject);

            Assert.IsAssigned(leaguePosition);
            Assert.IsAssigned(leagueIcon);
            Assert.IsAssigned(leagueTrend);
            Assert.IsAssigned(leagueItem);

            Assert.IsAssigned(bonusTextMesh);
            Assert.IsAssigned(getBonusTextMesh);
            Assert.IsAssigned(bonusButton);
            Assert.IsAssigned(bonusProgress);
            Assert.IsAssigned(bonusButtonHighlight);

            Assert.IsAssigned(coinsEffect);
            Assert.IsAssigned(diamondsEffect);
            Assert.IsAssigned(coinsEffectDailyBonus);

            Assert.IsAssigned(onlineInfoTextMesh);

            Assert.IsAssigned(questButton);
            Assert.IsAssigned(questUnlock);
            Assert.IsAssigned(questUnlockTextMesh);

            Assert.IsAssigned(tournamentsButton);
            Assert.IsAssigned(tournamentUnlock);
            Assert.IsAssigned(tournamentUnlockTextMesh);
            Assert.IsAssigned(tournamentWindow);
            Assert.IsAssigned(tournamentsText);
            Assert.IsAssigned(tournamentsNumWinObj);
            Assert.IsAssigned(tournamentsNumWinText);
            Assert.IsAssigned(tournamentsButtonHighlight);
            Assert.IsAssigned(tournamentsPlayersBubble);
            Assert.IsAssigned(tournamentsPlayersText);

            Assert.IsAssigned(starEffectPrefab);

            RenderSettings.ambientLight = Color.white;


            // The loading controller is looked up by the object tag "loading", not assigned in the
            // inspector.
            loadingController = Utils.FindComponentByObjectTag<LoadingController>("loading");

            InitSoundSettings();
            gm.UnloadAssets();

            machinesAnchor = machines.GetComponent<tk2dCameraAnchor>();
            Assert.IsAssigned(machinesAnchor);
            // CreateMachines runs as a coroutine, so Awake returns before the world is loaded;
            // code that needs the row waits for machinesCentered.
            StartCoroutine(CreateMachines(WorldPosition.center));

            slidingMachines = false;
            wannaSliding = false;

            // The bar starts from the stored experience, so the first AddExperience tween begins
            // at the value on screen.
            actExp = gm.ActualExperience;

            MonoSingletonPersistent<UserActions>.Instance.Init();
        }

        public void Start()
        {
            GoogleAnalyticsV3.instance.SetUserIDOverride(gm.onlineInfo.UserId);
            GoogleAnalyticsV3.instance.LogScreen("StartGame");

            FacebookCombo.init();

            MonoSingleton<SoundManager>.Instance.Init(SoundManager.LoadMode.home);

            // The reporter object survives only when debug mode is on and it is assigned;
            // otherwise it is destroyed.
            if (ConfigDebug.Asset.debugMode && reporter)
            {
                reporter.Activate();
            }
            else
            {
                Destroy(reporter);
            }

            Assert.IsAssigned(debugWarning);
            // The warning text is built from both flags: with both set it reads "DEBUG MODE /
            // UNLOCKED MACHINES", with one set only that phrase; with neither, the label object is
            // destroyed.
            bool hasModes = ConfigDebug.Asset.debugMode || ConfigDebug.Asset.allAutomatUnlocked;
            debugWarning.SetActive(hasModes);
            if (hasModes)
            {
                string warnText = string.Empty;

                if (ConfigDebug.Asset.debugMode)
                    warnText = $"{warnText}DEBUG MODE";

                if (ConfigDebug.Asset.allAutomatUnlocked)
                {
                    if (!string.IsNullOrEmpty(warnText))
                        warnText = $"{warnText} / ";
                    warnText = $"{warnText}UNLOCKED MACHINES";
                }
                debugWarning.text = warnText;
            }
            else
            {
                Destroy(debugWarning.gameObject);
            }


            coinsMegaEffect.Init();

            waitCircle.Deactivate();

            tournamentsPlayersBubble.gameObject.Deactivate();

            Assert.IsAssigned(newLimitedOffer);
            creditsText.text = Utils.GetNumberWithSign(gm.ActualCredits);

            levelText.text = Utils.GetNumber((int) gm.ActualLevel);
            RefreshExperience();
            int actIndex;
            // The league sprite name is "league_" plus the lowered league name, so a league named
            // "Gold" maps to "league_gold".
            var actualLeague = gm.league.GetActualLeague(out actIndex);
            leagueIcon.SetSprite("league_" + actualLeague.Value.name.ToLower());

            // Quests are available from QuestUnlockLevel upward; below it the button is hidden and
            // a lock label shows the unlock level.
            var questsOpened = gm.ActualLevel >= gm.QuestUnlockLevel;
            questButton.gameObject.SetActive(questsOpened);
            questUnlock.SetActive(!questsOpened);
            if (!questsOpened)
            {
                questUnlockTextMesh.text =
                    MonoSingletonPersistent<CTranslation>.Instance.GetText("Tournaments.UnlockInLevel",
                        Utils.GetNumber(gm.QuestUnlockLevel));
            }

            // While the loading screen is visible these routines are not started here;
            // OnHomeSceneVisible starts the same dialog routines and FirstHit later.
            if (!LoadingController.LoadingVisible)
            {
                StartCoroutine(CheckShowDialogsPeriodically());
                StartCoroutine(CheckShowDialogs(false));
            }

            RefreshOnlineInfo();

            Utils.SetStartNotifications();
            bonusButton.Deactivate();
            bonusButtonHighlight.StopEffect();
            RefreshQuestNumber();
            RefreshFreeCoins();
            leagueTrend.Deactivate();

            // These placeholders replace what RefreshOnlineInfo wrote a few lines above; OnHit
            // writes the real values when the server answers.
            leaguePosition.text = string.Empty;
            onlineInfoTextMesh.text = "---";

            // Ad initialisation is left out when the first-world animation will play.
            initAdManager = !WannaShowFirstWorldAnimation();

            if (!LoadingController.LoadingVisible)
            {
                StartCoroutine(WaitForFirstHit());
            }

            MonoSingletonPersistent<UserActions>.Instance.LogAction(UserActions.UserAction.LEVEL_SELECT);
            GoogleAnalyticsV3.instance.LogScreen("home");

            // The tutorial prefab is loaded from Resources and put into home mode only when a home
            // tutorial is wanted and needed; otherwise tutorial stays null and every tutorial
            // check in this class is skipped.
            if (gm.TutorialWanted() && gm.tutorial.TutorialNeeded(TutorialMode.home))
            {
                {
                    var resource = Resources.Load("tutorial") as GameObject;
                    if (resource)
                    {
                        var tutorialObject = Instantiate(resource) as GameObject;
                        if (tutorialObject)
                        {
                            tutorial = tutorialObject.GetComponent<Tutorial>();
                            if (tutorial)
                            {
                                tutorial.mode = TutorialMode.home;
                            }
                            tutorialObject = null;
                        }
                        resource = null;
                    }
                }
            }

            // The go-to-world button is shown from GoToUnclockLevel upward.
            if (gm.ActualLevel >= gm.GoToUnclockLevel)
            {
                goToButtonObject.SetActive(true);
            }
            else
            {
                goToButtonObject.SetActive(false);
            }

            MonoSingletonPersistent<ShopEvents>.Instance.Init();

			Supersonic.Agent.start();
			Supersonic.Agent.reportAppStarted();
        }

        /// <summary>
        /// Delays the first server hit by one second, then waits 0.2 s more before initialising
        /// AdManager, unless the first-world animation is pending.
        /// </summary>
        private IEnumerator WaitForFirstHit()
        {
            yield return new WaitForSeconds(1.0f);
            FirstHit();
            yield return new WaitForSeconds(0.2f);
            if (initAdManager)
                MonoSingletonPersistent<AdManager>.Instance.Init();
        }

        /// <summary>
        /// True only for a new installation that has not yet shown the first-world animation.
        /// </summary>
        private bool WannaShowFirstWorldAnimation()
        {
            return gm.NewInstallationForFirstPassEvents && !gm.FirstWorldAnimationShown;
        }

        /// <summary>
        /// Builds the row for gm.WorldIndex in a fixed order: LoadWorld must set world before
        /// InitMachines uses it, and CenterMachines needs the icons that InitMachines creates. It
        /// then plays any queued animation, updates the level progress record and finally calls
        /// OnMachinesCreated.
        /// </summary>
        IEnumerator CreateMachines(WorldPosition worldPosition, System.Action OnMachinesCreated = null)
        {
            machinesCentered = false;
            // A saved scroll position is reused only when rebuilding in place; moving to a
            // neighbouring world clears it, so CenterMachines centers on the machine for the
            // current level.
            if (worldPosition != WorldPosition.center)
            {
                GameManagerStatics.homeMachinesPosition = null;
            }

            gm.CheckWorldIndex();
            yield return StartCoroutine(LoadWorld(worldPosition));

            InitMachines();

            // InitMachines must have added at least one object, otherwise index 0 throws.
            leftMachine = machineList[0];
            rightMachine = machineList.LastItem();

            if (WannaShowFirstWorldAnimation())
            {
                yield return StartCoroutine(AnimateFirstWorld());
            }

            // The body always ends in break, so only the first queued entry is looked at: -1
            // animates the world icon, a machine of this world animates the new machine, and a
            // machine of another world offers the go-to-world window after one second. The entry
            // is not removed in this method.
            while (GameManagerStatics.machinesToAnimate.Count > 0)
            {
                if (GameManagerStatics.machinesToAnimate[0] == -1)
                {
                    // Started without yield, so centering goes on while the animation runs.
                    StartCoroutine(AnimateWorldIcon());
                }
                else if (gm.machinesInfo[GameManagerStatics.machinesToAnimate[0]].world == world.worldIndex)
                {
                    StartCoroutine(AnimateNewMachine());
                }
                else
                {
                    yield return new WaitForSeconds(1f);
                    if (GameManagerStatics.showAnimWindowInMenu)
                        windows.ShowWindow(WindowType.gotoWorld);
                }

                break;
            }


            yield return StartCoroutine(CenterMachines());

            // When a progress record exists, the matching icon saves its last progress and, one
            // second later, animates the remaining points; lastFunc stores the new active point
            // count when that animation finishes.
            if (GameManagerStatics.lastLevelProgressInfo != null)
            {
                MachineIcon actMach = null;
                foreach (var icon in machineIcons)
                {
                    if (icon.machineInfo.machineNumber == GameManagerStatics.lastLevelProgressInfo.Item1.machineNumber)
                    {
                        actMach = icon;
                        break;
                    }
                }

                if (actMach != null && actMach.levelProgress != null)
                {
                    actMach.levelProgress.SaveLastProgress();
                    yield return new WaitForSeconds(1f);

                    var lastFunc = new System.Action(() =>
                    {
                        GameManagerStatics.lastLevelProgressInfo = new SolvoTix.Tuple<MachineInfo, int>
                            (actMach.machineInfo, actMach.levelProgress.NumberOfActivePoints);
                    });

                    StartCoroutine(actMach.levelProgress.AnimateRemainingPoints(2f, starEffectPrefab, null, tutorial,
                        windows, lastFunc));
                }
            }

            // Records the first icon whose machine is still locked, overwriting
            // lastLevelProgressInfo now; the lastFunc above may overwrite it again when its
            // animation ends.
            MachineIcon firstLockedIcon = null;
            foreach (var icon in machineIcons)
            {
                if (icon.levelProgress != null && gm.ActualLevel < icon.machineInfo.unlockLevel)
                {
                    firstLockedIcon = icon;
                    break;
                }
            }

            if (firstLockedIcon != null && firstLockedIcon.levelProgress != null)
            {
                GameManagerStatics.lastLevelProgressInfo = new SolvoTix.Tuple<MachineInfo, int>(firstLockedIcon.machineInfo,
                    firstLockedIcon.levelProgress.NumberOfActivePoints);
            }

            // Callback used by OnMachinesUp to slide the new world in once the row is complete.
            if (OnMachinesCreated != null)
                OnMachinesCreated();

            gm.UnloadAssets();
        }

        /// <summary>
        /// Maps x in [0, 1] to vignette settings: x = 0 gives sharpness 100 and darkness 0, x = 0.5
        /// gives 65 and 35, x = 1 gives 30 and 70.
        /// </summary>
        private void SetVignette(float x)
        {
            vignette.sharpness = 30.0f + 70.0f * (1.0f - x);
            vignette.darkness = x * 70.0f;
        }

        private void CheckAd()
        {
            gm.CheckShowAd();
        }

        /// <summary>
        /// Starts the bonus countdown in every case; the server requests (tournaments, server time
        /// with version check, and a forced hit two seconds later) run only once the player has a
        /// name.
        /// </summary>
        private void FirstHit()
        {
            StartCoroutine(RefreshBonusButton());

            // Server Time
            if (gm.HasPlayerName)
            {
                HitForTournaments();

                // CheckNewVersion unsubscribes itself on the first reply, so each subscription
                // made here runs it once.
                MonoSingletonPersistent<ServerTimeInfo>.Instance.OnGetServerTime += CheckNewVersion;
                MonoSingletonPersistent<ServerTimeInfo>.Instance.GetTimeFromServer();

                StartCoroutine(CheckHitWithDelay());
            }
        }

        #region Tournaments

        /// <summary>
        /// Starts DoHitForTournaments only when hittingTournaments is false.
        /// </summary>
        private void HitForTournaments()
        {
            if (!hittingTournaments)
                StartCoroutine(DoHitForTournaments());
        }

        private void HideTournamentBubble()
        {
            if (tournamentsPlayersBubble.gameObject.activeSelf)
            {
                tournamentsPlayersBubble.Hide();
            }
        }


        /// <summary>
        /// Shows the total player count across all listed tournaments, for example 10 + 25 + 5 =
        /// 40; a null or empty list hides the bubble, and Show is called only if the bubble is
        /// inactive.
        /// </summary>
        private void CheckTournamentsPlayers(List<TournamentInfo> tournaments)
        {
            if (!tournamentsPlayersBubble)
            {
                return;
            }
            if (tournaments == null)
            {
                HideTournamentBubble();
                return;
            }
            if (tournaments.Count == 0)
            {
                HideTournamentBubble();
                return;
            }

            int playerNum = 0;
            foreach (var t in tournaments)
            {
                playerNum += t.userCount;
            }

            tournamentsPlayersText.text = Utils.GetBigNumberText(playerNum);
            if (!tournamentsPlayersBubble.gameObject.activeSelf)
            {
                tournamentsPlayersBubble.Show();
            }
        }

        /// <summary>
        /// With wins, the label shifts 12 units left, the counter appears, and the pulse and the
        /// ±40° swing start only if the counter is not already tweening, so repeated calls do not
        /// stack tweens. With no wins, the tween is cancelled, rotation reset and the label moved
        /// back. Each call ends with a tournament hit.
        /// </summary>
        public void RefreshTournamentsWinNumber()
        {
            int numWin = tournamentWindow.TournamentsHasWins;

            tournamentsNumWinText.text = Utils.GetNumber(numWin);

            if (numWin > 0)
            {
                tournamentsText.transform.localPosition = new Vector3(-12f, 6f, -0.2f);
                tournamentsNumWinObj.Activate();
                if (!LeanTween.isTweening(tournamentsNumWinText.gameObject))
                {
                    tournamentsButtonHighlight.StartEffect(HighlightMode.pulse);
                    LeanTween.rotateZ(tournamentsNumWinText.gameObject, 40f, WORLD_ANIMATION_TIME).setEase(LeanTweenType.easeInOutQuad)
                        .setLoopPingPong();
                }
            }
            else
            {
                LeanTween.cancel(tournamentsNumWinText.gameObject);
                tournamentsNumWinText.gameObject.transform.rotation = Quaternion.identity;
                tournamentsNumWinObj.Deactivate();
                tournamentsButtonHighlight.StopEffect();
                tournamentsText.transform.localPosition = new Vector3(0f, 6f, -0.2f);
                tournamentsNumWinObj.Deactivate();
            }
            HitForTournaments();
        }


        /// <summary>
        /// Counts the entries with hasWin; a null or empty list or zero wins returns without
        /// change, so an existing win count is never cleared here.
        /// </summary>
        private void CheckTournamentsHistory(List<UserTournamentInfo> tournaments)
        {
            if (!tournamentsText)
            {
                return;
            }
            if (tournaments == null)
            {
                return;
            }
            if (tournaments.Count == 0)
            {
                return;
            }

            int numWins = 0;
            foreach (var t in tournaments)
            {
                if(t.hasWin == true)
                {
                    numWins++;
                }
            }

            if(numWins == 0)
            {
                return;
            }

            tournamentWindow.TournamentsHasWins = numWins;
            tournamentWindow.RefreshWinNum(0);
            RefreshTournamentsWinNumber();

        }

        #endregion


        /// <summary>
        /// Ignores the server time it receives; it only compares the version asset with
        /// gm.wantedVersion and shows the new-version window when an update exists.
        /// </summary>
        private void CheckNewVersion(DateTime dt, bool isValid)
        {
            MonoSingletonPersistent<ServerTimeInfo>.Instance.OnGetServerTime -= CheckNewVersion;

            bool applicationNeedUpdate = AutoSerializedAsset<VersionAssetRSJ>.Asset.IsThereANewVersion(gm.wantedVersion);

            if (applicationNeedUpdate)
            {
                windows.ShowWindow(WindowType.newVersion);
            }
        }

        /// <summary>
        /// Forced hit sent two seconds after FirstHit.
        /// </summary>
        private IEnumerator CheckHitWithDelay()
        {
            yield return new WaitForSeconds(2f);
            CheckHit(true);
        }

        // A hit that is not forced waits a minute after the last one.
        private float lastHitTime = -60f;

        /// <summary>
        /// lastHitTime is updated before the request, so a request that fails still counts toward
        /// the one-minute wait. When offline, OnHit is called with null so the same reply path
        /// updates the display without a request.
        /// </summary>
        public void CheckHit(bool force = false)
        {
            if (!force && Time.time - lastHitTime < 60f)
                return;
            lastHitTime = Time.time;
            if (Utils.IsOffline())
            {
                OnHit(null);
                return;
            }
            string query = HTTP.Query(gm.onlineInfo.UserId, "sid", gm.onlineInfo.SID, "name", gm.DisplayPlayerName,
                "fcbid", gm.FcbId, "level", (int) gm.ActualLevel);
            httpHitter.StartCoroutine(HTTP.Post(gm.urls.Get("serverHit"), query, OnHit));
        }

        /// <summary>
        /// An OK reply loads the online info, anything else marks it offline; in both cases the
        /// league icon and the online labels are refreshed.
        /// </summary>
        private void OnHit(string answer)
        {
            var result = new XMLResult(answer);
            if (result.IsOK)
                gm.onlineInfo.Load(result.Root);
            else
                gm.onlineInfo.SetOffline();
            int actIndex;
            leagueIcon.SetSprite("league_" + gm.league.GetActualLeague(out actIndex).Value.name.ToLower());
            RefreshOnlineInfo();
        }

        /// <summary>
        /// The free-coins button pulses only when credits are exactly zero.
        /// </summary>
        public void RefreshFreeCoins()
        {

            if (gm.ActualCredits == 0)
            {
                freeCoinsButtonHighlight.StartEffect(HighlightMode.pulse);
            }
            else
            {
                freeCoinsButtonHighlight.StopEffect();
            }
        }

        /// <summary>
        /// Same badge pattern as the tournament counter: with pending quests the label sits at x 0
        /// beside a swinging counter, without any it moves to x 12 and the effects stop.
        /// </summary>
        public void RefreshQuestNumber()
        {
            int numPending = gm.quests.GetNumPendingQuests();
            questNumberText.text = Utils.GetNumber(numPending);
            questNumero.SetActive(numPending > 0);
            questText.SetLocalPositionX(numPending <= 0 ? 12f : 0f);
            if (numPending > 0)
            {
                if (!LeanTween.isTweening(questNumberText.gameObject))
                {
                    questButtonHighlight.StartEffect(HighlightMode.pulse);
                    LeanTween.rotateZ(questNumberText.gameObject, 40f, WORLD_ANIMATION_TIME).setEase(LeanTweenType.easeInOutQuad)
                        .setLoopPingPong();
                }
            }
            else
            {
                LeanTween.cancel(questNumberText.gameObject);
                questNumberText.gameObject.transform.rotation = Quaternion.identity;
                questButtonHighlight.StopEffect();
            }
        }

        /// <summary>
        /// Both server-time handlers are subscribed, so every reply reaches both and their flags
        /// decide which one acts. Each subscription here is removed in OnDisable.
        /// </summary>
        private void OnEnable()
        {
            MonoSingletonPersistent<ServerTimeInfo>.Instance.OnGetServerTime += OnGetServerTime;
            MonoSingletonPersistent<ServerTimeInfo>.Instance.OnGetServerTime += OnDailyBonusGetServerTime;

            gotoButton.OnClick += ShowGoToWorldWindow;
            questButton.OnClick += ShowQuestsMenu;
            tournamentsButton.OnClick += WannaShowTournamentsMenu;
            leagueItem.OnClick += ForceHit;
            networkWatcher.OnInternetReachabilityChange += ForceHit;

            MonoSingletonPersistent<CTranslation>.Instance.OnLanguageChanged += ChangeLanguage;
        }

        /// <summary>
        /// Rewrites the translated lock texts; the league position shows the loading text until the
        /// next RefreshOnlineInfo.
        /// </summary>
        private void ChangeLanguage(CTranslation trans)
        {
            questUnlockTextMesh.text =
                MonoSingletonPersistent<CTranslation>.Instance.GetText("Tournaments.UnlockInLevel",
                    Utils.GetNumber(gm.QuestUnlockLevel));
            tournamentUnlockTextMesh.text =
                MonoSingletonPersistent<CTranslation>.Instance.GetText("Tournaments.UnlockInLevel",
                    Utils.GetNumber(gm.TournametsUnlockLevel));
            leaguePosition.text =
                MonoSingletonPersistent<CTranslation>.Instance.GetText(
                    "Base.Loading");
        }

        /// <summary>
        /// The singleton unsubscriptions are skipped when IsNull reports no instance; the button
        /// and watcher handlers are always removed.
        /// </summary>
        private void OnDisable()
        {
            if (!MonoSingletonPersistent<CTranslation>.IsNull)
                MonoSingletonPersistent<CTranslation>.Instance.OnLanguageChanged -= ChangeLanguage;
            if (!MonoSingletonPersistent<ServerTimeInfo>.IsNull)
            {
                MonoSingletonPersistent<ServerTimeInfo>.Instance.OnGetServerTime -= OnGetServerTime;
                MonoSingletonPersistent<ServerTimeInfo>.Instance.OnGetServerTime -= OnDailyBonusGetServerTime;
            }

            gotoButton.OnClick -= ShowGoToWorldWindow;
            questButton.OnClick -= ShowQuestsMenu;
            tournamentsButton.OnClick -= WannaShowTournamentsMenu;
            leagueItem.OnClick -= ForceHit;
            networkWatcher.OnInternetReachabilityChange -= ForceHit;
        }

        #endregion

        #region Online Stuff
        /// <summary>
        /// OnDestroy sets leaguePosition to null, and a server reply can still arrive afterwards
        /// because the request runs as a coroutine on httpHitter, so the null check ends such a
        /// late call.
        /// </summary>
        private void RefreshOnlineInfo()
        {

            if (leaguePosition == null)
            {
                return;
            }

            if (refreshingOnlineInfo)
            {
                return;
            }
            refreshingOnlineInfo = true;


            leaguePosition.text = gm.onlineInfo.LeaguePositionString;
            int diff = gm.onlineInfo.LastLeaguePositionDiff;

            Bounds bounds = leaguePosition.GetEstimatedMeshBoundsForString(leaguePosition.text);


            // Text estimated wider than 170 units is drawn at scale 0.5, otherwise at 0.7.
            if (bounds.size.x > 170f)
            {
                leaguePosition.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            }
            else
            {
                leaguePosition.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            }



            // A last position of 0 counts as no position; the trend arrow shows only with a known
            // position and a nonzero change.
            bool posOK = gm.onlineInfo.LastLeaguePosition != 0;




            leagueTrend.SetActive((diff != 0) && posOK);
            if (leagueTrend.gameObject.activeSelf)
            {
                // The arrow is placed 26 units right of the rendered edge of the position text; a
                // positive change picks the first sprite, any other the second.
                Vector3 newPos = leagueTrend.transform.position;
                newPos.x = leaguePosition.GetComponent<Renderer>().bounds.max.x + 26;
                leagueTrend.transform.position = newPos;
                leagueTrend.SetSprite(diff > 0 ? "SipkaCervena" : "SipkaZelena");
            }


            // -1 marks offline, shown in red; any other value is shown as a count followed by "
            // online" in green (46, 122, 22).
            if (gm.onlineInfo.LastOnlineInfo == -1)
            {
                onlineInfoTextMesh.text = "- offline -";
                onlineInfoTextMesh.SetColor(255, 0, 0);
            }
            else
            {
                onlineInfoTextMesh.text = Utils.GetBigNumberText(gm.onlineInfo.LastOnlineInfo) + " online";
                onlineInfoTextMesh.SetColor(46, 122, 22);
            }

            refreshingOnlineInfo = false;
        }

        #endregion

        /// <summary>
        /// After 0.2 s, does nothing while a tutorial is active or has a group in progress;
        /// otherwise runs the normal rate-us check.
        /// </summary>
        private IEnumerator CheckShowDialogs(bool checkProfile)
        {
            yield return new WaitForSeconds(0.2f);

            if (tutorial)
                if (tutorial.IsActive || tutorial.ActualGroup > 0)
                    yield break;

            windows.CheckShowRateUs(RateUsType.normal);
        }

        /// <summary>
        /// The window type is set on the enter-name window before it is shown; OnWindowHidden is
        /// passed to ShowWindow.
        /// </summary>
        private void ShowLoginWindow(EnterNameWindow.WindowType windowType, Action OnWindowHidden)
        {
            windows.GetWindowReferenceObject(WindowType.enterName).GetComponent<EnterNameWindow>().WinType = windowType;
            windows.ShowWindow(WindowType.enterName, null, OnWindowHidden);
        }

        /// <summary>
        /// Offers login once: at level 16 or above to a named guest who has not seen it, then sets
        /// LoginOfferShown so it is not repeated. When the offer is shown, SetPlayerInfo is not
        /// called here.
        /// </summary>
        void CheckWelcomeWindow()
        {
            if (gm.ActualLevel >= 16 && gm.HasPlayerName && gm.PlayerIsGuest && !gm.LoginOfferShown)
            {
                ShowLoginWindow(EnterNameWindow.WindowType.question, null);
                gm.LoginOfferShown = true;
            }
            else
            {
                SetPlayerInfo();
            }
        }

        /// <summary>
        /// Shows the new-league window only when no window is open and the current league is above
        /// the last one for which the window was shown.
        /// </summary>
        private void CheckNewLeagueWindow()
        {
            if (windows.WindowOpened())
            {
                return;
            }
            if (gm.league.LeagueActual > gm.league.LastNewLeagueWindow)
            {
                windows.ShowWindow(WindowType.newLeague);
            }
        }

        /// <summary>
        /// An empty name is ignored, so the labels keep their previous text.
        /// </summary>
        void SetPlayerName(string playerName)
        {
            if (string.IsNullOrEmpty(playerName))
                return;
            if (fcbUserNameText)
            {
                fcbUserNameText.text = playerName;
            }
            if (fcbUserNameTextShadow)
            {
                fcbUserNameTextShadow.text = playerName;
            }
        }

        /// <summary>
        /// A null texture is ignored; a valid one replaces the guest icon with the picture.
        /// </summary>
        public void SetPlayerPicture(Texture2D texture)
        {
            if (!texture)
                return;
            fcbPicture.texture = texture;
            guestIcon.Deactivate();
            fcbPicture.gameObject.SetActive(true);
        }

        /// <summary>
        /// The picture is hidden first and shown again only when SetPlayerPicture receives a
        /// texture for FcbId; 60 is passed to GetTexture unchanged.
        /// </summary>
        public void SetPlayerInfo()
        {
            SetPlayerName(gm.DisplayPlayerName);

            if (fcbPicture)
            {
                fcbPicture.gameObject.SetActive(false);
            }
            if (!string.IsNullOrEmpty(gm.FcbId))
            {
                MonoSingleton<PlayerImages>.Instance.GetTexture(gm.FcbId, SetPlayerPicture, 60);
            }
        }

        /// <summary>
        /// Starts what Start defers while the loading screen is up: the dialog routines, the
        /// limited-offer bubble, FirstHit and an ad check two seconds later. A window requested for
        /// scene start is opened once and the request is cleared; opening the quests menu this way
        /// also sets QuestsShown, as ShowQuestsMenu does.
        /// </summary>
        public void OnHomeSceneVisible()
        {
            StartCoroutine(CheckShowDialogsPeriodically());
            StartCoroutine(CheckShowDialogs(true));

            CheckShowLimitedOfferBubble();

            FirstHit();

            leaguePosition.text = gm.onlineInfo.LeaguePositionString;

            LeanTween.delayedCall(2f, CheckAd);

            if (GameManagerStatics.openWindowAtSceneStart != WindowType.none)
            {
                if (GameManagerStatics.openWindowAtSceneStart == WindowType.questsMenu)
                {
                    gm.QuestsShown = true;
                }
                windows.ShowWindow(GameManagerStatics.openWindowAtSceneStart);
                GameManagerStatics.openWindowAtSceneStart = WindowType.none;
            }
        }

        /// <summary>
        /// A world in a bundle is read from its local file; any other world is instantiated from
        /// Resources under "world" plus its index, for example "world2".
        /// </summary>
        private IEnumerator LoadWorld(WorldPosition worldPosition)
        {
            var worldName = "world" + gm.WorldIndex;
            var wi = gm.worlds[gm.WorldIndex];

            if (wi.bundle)
            {
                var fileName = gm.bundle.GetWorldLocalUrl(wi);
                using (var www = new WWW(fileName))
                {
                    yield return www;
                    if (www.error != null)
                        Debug.LogError("ERROR: world bundle download: " + fileName + "\n" + www.error);
                    var bundle = www.assetBundle;
                    if (bundle == null || bundle.mainAsset == null)
                    {
                        // An unusable file is dropped, so the world counts as not downloaded: the
                        // first world loads instead (as CheckWorldIndex does) and the world can be
                        // downloaded again.
                        System.IO.File.Delete(gm.bundle.GetLocalFileName(BundleManager.WorldBundleName(wi)));
                        gm.CheckWorldIndex();
                        yield return StartCoroutine(LoadWorld(worldPosition));
                        yield break;
                    }
                    {
                        // The prev and next links are switched off here; InitMachines switches
                        // them on as it places them in the row.
                        var wo = Instantiate(bundle.mainAsset) as GameObject;
                        world = wo.GetComponent<World>();
                        InitWorld(worldPosition);
                        world.worldNext.gameObject.SetActive(false);
                        world.worldPrev.gameObject.SetActive(false);
                        windows.goToWorld.SetWorld(world);
                    }
                    // Unload(false) releases the bundle but keeps the world object already
                    // instantiated from it.
                    bundle.Unload(false);
                    bundle = null;
                    www.Dispose();
                }
            }
            else
            {
                var gres = Resources.Load(worldName) as GameObject;
                var go = Instantiate(gres);
                world = go.GetComponent<World>();
                InitWorld(worldPosition);
                windows.goToWorld.SetWorld(world);
                gres = null;
                go = null;
            }

            yield return null;
        }

        /// <summary>
        /// Parents the world under background, offsets it by WorldOffset toward the side it enters
        /// from, and ties its parallax to the machines object.
        /// </summary>
        private void InitWorld(WorldPosition worldPosition)
        {
            world.gameObject.SetParent(background);
            float xPos = 0;
            switch (worldPosition)
            {
                case WorldPosition.left:
                    xPos = -WorldOffset;
                    break;
                case WorldPosition.right:
                    xPos = WorldOffset;
                    break;
                default:
                    break;
            }
            world.transform.localPosition = new Vector3(xPos, 0, 0);

            world.InitParallax(machines);
        }

        /// <summary>
        /// Fills the row slot by slot. Example with a previous-world link and two machines: link at
        /// slot 0 (x 0, y 30), machines at x 360 and 720, next link at 3 * 360 + 20 = 1100, y 30.
        /// </summary>
        private void InitMachines()
        {
            if (levelProgressArrow)
            {
                levelProgressArrow.Deactivate();
            }

            int slot = 0;
            int lastLevel = 1;
            int actWorld = gm.WorldIndex;

            WorldInfo worldInfo = gm.worlds[actWorld];

            //world left
            if (world.worldPrev != null)
            {
                machineList.Add(world.worldPrev.gameObject);
                world.worldPrev.transform.SetParent(machines.transform);
                world.worldPrev.transform.localPosition = new Vector3(slot * machineDiff, 30f, 0);

                world.worldPrev.gameObject.SetActive(true);

                slot++;
            }

            //machines
            foreach (var entry in gm.machinesInfo)
            {
                // Entries must come in world order: the first entry of a later world sets
                // LevelToNextWorld from its unlock level and ends the loop, and entries of earlier
                // worlds are skipped.
                var minfo = entry.Value;
                if (minfo.world > actWorld)
                {
                    world.LevelToNextWorld = minfo.unlockLevel;
                    break;
                }
                if (minfo.world != actWorld)
                {
                    continue;
                }
                // A machine with bonus coins is preceded by a level bonus in its own slot;
                // AddLevelBonus returns the level the next icon starts from.
                if (minfo.bonusCoins > 0)
                    lastLevel = AddLevelBonus(minfo, lastLevel, slot++);
                var machIcon = Instantiate(machineIconPrefab);
                machIcon.levelProgressArrow = levelProgressArrow;
                machIcon.levelProgress = world.levelProgress;
                machIcon.name = "mach" + minfo.machineNumber;
                machIcon.transform.parent = machines.transform;
                // lastLevel is the unlock level of the previous machine, or 1 for the first one of
                // the world.
                machIcon.Init(minfo.machineNumber, lastLevel, world);
                machIcon.transform.localPosition = new Vector3(slot * machineDiff, 0, 0);

                machineList.Add(machIcon.gameObject);
                machineIcons.Add(machIcon);

                // Records the first locked machine with active progress points, but only when no
                // record exists yet.
                if (machIcon.levelProgress != null && gm.ActualLevel < machIcon.machineInfo.unlockLevel &&
                    machIcon.levelProgress.HasActivePoints && GameManagerStatics.lastLevelProgressInfo == null)
                {
                    GameManagerStatics.lastLevelProgressInfo = new SolvoTix.Tuple<MachineInfo, int>(machIcon.machineInfo,
                        machIcon.levelProgress.NumberOfActivePoints);
                }

                lastLevel = minfo.unlockLevel;
                machIcon = null;
                slot++;
            }

            //world right
            if (worldInfo.hasComingSoon)
            {
                world.worldNext.gameObject.SetActive(false);
            }
            else
            {
                machineList.Add(world.worldNext.gameObject);
                world.worldNext.transform.SetParent(machines.transform);
                world.worldNext.transform.localPosition = new Vector3(slot * machineDiff + 20f, machinesPosY + 50f, 0);
                world.worldNext.gameObject.SetActive(true);
                // The next link is shown in its disabled state while the next world is not open.
                if (!WorldAnother.IsWorldOpen(actWorld + 1))
                    world.ShowDisabledStateInNext();
            }

            world.InitLevelProgress(levelProgressArrow, true);
        }

        /// <summary>
        /// The argument must be a boxed WorldPosition. The arrow is moved back under machines
        /// before the row objects are destroyed, so it is not removed with one of them. Center
        /// starts no rebuild.
        /// </summary>
        void OnMachinesUp(object obj)
        {
            waitCircle.Activate();
            machinesAnchor.SetOffsetX(0);

            var wp = (WorldPosition) obj;

            levelProgressArrow.Deactivate();
            levelProgressArrow.SetParent(machines);

            foreach (var mach in machineList)
            {
                Destroy(mach);
            }
            machineList.Clear();
            machineIcons.Clear();

            oldWorld = world;

            switch (wp)
            {
                case WorldPosition.left:
                    StartCoroutine(CreateMachines(wp, ShowWorldFromLeft));
                    break;
                case WorldPosition.right:
                    StartCoroutine(CreateMachines(wp, ShowWorldFromRight));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Passes 1 for a world that enters from the left and -1 for one from the right.
        /// </summary>
        private void ShowWorldFromLeft()
        {
            {
                ShowAnotherWorld(1f);
            }
        }

        private void ShowWorldFromRight()
        {
            {
                ShowAnotherWorld(-1f);
            }
        }

        private void OnWorldLoaded()
        {
            loadingWorld = false;
        }

        /// <summary>
        /// Decrements the index and rebuilds with the new world entering from the left.
        /// </summary>
        public void GoToPrevWorld()
        {
            gm.WorldIndex--;
            RecreateWorld(WorldPosition.left);
        }

        /// <summary>
        /// Increments the index and rebuilds with the new world entering from the right.
        /// </summary>
        public void GoToNextWorld()
        {
            gm.WorldIndex++;
            RecreateWorld(WorldPosition.right);
        }

        /// <summary>
        /// The same index returns at once; a lower index enters from the left, a higher one from
        /// the right (from world 2 to 1 is left). An index outside 0 to worlds.Count - 1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void GoToSpecificWorld(int worldIndex)
        {
            WorldPosition wp = worldIndex <= gm.WorldIndex ? WorldPosition.left : WorldPosition.right;
            if(worldIndex == gm.WorldIndex)
            {
                return;
            }

            if (worldIndex >= 0 && worldIndex < gm.worlds.Count)
            {
                gm.WorldIndex = worldIndex;
                RecreateWorld(wp);
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("worldIndex out of range");
            }
        }

		/// <summary>
		/// Loops for the life of the component. Each pass for a named player checks the tutorial
		/// once the row is centered, waits while a tutorial runs, then checks the daily bonus and,
		/// if no tutorial is pending, the new-league window. Every pass waits at least 0.1 s.
		/// </summary>
		private IEnumerator CheckShowDialogsPeriodically()
		{
			yield return new WaitForSeconds (0.1f);
			CheckWelcomeWindow();
			while (true)
			{
				if (gm.HasPlayerName)
				{
					bool hasTutorial = false;
					if (tutorial != null && machinesCentered)
					{
						if (tutorial.CheckShowTutorial())
						{
							hasTutorial = true;
						}
						if (!hasTutorial)
						{
							hasTutorial = gm.tutorial.TutorialNeeded(TutorialMode.home);
						}
					}

					if (tutorial)
						while (tutorial.IsActive || tutorial.ActualGroup > 0)
							yield return new WaitForSeconds(0.1f);

					yield return new WaitForSeconds (0.5f);

					CheckDailyBonus();
					if (!hasTutorial)
					{
						yield return new WaitForSeconds (0.5f);
						CheckNewLeagueWindow();
					}
					else
					{
						yield return new WaitForSeconds (0.1f);
					}
				}
				else
				{
					yield return new WaitForSeconds (0.1f);
				}
			}
		}
        /// <summary>
        /// Resets the anchor offset and waits for the end of the frame before reading the position,
        /// so machinesPosX is taken after the reset. It then restores the saved offset, or moves
        /// the machine for the current level onto machinesPosX: a reference of 0 and a machine at
        /// 720 gives a translation of -720.
        /// </summary>
        private IEnumerator CenterMachines()
        {
            machinesAnchor.SetOffsetX(0);
            yield return new WaitForEndOfFrame();
            machinesPosX = machines.transform.position.x;
            if (GameManagerStatics.homeMachinesPosition != null)
            {
                machinesAnchor.SetOffsetX(GameManagerStatics.homeMachinesPosition.Value);
                yield return new WaitForEndOfFrame();
            }
            else
            {
                var machNumber = gm.GetMachineByLevel((int) gm.ActualLevel);
                var mach = GameObject.Find("mach" + machNumber);
                if (mach != null)
                {
                    var delta = machinesPosX - mach.transform.position.x;
                    machinesAnchor.Translate(delta, 0);
                    mach = null;
                }
            }

            machinesCentered = true;
            yield return null;
        }

        #region DAILY BONUS

        /// <summary>
        /// Acts only on the reply that RefreshBonusButton asked for. Minutes are rounded: last
        /// bonus at 10:00 and server time 11:29:40 give 89.67, rounded to 90, so with
        /// LevelSelectBonusTime 90 the bonus button appears.
        /// </summary>
        private void OnGetServerTime(DateTime dt, bool isValid)
        {
            if (!waitingForServerTime)
            {
                return;
            }
            waitingForServerTime = false;
            if (bonusTextMesh == null)
            {
                return;
            }
            if (isValid)
            {
                DateTime lastStart = gm.LastLevelSelectBonusTime;
                int diff = Mathf.RoundToInt((float)dt.Subtract(lastStart).TotalMinutes);
                if (diff >= gm.LevelSelectBonusTime)
                {
                    int coins = (int)gm.GetTimeBonus((int)gm.ActualLevel);
                    getBonusTextMesh.text = "+" + Utils.GetNumberWithSign(coins);
                    bonusButton.Activate();
                    bonusButtonHighlight.StartEffect(HighlightMode.pulse);
                    ShowBonusButtonBonusHighlight(true);
                }
                else
                {
                    bonusTextMesh.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.ErrorLater");
                }
            }
            else
            {
                bonusTextMesh.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.OfflineLater");
            }
        }
        /// <summary>
        /// Counts down once per second on the local clock from LastLevelSelectBonusTime plus
        /// LevelSelectBonusTime minutes, and ends when the text mesh is gone. The text shows two
        /// digits per field, so 1 h 5 min 3 s reads 01:05:03. The bar fills from elapsed time: 30
        /// of 90 minutes left gives 1 - 1800/5400 = 0.667. At zero it asks the server once and
        /// stops.
        /// </summary>
        private IEnumerator RefreshBonusButton()
        {
            yield return new WaitForEndOfFrame();
            if (!bonusTextMesh)
            {
                yield break;
            }
            var lastTime = gm.LastLevelSelectBonusTime;
            var endTime = lastTime.AddMinutes(gm.LevelSelectBonusTime);
            while (true)
            {
                if (!bonusTextMesh)
                {
                    yield break;
                }
                TimeSpan diff = endTime.Subtract(DateTime.Now);
                if (diff.TotalSeconds <= 0)
                {
                    if (!waitingForServerTime)
                    {
                        waitingForServerTime = true;
                        bonusTextMesh.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.Loading");
                        MonoSingletonPersistent<ServerTimeInfo>.Instance.GetTimeFromServer();
                    }
                    break;
                }
                bonusTextMesh.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.BonusCoins") + " " + String.Format("{0,2:00}:{1,2:00}:{2,2:00}", diff.Hours,
                    diff.Minutes, diff.Seconds);
                if (bonusProgress)
                {
                    TimeSpan diffAll = endTime.Subtract(lastTime);
                    float pc = 1f - (float)(diff.TotalSeconds / diffAll.TotalSeconds);
                    bonusProgress.ClipRect = new Rect(0.0f, 0.0f, pc, 1.0f);
                }

                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>
        /// Uses the Highlight on the bonus button itself; without one it does nothing.
        /// </summary>
        private void ShowBonusButtonBonusHighlight(bool show)
        {
            Highlight bh = bonusButton.gameObject.GetComponent<Highlight>();
            if (!bh)
            {
                return;
            }
            if (show)
            {
                bh.StartEffect(HighlightMode.shakeRotate);
            }
            else
            {
                bh.StopEffect();
            }
        }
        #endregion

        /// <summary>
        /// A row child may be a machine icon, a level bonus or neither; each kind present is
        /// refreshed.
        /// </summary>
        private void RefreshMachine(GameObject child)
        {
            var mi = child.GetComponent<MachineIcon>();
            if (mi != null)
            {
                mi.RefreshInfo();
                mi = null;
            }
            var lb = child.GetComponent<LevelBonus>();
            if (lb != null)
            {
                lb.RefreshProgress();
                lb = null;
            }
        }

        private void RefreshMachines()
        {
            machines.ActionOnChilds(RefreshMachine);
        }

        public void RefreshCredits()
        {
            creditsText.text = Utils.GetNumberWithSign(gm.ActualCredits);
            gm.SaveStats();
        }

        /// <summary>
        /// The credits label counts from the old to the new value over one second and saves stats
        /// when done; coins fly from the bonus button only when asked. The default checkHit sends
        /// an unforced hit, which the one-minute wait may skip.
        /// </summary>
        public void AddCredits(int amount, bool coinsEffectWanted, bool checkHit = true)
        {
            var old = gm.ActualCredits;
            gm.IncActualCredits(amount);
            creditsText.AnimateTextMeshWithSign(1f, old, gm.ActualCredits, gm.SaveStats);
            if (coinsEffectWanted)
            {
                coinsEffect.effectMode = CoinsEffect.EffectMode.objects;
                coinsEffect.startObject = bonusButton.gameObject;
                coinsEffect.Show(amount);
            }

            if (checkHit)
            {
                CheckHit();
            }
        }

        /// <summary>
        /// Label, bar and machines are refreshed only when CheckActualLevel reports a change; the
        /// result tells the caller whether that happened.
        /// </summary>
        bool CheckExpLevel()
        {
            if (gm.CheckActualLevel())
            {
                levelText.text = Utils.GetNumber((int) gm.ActualLevel);
                RefreshExperienceInProgressBar();
                RefreshMachines();
                return true;
            }
            return false;
        }

        /// <summary>
        /// On the last level the bar and its text are hidden.
        /// </summary>
        void RefreshExperienceInProgressBar()
        {
            bool isLast = gm.IsLastLevel();
            experienceProgress.gameObject.SetActive(!isLast);
            experienceText.gameObject.SetActive(!isLast);
            if (!isLast)
            {
                RefreshExperience();
            }
        }

        /// <summary>
        /// A value of 0 or less falls back to the stored experience. Example: 250 of 1000 clips the
        /// bar to 0.25; from level 100 on, the text shows a percentage with three decimals, such as
        /// 25.000%.
        /// </summary>
        void RefreshExperience(long ex = 0)
        {
            long curExp = ex <= 0 ? gm.ActualExperience : ex;
            long needExp = gm.ActualLevelExperienceSize;
            float percents = (float) curExp/(float) needExp;
            experienceProgress.ClipRect = new Rect(0.0f, 0.0f, percents, 1.0f);
            if (gm.ActualLevel >= 100)
            {
                float pc = (float) curExp/(float) needExp*100f;
                experienceText.text = String.Format("{0:0.000}%", pc);
            }
            else
            {
                experienceText.text = String.Format("{0} / {1}", Utils.GetNumber(curExp), Utils.GetNumber(needExp));
            }
        }

        /// <summary>
        /// Cancels any running bar tween and tweens the shown value from actExp to the stored
        /// experience over one second, calling SetEperience on each step.
        /// </summary>
        public void AddExperience(int exp)
        {
            gm.AddExperience(exp);
            LeanTween.cancel(experienceProgress.gameObject);
            float old = actExp;
            float nw = gm.ActualExperience;
            LeanTween.value(experienceProgress.gameObject, SetEperience, old, nw, 1f)
                .setEase(LeanTweenType.easeInOutQuad);
        }

        /// <summary>
        /// When the shown value reaches the level size, the bar restarts from 0, the level-up is
        /// applied, and AddExperience(0) starts a new tween from 0 to the stored experience.
        /// </summary>
        private void SetEperience(float ex)
        {
            actExp = (long) ex;
            RefreshExperience(actExp);
            long needExp = gm.ActualLevelExperienceSize;
            if (actExp >= needExp)
            {
                actExp = 0;
                CheckExpLevel();
                AddExperience(0);
            }
        }

        /// <summary>
        /// A limited offer lasts one day from its last change.
        /// </summary>
        DateTime GetLimitedOfferEndTime(DateTime start)
        {
            return start.AddDays(1);
        }

        /// <summary>
        /// The bubble appears once the local time passes that day.
        /// </summary>
        private void CheckShowLimitedOfferBubble()
        {
            var end = GetLimitedOfferEndTime(CoinStore.LastLimitedOfferChange);
            if (DateTime.Now >= end)
            {
                newLimitedOffer.Show();
            }
        }
        #region Bonus

        /// <summary>
        /// The credits are added without flying coins and no server hit is skipped; the daily-bonus
        /// coin effect is shown instead. The timer restarts from now, and a notification is
        /// scheduled LevelSelectBonusTime ahead.
        /// </summary>
        private void GetBonus()
        {
            // give bonus
            int coins = (int) gm.GetTimeBonus((int) gm.ActualLevel);
            AddCredits(coins, false);
            coinsEffectDailyBonus.gameObject.SetActive(true);
            bonusButton.Deactivate();
            ShowBonusButtonBonusHighlight(false);
            Utils.SetBoolPref("hasLevelBonusFirstTime", true);
            Storage.Save();

            gm.LastLevelSelectBonusTime = DateTime.Now;

            StartCoroutine(RefreshBonusButton());

            gm.SaveStats();
            // set notification
            Utils.SetNotification(Application.productName + " - Free Bonus Coins!",
                "Bonus coins are available, take them for free!", gm.LevelSelectBonusTime, 777);
        }

        #endregion

        #region MOVING

        /// <summary>
        /// Ignored while a window is open. A step that would bring the leftmost object to or past
        /// the reference line from the left, or the rightmost to or past it from the right, is
        /// refused whole, not clamped: leftmost at -10 with reference 0 and step +15 gives 5, so
        /// nothing moves. An accepted step saves the offset for the next rebuild in place.
        /// </summary>
        private void MoveMachines(float x)
        {
            if (windows.WindowOpened())
            {
                return;
            }
            if (leftMachine)
            {
                var pos = leftMachine.transform.position;
                if (pos.x + x >= machinesPosX)
                {
                    return;
                }
            }
            if (rightMachine)
            {
                var pos = rightMachine.transform.position;
                if (pos.x + x <= machinesPosX)
                {
                    return;
                }
            }

            if (machinesAnchor)
            {
                GameManagerStatics.homeMachinesPosition = machinesAnchor.Translate(x, 0).x;
            }
        }

        #endregion

        void Update()
        {
            // Forces a garbage collection on every 30th frame.
            if (Time.frameCount % 30 == 0)
            {
                System.GC.Collect();
            }

            bool wannaTouch = machinesCentered;

            if (!wannaTouch)
            {
                return;
            }

            if (tutorial && tutorial.IsActive)
            {
                wannaTouch = false;
            }

            // Only the first touch counts. Touches wait until the row is centered, pause during an
            // active tutorial and while a world loads; a touch that brings up a tutorial step is
            // consumed.
            if (wannaTouch && !loadingWorld && Input.touchCount > 0)
            {
                animationInterupted = true;
                if (tutorial && gm.tutorial.CheckShowTutorial(TutorialMode.home, windows) != null)
                {
                    return;
                }
                switch (Input.touches[0].phase)
                {
                    case TouchPhase.Began:
                        StartCoroutine(TouchRoutine());
                        break;
                    case TouchPhase.Ended:
                        OnEndSliding();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// While coasting, the row moves by speed times frame time. Once the finger is up with a
        /// nonzero speed, a tween eases the speed to zero over one second, and its completion
        /// clears the sliding flags.
        /// </summary>
        void LateUpdate()
        {
            if (!machinesCentered)
            {
                return;
            }

            if (inSlide && !Mathf.Approximately(slideSpeed, 0))
            {
                MoveMachines(slideSpeed*Time.deltaTime);
                return;
            }

            if (!wannaSliding && !inSlide && !Mathf.Approximately(slideSpeed, 0))
            {
                inSlide = true;
                slidingMachines = true;
                LeanTween.cancel(machines);
                LeanTween.value(machines, SetSlideSpeed, slideSpeed, 0f, 1f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
                {
                    inSlide = false;
                    slideSpeed = 0f;
                    slidingMachines = false;
                });
            }
        }

        void SetSlideSpeed(float x)
        {
            slideSpeed = x;
        }

        /// <summary>
        /// Raycasts are limited to this object's layer during a drag, so buttons under the finger
        /// do not react; OnEndSliding restores all layers with -1.
        /// </summary>
        void OnStartSliding()
        {
            slidingMachines = true;
            inSlide = false;
            LeanTween.cancel(machines);
            slideSpeed = 0;

            uiCamera.AssignRaycastLayerMask(1 << this.gameObject.layer);
        }

        /// <summary>
        /// If coasting has begun, slidingMachines stays true until its tween completes.
        /// </summary>
        void OnEndSliding()
        {
            if (!slidingMachines)
            {
                return;
            }

            uiCamera.AssignRaycastLayerMask(-1);

            if (!inSlide)
            {
                slidingMachines = false;
            }
            wannaSliding = false;
        }

        /// <summary>
        /// Only a touch that starts in the band can drag, and only after moving more than
        /// minDragDistance. Each frame moves the row by the x change and sets the speed: 12 units
        /// in a 1/60 s frame gives 720 units per second. The loop ends when the finger lifts or a
        /// window opens.
        /// </summary>
        IEnumerator TouchRoutine()
        {
            bool dragStarted = false;

            Vector2 startPos = GetPosition(Input.touches[0].position);
            Vector2 lastPos = startPos;
            wannaSliding = CheckSliding(startPos);

            while (Input.touchCount > 0)
            {
                if (windows.WindowOpened())
                {
                    break;
                }

                Vector2 curPos = GetPosition(Input.touches[0].position);


                if (!dragStarted && wannaSliding)
                {
                    if (Vector3.Distance(curPos, startPos) > minDragDistance)
                    {
                        OnStartSliding();
                        dragStarted = true;
                    }
                }
                Vector2 delta = curPos - lastPos;
                if (dragStarted)
                {
                    MoveMachines(delta.x);
                    slideSpeed = delta.x/Time.deltaTime;
                }
                lastPos = curPos;
                yield return null;
            }
        }

        /// <summary>
        /// The depth is the z distance from the camera to this object, so the touch lands on this
        /// object's plane.
        /// </summary>
        Vector3 GetPosition(Vector3 pos)
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y,
                transform.position.z - Camera.main.transform.position.z));
        }

        /// <summary>
        /// A slide may start only when the touch is between y 184 and 674 in world units, both ends
        /// included.
        /// </summary>
        bool CheckSliding(Vector3 pos)
        {
            float botMachines = 184;
            float topMachines = 674;
            if ((pos.y >= botMachines) && (pos.y <= topMachines))
            {
                return true;
            }
            return false;
        }

        #region DAILY BONUS

        /// <summary>
        /// An invalid reply allows another request only a minute later. A valid one shows the bonus
        /// when the server date is at least one calendar day after the stored date: stored day N at
        /// 23:50 and server day N+1 at 00:05 qualify.
        /// </summary>
        private void OnDailyBonusGetServerTime(DateTime dt, bool isValid)
        {
            if (!dailyBonusWaitingForServerTime)
            {
                return;
            }
            dailyBonusWaitingForServerTime = false;
            DateTime newDate = gm.NewDailyBonusDate;
            if (!isValid)
            {
                dailyBonusHitTime = DateTime.Now.AddMinutes(1);
            }
            else
            {
                var nextDate = newDate.AddDays(1);
                if (dt.Date >= nextDate.Date)
                {
                    gm.NewDailyBonusDate = dt;
                    ShowDailyBonus();
                }
            }
        }

        /// <summary>
        /// Skipped while loading, while a window or tutorial is up, or while a request is pending.
        /// The local date must be at least one day past the stored date and dailyBonusHitTime
        /// reached before the server is asked.
        /// </summary>
        private void CheckDailyBonus()
        {
            if (LoadingController.LoadingVisible)
            {
                return;
            }
            if (windows.WindowOpened())
            {
                return;
            }
            if (tutorial)
            {
                if (tutorial.IsActive || tutorial.ActualGroup > 0)
                {
                    return;
                }
            }
            if (dailyBonusWaitingForServerTime)
            {
                return;
            }
            bool force = false;

            var newDate = gm.NewDailyBonusDate;
            var nextDate = newDate.AddDays(1);
            if (force || DateTime.Now.Date >= nextDate.Date && DateTime.Now >= dailyBonusHitTime)
            {
                dailyBonusWaitingForServerTime = true;
                MonoSingletonPersistent<ServerTimeInfo>.Instance.GetTimeFromServer();
            }
        }


        /// <summary>
        /// The daily bonus window opens only when Windows reports it available.
        /// </summary>
        private void ShowDailyBonus()
        {
            if (windows.WindowAvailable(WindowType.dailyBonus))
            {
                windows.ShowWindow(WindowType.dailyBonus);
            }
        }

        private void DummyFunction()
        {
        }

        #endregion

        public void ShowCoinsMegaEffect()
        {
            coinsMegaEffect.gameObject.SetActive(true);
        }

        /// <summary>
        /// Sends a hit without the one-minute wait; used for clicks on the league item and for
        /// reachability changes.
        /// </summary>
        void ForceHit()
        {
            CheckHit(true);
        }

        /// <summary>
        /// After a resume, a named player gets a forced hit and a tournament refresh.
        /// </summary>
        private void AfterPause()
        {
            if (gm.HasPlayerName)
            {
                CheckHit(true);
                HitForTournaments();
            }
        }

        /// <summary>
        /// On resume, AfterPause runs one second later; on pause, the start notifications are set
        /// again.
        /// </summary>
        void OnApplicationPause(bool isPaused)
        {
            if (!isPaused)
            {
                Debug.Log("#### OnApplicationPause offline: " + Utils.IsOffline());
                LeanTween.delayedCall(1f, AfterPause);
                // ga action
                MonoSingletonPersistent<UserActions>.Instance.LogAction(UserActions.UserAction.GAME_START);
            }
            else
            {
                if (ConfigDebug.Asset.debugMode)
                    Debug.Log("### SET NOTIFICATIONS ON PAUSE");
                Utils.SetStartNotifications();
            }

			if (isPaused)
				Supersonic.Agent.onPause();
			else
				Supersonic.Agent.onResume();
        }
        #region UI

        /// <summary>
        /// Opening the store hides the limited-offer bubble if it is visible.
        /// </summary>
        private void BuyItems()
        {
            if (newLimitedOffer.Visible())
            {
                newLimitedOffer.Hide();
            }
            windows.ShowWindow(WindowType.store);
        }

        private void ShowGoToWorld()
        {
            windows.ShowWindow(WindowType.gotoWorld);
        }

        private void BuyBoostItems()
        {
            windows.ShowWindow(WindowType.storeBoost);
        }

        private void ShowSettings()
        {
            windows.ShowWindow(WindowType.settings);
        }

        private void ShowQuestsMenu()
        {
            gm.QuestsShown = true;
            windows.ShowWindow(WindowType.questsMenu);
        }

        private void ShowGoToWorldWindow()
        {
            windows.ShowWindow(WindowType.gotoWorld);
        }

        /// <summary>
        /// A guest first sees the login window, and ShowTournamentsMenu is passed to it; that
        /// method checks again, so a guest who does not log in never gets the tournaments window.
        /// </summary>
        private void WannaShowTournamentsMenu()
        {
            if (gm.PlayerIsGuest)
            {
                ShowLoginWindow(EnterNameWindow.WindowType.tournament, ShowTournamentsMenu);
            }
            else
            {
                ShowTournamentsMenu();
            }
        }

        private void ShowTournamentsMenu()
        {
            if (!gm.PlayerIsGuest)
            {
                windows.ShowWindow(WindowType.tournaments);
            }
        }


        private void ShowPlayerProfile()
        {
            windows.ShowWindow(WindowType.profile);
        }

        private void ShowFreeCoins()
        {

            freeCoinsButtonHighlight.StopEffect();

            windows.ShowWindow(WindowType.freeCoins);
        }

        /// <summary>
        /// The sounds setting defaults to on; it sets the listener volume to 1 or 0.
        /// </summary>
        public void InitSoundSettings()
        {
            bool sound = Utils.GetBoolPref("settings_sounds", true);
            AudioListener.volume  = !sound ? 0f : 1f; 
        }


        /// <summary>
        /// Cancels all notifications when the setting is off; otherwise nothing is done here.
        /// </summary>
        public void InitNotifications()
        {
            bool noti = Utils.GetBoolPref("settings_notifications", true);
            if (!noti)
            {
                Utils.CancalAllNotifications();
            }
        }


        /// <summary>
        /// Deletes every stored preference and loads the "loaderhome" scene.
        /// </summary>
        private void ResetGame()
        {
            PlayerPrefs.DeleteAll();
            Application.LoadLevel("loaderhome");
        }

        /// <summary>
        /// Linear search of the icons; returns null when no icon has that asset number.
        /// </summary>
        private MachineIcon GetMachineIcon(int assetNum)
        {
            MachineIcon result = null;
            foreach (var mi in machineIcons)
            {
                if (mi.AssetNumber == assetNum)
                {
                    result = mi;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// A bundled machine that is not downloaded is fetched first, and this method runs again
        /// after a successful download. Otherwise the machine number is stored and "loadergame"
        /// loads when the loading screen finishes; without a loading controller only the number is
        /// stored.
        /// </summary>
        public void LoadMachineByAssetNumber(int assetNum, bool checkUnlocked = true)
        {
            var mInfo = gm.GetMachineInfoByAssetNum(assetNum);
            if (mInfo.bundle && !gm.bundle.IsMachineDownloaded(mInfo))
            {
                StartCoroutine(DownloadBundleAndLoad(assetNum));
                return;
            }
            GameManagerStatics.machineToLoad = mInfo.machineNumber;

            var loading = Utils.FindComponentByObjectTag<LoadingController>("loading");
            if (loading)
            {
                loading.Show(true, null, () => Application.LoadLevel("loadergame"));
                loading = null;
            }
        }

        private void DoLoadMachine()
        {
        }

        bool CheckTutorialActive()
        {
            return tutorial != null && tutorial.IsActive;
        }

        bool CheckWindowsOpened()
        {
            return windows != null && windows.WindowOpened();
        }

        #endregion

        /// <summary>
        /// A download counts as good only when Content-Length matches the bytes received and
        /// Content-Type is application/octet-stream; when either header is missing or differs, the
        /// error path runs. On success the file is written, the machine is marked downloaded and
        /// loading is retried.
        /// </summary>
        private IEnumerator DownloadBundleAndLoad(int assetNum)
        {
            var mi = gm.GetMachineInfoByAssetNum(assetNum);
            var bundleUrl = gm.bundle.GetMachineUrlForDownload(mi);
            bool downloadOK = false;
            using (var www = new WWW(bundleUrl))
            {
                while (!www.isDone)
                {
                    yield return new WaitForFixedUpdate();
                }
                yield return www;
                yield return new WaitForEndOfFrame();
                bool statusOK = false;
                int checkBytes = -1;
                var statusString = String.Empty;
                if (www.responseHeaders.Count > 0)
                {
                    if (www.responseHeaders.ContainsKey("CONTENT-LENGTH") &&
                        Int32.TryParse(www.responseHeaders["CONTENT-LENGTH"], out checkBytes))
                    {
                        statusOK = checkBytes == www.bytesDownloaded;
                    }
                    if (statusOK)
                    {
                        bool contentOK = false;
                        if (www.responseHeaders.ContainsKey("CONTENT-TYPE"))
                        {
                            // ReSharper disable once StringLiteralTypo
                            contentOK = www.responseHeaders["CONTENT-TYPE"] == "application/octet-stream";
                        }
                        statusOK = statusOK && contentOK;
                    }
                }

                if ((www.error == null) && (statusOK != false))
                {
                    var fileName = gm.bundle.GetMachineLocalFileName(mi);
                    try
                    {
                        System.IO.File.WriteAllBytes(fileName, www.bytes);
                        gm.bundle.SetMachineToDownloaded(mi);
                        downloadOK = true;
                    }
                    catch (Exception ex)
                    {
                        DownloadError(mi);
                        Debug.LogError("## bundle error saving: " + ex.Message);
                    }
                }
                else
                {
                    DownloadError(mi);
                    Debug.LogError("## WWW ERROR bundle download: " + bundleUrl + "   -> status: " + statusString + "  " + www.error);
                }

                www.Dispose();
            }
            if (downloadOK)
                LoadMachineByAssetNumber(mi.assetNum);
        }

        /// <summary>
        /// When the failed machine is the current tournament machine, the tournament is cleared
        /// before the error dialog with one OK button is shown.
        /// </summary>
        private void DownloadError(MachineInfo mi)
        {
            if (gm.TournamentMode && GameManagerStatics.tournamentMachineId == mi.assetNum)
            {
                gm.ClearTournament();

            }
            var win = windows.GetWindowReferenceObject(WindowType.dialog);
            var dialog = win.GetComponent<DialogVindow>();
            string txt = MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.UnableToDownload", mi.name);
            dialog.InitDialog(MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.ConnectionError"), txt,
                DialogVindow.DialogVindowMode.ok, null, null, true);
            windows.ShowWindow(WindowType.dialog);
            dialog = null;
            win = null;
        }

        /// <summary>
        /// Sets the anchor offset to minus the icon's local x, so an icon at slot 3 (x 1080) gives
        /// -1080; an unknown asset number does nothing.
        /// </summary>
        public void CenterToMachine(int assetNum)
        {
            MachineIcon mIcon = GetMachineIcon(assetNum);
            if (!mIcon)
            {
                return;
            }
            float posX = mIcon.transform.localPosition.x;
            machinesAnchor.SetOffsetX(-posX);
            mIcon = null;
        }



        /// <summary>
        /// Stops this component's coroutines and the tweens on its own object, then drops its
        /// references and empties the row lists.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            StopAllCoroutines();
            LeanTween.cancel(gameObject);
            leftMachine = null;
            rightMachine = null;
            machinesAnchor = null;
            machineIconPrefab = null;
            tutorial = null;
            reporter = null;
            httpHitter = null;
            uiCamera = null;
            loadingController = null;
            windows = null;
            machines = null;
            levelProgressArrow = null;
            machineList.ClearItems();
            machineList = null;
            machineIcons.ClearItems();
            machineIcons = null;
            
            playerInfoButton = null;
            fcbUserNameText = null;
            fcbUserNameTextShadow = null;
            guestIcon = null;
            fcbPicture = null;
            coinsMegaEffect = null;
            creditsText = null;
            levelText = null;
            experienceProgress = null;
            experienceText = null;
            questNumberText = null;
            questButtonHighlight = null;
            freeCoinsButtonHighlight = null;
            leaguePosition = null;
            leagueIcon = null;
            leagueTrend = null;
            leagueItem = null;
            bonusTextMesh = null;
            getBonusTextMesh = null;
            bonusButton = null;
            bonusButtonHighlight = null;
            bonusProgress = null;
            tournamentWindow = null;
            tournamentsButton = null;
            tournamentUnlock = null;
            tournamentUnlockTextMesh = null;
            tournamentsText = null;
            tournamentsNumWinObj = null;
            tournamentsNumWinText = null;
            tournamentsButtonHighlight = null;
            tournamentsPlayersBubble = null;
            tournamentsPlayersText = null;
            coinsEffect = null;
            diamondsEffect = null;
            onlineInfoTextMesh = null;
            questButton = null;
            questUnlock = null;
            questUnlockTextMesh = null;
            newLimitedOffer = null;
            leftMachine = null;
            rightMachine = null;
            machinesAnchor = null;
            tutorial = null;
        }
    }
}
