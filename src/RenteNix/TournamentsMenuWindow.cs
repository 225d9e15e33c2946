/*
 * Shows the tournaments window with three tabs: high buy-in tournaments, low buy-in tournaments
 * and the user's tournament history. Switching to a tab clears the previous rows, shows a loading
 * or offline message, and posts a request to the server. Each answer is applied only if no later
 * tab request has been made, which is tracked by lastRequest. Rows are built by filling a template
 * item from the scene and cloning it for every further entry; the template is added first to its
 * list, and only the clones are destroyed. On hide the rows are cleared, and the next show reopens
 * the last tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SolvoTix;
using Assets.Scripts.GlobalMachine;

namespace RenteNix {
    public class TournamentsMenuWindow : Window {
        [Space(10)]
        public tk2dTextMesh creditsText;
        [Header("Tabs")]
        public tk2dUIItem tournametsTab;
        public tk2dSprite tournametsTabSprite;
        [Space(10)]
        public tk2dUIItem tournametsLowTab;
        public tk2dSprite tournametsLowTabSprite;
        [Space(10)]
        public tk2dUIItem historyTab;
        public tk2dSprite historyTabSprite;
        public tk2dTextMesh historyNumero;

        [Header("Tournaments")]
        public TournamentItem tournamentItem;
        public GameObject tournaments;
        public DragObject tournamentItems;
        public GameObject tournamentsSlide;
        public Slider tournamentsSlider;

        [Header("History")]
        public TournamentHistoryItem tournamentHistoryItem;
        public GameObject tournamentHistory;
        public DragObject tournamentHistoryItems;
        public GameObject historySlide;
        [Space(10)]
        public tk2dTextMesh infoText;
        /// <summary>
        /// Holds the tab object last opened. It is null until a tab has been shown and is used to
        /// reopen that tab on the next show.
        /// </summary>
        GameObject actualPage;

        /// <summary>
        /// This is the buy-in threshold that splits the high tab from the low tab.
        /// </summary>
        private float highLimit = 10000f;
        /// <summary>
        /// Request counter: each tab request increments it and keeps its own copy, so only the
        /// newest answer is displayed.
        /// </summary>
        private int lastRequest;
        List<TournamentItem> tournamentAddedItems = new List<TournamentItem>();
        List<TournamentHistoryItem> tournamentHistoryAddedItems = new List<TournamentHistoryItem>();

        /// <summary>
        /// Holds the number of history entries marked as won. It is recounted each time the history
        /// is shown and drawn in historyNumero.
        /// </summary>
        public int TournamentsHasWins { get; set; }

        public override void Awake() {
            base.Awake();
            // Clears the static tournament id when the window is created.
            GameManagerStatics.tournamentId = null;
            Libs.Assert.IsAssigned(creditsText);
            Libs.Assert.IsAssigned(tournametsTab);
            Libs.Assert.IsAssigned(tournametsLowTab);
            Libs.Assert.IsAssigned(historyTab);
            Libs.Assert.IsAssigned(tournametsTabSprite);
            Libs.Assert.IsAssigned(tournametsLowTabSprite);
            Libs.Assert.IsAssigned(historyTabSprite);
            Libs.Assert.IsAssigned(infoText);
            Libs.Assert.IsAssigned(tournamentItem);
            Libs.Assert.IsAssigned(tournaments);
            Libs.Assert.IsAssigned(tournamentItems);
            Libs.Assert.IsAssigned(tournamentsSlide);
            Libs.Assert.IsAssigned(tournamentsSlider);
            Libs.Assert.IsAssigned(historySlide);
            Libs.Assert.IsAssigned(historyNumero);

            TournamentsHasWins = 0;
            // Only the template's play button exists at this point, because no clones have been
            // made yet.
            EnableButtons(true);
        }

        public override void OnShowWindowStart() {
            base.OnShowWindowStart();
            infoText.text = CTranslation.Instance.GetText("Base.Loading");
            // Before the window appears, the template rows and both scroll bars are hidden and the
            // credits are refreshed. The tab content is filled in OnShowWindowEnd.
            gm.ClearTournament();
            tournamentItem.gameObject.Deactivate();
            tournamentHistoryItem.gameObject.Deactivate();
            tournamentsSlide.Deactivate();
            historySlide.Deactivate();
            RefreshCredits();
        }

        public void RefreshCredits() {
            creditsText.text = Utils.GetNumberWithSign(gm.ActualCredits);
        }

        public override void OnShowWindowEnd() {
            base.OnShowWindowEnd();

            // On a first show, when no tab is remembered yet, the low tab opens.
            if (actualPage == null || actualPage == tournametsLowTab.gameObject) {
                TabShowTournamentsLow();
            } else if (actualPage == tournametsTab.gameObject) {
                TabShowTournamentsHigh();
            } else {
                TabShowHistory();
            }
        }

        public override void OnHideWindowEnd() {
            base.OnHideWindowEnd();
            // Rows are destroyed on hide and rebuilt by the tab request on the next show.
            ClearItems();
        }

        public override void OnStartWindowHide() {
            base.OnStartWindowHide();

            // Lets the home screen refresh its win count as the window starts hiding. Nothing
            // happens if no object carries the tag.
            HomeController home = Utils.FindComponentByObjectTag<HomeController>("homeController");
            if (home) {
                home.RefreshTournamentsWinNumber();
                home = null;
            }
        }

        /// <summary>
        /// Tab handlers are attached on each enable and detached on each disable, which keeps one
        /// subscription per handler.
        /// </summary>
        public override void OnEnable() {
            base.OnEnable();

            //add window events for buttons
            tournametsTab.OnClick += TabShowTournamentsHigh;
            tournametsLowTab.OnClick += TabShowTournamentsLow;
            historyTab.OnClick += TabShowHistory;
        }

        public override void OnDisable() {
            base.OnDisable();

            tournametsTab.OnClick -= TabShowTournamentsHigh;
            tournametsLowTab.OnClick -= TabShowTournamentsLow;
            historyTab.OnClick -= TabShowHistory;
        }

        /// <summary>
        /// Index 0 of each list is the scene template, so the loops start at 1 and destroy only the
        /// clones. The template is then hidden for reuse.
        /// </summary>
        private void ClearItems() {
            for (int i = 1; i < tournamentAddedItems.Count; i++) {
                Destroy(tournamentAddedItems[i].gameObject);
            }
            tournamentAddedItems.ClearItems();
            tournamentItem.gameObject.Deactivate();

            for (int i = 1; i < tournamentHistoryAddedItems.Count; i++) {
                Destroy(tournamentHistoryAddedItems[i].gameObject);
            }
            tournamentHistoryAddedItems.ClearItems();
            tournamentHistoryItem.gameObject.Deactivate();
        }

        private void BeforeShowTab() {
            ClearItems();
            infoText.text = CTranslation.Instance.GetText("Base.Loading");
            infoText.Activate();
            // When offline, the error text replaces the loading text. The caller still sends its
            // request afterwards.
            if (Utils.IsOffline(string.Empty)) {
                infoText.text = CTranslation.Instance.GetText("Profile.Error");
            }
        }

        private void TabShowTournamentsHigh() {
            BeforeShowTab();

            actualPage = tournametsTab.gameObject;

            tournametsTabSprite.SetSprite("TabOn");
            tournametsLowTabSprite.SetSprite("TabOff");
            historyTabSprite.SetSprite("TabOff");

            tournaments.Activate();
            tournamentHistory.Deactivate();

            tournamentsSlider.InitPositionToMax();
            RequestTournaments(true);
        }

        private void TabShowTournamentsLow() {
            BeforeShowTab();

            actualPage = tournametsLowTab.gameObject;
            tournametsTabSprite.SetSprite("TabOff");
            tournametsLowTabSprite.SetSprite("TabOn");
            historyTabSprite.SetSprite("TabOff");

            tournaments.Activate();
            tournamentHistory.Deactivate();

            tournamentsSlider.InitPositionToMax();
            RequestTournaments(false);
        }

        private void TabShowHistory() {
            BeforeShowTab();

            actualPage = historyTab.gameObject;
            tournametsTabSprite.SetSprite("TabOff");
            tournametsLowTabSprite.SetSprite("TabOff");
            historyTabSprite.SetSprite("TabOn");

            tournaments.Deactivate();
            tournamentHistory.Activate();
            // Takes a new request number. If another tab is opened before the answer comes back,
            // the numbers differ and this answer is dropped.
            int request = ++lastRequest;
            StartCoroutine(HTTP.Post(gm.urls.Get("serverUserTournaments"), HTTP.Query(gm.onlineInfo.UserId), answer => {
                var result = new XMLResultUserTournamentsList(answer);
                // A failed answer passes null, which shows the error text.
                if (request == lastRequest)
                    ShowTournamentsHistory(result.IsOK ? result.tournaments : null);
            }));
        }

        // The running tournaments of one tab: high = a buy-in of highLimit or more. Only the answer to the last tab request is shown.
        private void RequestTournaments(bool high) {
            int request = ++lastRequest;
            StartCoroutine(HTTP.Post(gm.urls.Get("serverTournaments"), HTTP.Query(gm.onlineInfo.UserId), answer => {
                var result = new XMLResultTournamentsList(answer);
                // buyIn is cast to int before the compare, so the high tab keeps entries whose
                // whole part is 10000 or more. A failed answer passes null.
                if (request == lastRequest)
                    ShowTournaments(result.IsOK ? result.tournaments.FindAll(t => ((int)t.buyIn >= highLimit) == high) : null);
            }));
        }

        #region Tournaments Actions
        /// <summary>
        /// Rows are built in a coroutine so the code can wait for the end of the frame before
        /// activating them.
        /// </summary>
        private void ShowTournaments(List<TournamentInfo> tournaments) {
            StartCoroutine(DoShowTournaments(tournaments));
        }

        private IEnumerator DoShowTournaments(List<TournamentInfo> tournaments) {
            // A failed request and an empty list both show the same no-tournaments message.
            if (tournaments == null) {
                tournamentsSlide.Deactivate();
                infoText.text = CTranslation.Instance.GetText("Tournaments.NoTournamentsMoment");
            } else if (tournaments.Count == 0) {
                tournamentsSlide.Deactivate();
                infoText.text = CTranslation.Instance.GetText("Tournaments.NoTournamentsMoment");
            } else {
                // The first row goes to y 140 and each later row sits 250 lower, so three
                // tournaments sit at 140, -110 and -360.
                float initHeigth = 140f;
                float distanceHeigth = 250f;

                infoText.Deactivate();

                // Index 0 reuses the template itself. The other rows are clones of it, placed
                // under the same parent at z -0.2.
                tournamentItem.Set(tournaments[0]);
                tournamentItem.gameObject.SetLocalPositionY(initHeigth);
                tournamentAddedItems.Add(tournamentItem);

                for (int i = 1; i < tournaments.Count; i++) {
                    TournamentItem item = Instantiate(tournamentItem) as TournamentItem;
                    item.Set(tournaments[i]);

                    item.transform.parent = tournamentItem.transform.parent;
                    item.transform.localPosition = new Vector3(0f, initHeigth - (i * distanceHeigth), -0.2f);
                    tournamentAddedItems.Add(item);
                }

                // Rows are activated and have their material refreshed only after the end of the
                // frame.
                yield return new WaitForEndOfFrame();
                foreach (TournamentItem ti in tournamentAddedItems) {
                    ti.gameObject.Activate();
                    ti.RefreshMaterial();
                }

                // Scrolling is enabled only for more than 2 rows. The drag range is 2 × 250 = 500,
                // and more from five rows on, so the last row can reach the second slot.
                bool scrollable = tournaments.Count > 2;
                tournamentsSlide.SetActive(scrollable);
                if (scrollable) {
                    // Each drag update reruns CheckActivation on every row. The call below does
                    // this once for the starting position.
                    tournamentItems.OnUpdatePosition = UpdateTournamentItemsPositions;
                    tournamentItems.gameObject.SetLocalPositionY(0f);
                    tournamentItems.InitPositionToMax();
                    // For example, six rows give a drag range of 250 × 4 = 1000.
                    tournamentItems.InitDrag(distanceHeigth * Mathf.Max(2, tournaments.Count - 2), 0f);
                    UpdateTournamentItemsPositions(0);
                }
            }
        }

        /// <summary>
        /// Asks every row, the template included, to run CheckActivation.
        /// </summary>
        private void UpdateTournamentItemsPositions(float pc) {
            foreach (TournamentItem tItem in tournamentAddedItems) {
                tItem.CheckActivation();
            }
        }
        #endregion

        #region Tournaments History Actions
        /// <summary>
        /// Adds to the win count and redraws it; passing 0 only redraws.
        /// </summary>
        public void RefreshWinNum(int add) {
            TournamentsHasWins += add;
            historyNumero.text = Utils.GetNumber(TournamentsHasWins);
        }

        private void ShowTournamentsHistory(List<UserTournamentInfo> tournaments) {
            // A failed answer shows the error text.
            if (tournaments == null) {
                infoText.text = CTranslation.Instance.GetText("Profile.Error");
            } else {
                if (tournaments.Count == 0) {
                    tournamentItem.gameObject.Deactivate();
                    infoText.text = CTranslation.Instance.GetText("Tournaments.NoTournamentsHistory");
                } else {
                    // History rows are spaced 50 apart from y 190. The template keeps its own x at
                    // 190, and the clones sit at x -30 and y 140, 90 and so on.
                    float initHeigth = 190f;
                    float distanceHeigth = 50f;

                    infoText.Deactivate();
                    // The win count is recounted from zero, adding one for each entry whose hasWin
                    // is set: three entries with two wins give 2.
                    TournamentsHasWins = 0;

                    int idx = 0;
                    tournamentHistoryItem.Set(idx, tournaments[0]);
                    tournamentHistoryItem.gameObject.SetLocalPositionY(initHeigth);
                    tournamentHistoryAddedItems.Add(tournamentHistoryItem);
                    if (tournaments[0].hasWin) {
                        TournamentsHasWins++;
                    }
                    idx++;

                    for (int i = 1; i < tournaments.Count; i++) {
                        TournamentHistoryItem item = Instantiate(tournamentHistoryItem) as TournamentHistoryItem;
                        item.Set(idx, tournaments[i]);
                        if (tournaments[i].hasWin) {
                            TournamentsHasWins++;
                        }
                        item.transform.parent = tournamentHistoryItem.transform.parent;
                        item.transform.localPosition = new Vector3(-30f, initHeigth - (idx * distanceHeigth), -0.2f);
                        tournamentHistoryAddedItems.Add(item);
                        idx++;
                    }

                    RefreshWinNum(0);

                    foreach (TournamentHistoryItem ti in tournamentHistoryAddedItems) {
                        ti.gameObject.Activate();
                    }

                    // Scrolling starts at nine entries. The drag range is fixed at 8 × 50 = 400,
                    // whatever the count.
                    bool scrollable = tournaments.Count > 8;
                    historySlide.SetActive(scrollable);
                    if (scrollable) {
                        tournamentHistoryItems.OnUpdatePosition = UpdateTournamentHistoryPositions;
                        tournamentHistoryItems.gameObject.SetLocalPositionY(0f);
                        tournamentHistoryItems.InitPositionToMax();
                        tournamentHistoryItems.InitDrag(distanceHeigth * 8, 0f);
                        UpdateTournamentHistoryPositions(0);
                    }
                }
            }
        }

        private void UpdateTournamentHistoryPositions(float pc) {
            foreach (TournamentHistoryItem tItem in tournamentHistoryAddedItems) {
                tItem.CheckActivation();
            }
        }
        #endregion

        /// <summary>
        /// Once rows exist, the template is index 0 of tournamentAddedItems. It is therefore set
        /// directly, and the loop starts at 1.
        /// </summary>
        public void EnableButtons(bool en) {
            tournamentItem.playButton.enabled = en;
            for (int i = 1; i < tournamentAddedItems.Count; i++) {
                tournamentAddedItems[i].playButton.enabled = en;
            }
        }

        /// <summary>
        /// Drops the scene references and empties both row lists on destroy.
        /// </summary>
        public override void OnDestroy() {
            base.OnDestroy();
            actualPage = null;
            tournametsTab = null;
            tournametsTabSprite = null;
            historyTab = null;
            historyTabSprite = null;
            tournamentItem = null;
            tournaments = null;
            tournamentItems = null;
            tournamentsSlide = null;
            tournamentHistoryItem = null;
            tournamentHistory = null;
            tournamentHistoryItems = null;
            historySlide = null;
            infoText = null;
            tournamentAddedItems.ClearItems();
            tournamentAddedItems = null;
            tournamentHistoryAddedItems.ClearItems();
            tournamentHistoryAddedItems = null;
        }
    }
}
