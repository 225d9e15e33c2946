/*
 * Builds and runs one row of the tournament list. Set fills the row from a TournamentInfo and
 * computes canPlay from the player's level, the credit balance and, for paid entries, the time
 * left. While the row is enabled, a coroutine counts down to the finish once a second and closes
 * paid entries in their last minute. A click either starts a bundle download, reported through the
 * OnDownload callbacks, or passes PlayWithMachine to the window. PlayWithMachine copies the
 * tournament settings into GameManagerStatics and loads the machine. Set should run before the row
 * is enabled: with endTime still at its default, the first tick finds no time left and the
 * countdown ends.
 */
using UnityEngine;
using LunaInjections;
using System;
using System.Collections;
using SolvoTix;
using CodeStage.AntiCheat.ObscuredTypes;

namespace RenteNix
{
    public class TournamentItem : MonoBehaviourGM
    {
        [Space(10.0f)]
        public TournamentsMenuWindow window;
        [Space(10.0f)]
        public Transform itemsObject;
        [Space(10.0f)]
        public ProgressBar progressBar;
        public tk2dTextMesh bundleInfoText;
        public tk2dSprite machineIcon;
        public GameObject lockObject;
        public tk2dTextMesh unlockLevelText;
        public tk2dTextMesh descText;
        public GameObject forBeginners;
        [Space(10.0f)]
        public tk2dTextMesh playersText;
        public GameObject buyInGroup;
        public tk2dSprite buyInIcon;
        public tk2dTextMesh buyInText;
        [Space(10.0f)]
        public tk2dTextMesh maxBetText;
        [Space(10.0f)]
        public tk2dTextMesh prizeText;
        public tk2dTextMesh timeText;
        [Space(10.0f)]
        public tk2dUIItem playButton;
        public tk2dTextMesh playButtonText;
        public tk2dTextMesh infoText;
        [Space(10.0f)]
        public Material normalMaterial;
        public Material grayMaterial;
        /// <summary>
        /// Kept from Set for PlayWithMachine, which publishes it to GameManagerStatics.
        /// </summary>
        private ObscuredString tournamedId;
        private int assetNum;
        /// <summary>
        /// Starts true so that the first CheckActivation calls SetActive only when the row lies
        /// outside the visible band.
        /// </summary>
        private bool lastActivated = true;
        /// <summary>
        /// Entry price, zeroed by Set once the player already holds a position; buyInOriginal keeps
        /// the price from the TournamentInfo either way.
        /// </summary>
        private ObscuredInt buyIn = 0;
        private ObscuredInt buyInOriginal = 0;
        /// <summary>
        /// Half-height of the visible band, measured on the local y axis of itemsObject.
        /// </summary>
        protected float visibleBorder = 400.0f;
        private ObscuredInt maxBet = 0;
        private ObscuredInt credits = 0;
        /// <summary>
        /// Written by Set and lowered by RefreshTime; RefreshMaterial reads it to pick the icon
        /// material.
        /// </summary>
        public bool canPlay;
        private ObscuredBool alreadyPlayed = false;
        private DateTime endTime;

        private MachineInfo machineInfo;
        private BundleDownloader bundleDownloader;
        /// <summary>
        /// Paid entries close this many seconds before the finish, both in Set and in the
        /// countdown.
        /// </summary>
        private float minimalSecondsToPlay = 60.0f;

        private void Awake()
        {
            Libs.Assert.IsAssigned(window);
            Libs.Assert.IsAssigned(itemsObject);
            Libs.Assert.IsAssigned(progressBar);
            progressBar.Deactivate();
            Libs.Assert.IsAssigned(bundleInfoText);
            Libs.Assert.IsAssigned(machineIcon);
            Libs.Assert.IsAssigned(lockObject);
            Libs.Assert.IsAssigned(unlockLevelText);
            Libs.Assert.IsAssigned(descText);
            Libs.Assert.IsAssigned(forBeginners);
            Libs.Assert.IsAssigned(playersText);
            Libs.Assert.IsAssigned(buyInGroup);
            Libs.Assert.IsAssigned(buyInIcon);
            Libs.Assert.IsAssigned(buyInText);
            Libs.Assert.IsAssigned(maxBetText);
            Libs.Assert.IsAssigned(prizeText);
            Libs.Assert.IsAssigned(timeText);
            Libs.Assert.IsAssigned(playButton);
            Libs.Assert.IsAssigned(playButtonText);
            Libs.Assert.IsAssigned(infoText);
            Libs.Assert.IsAssigned(normalMaterial);
            Libs.Assert.IsAssigned(grayMaterial);
            // The downloader must sit on the same GameObject; StartDownload relies on it.
            bundleDownloader = GetComponent<BundleDownloader>();
            Libs.Assert.IsAssigned(bundleDownloader);
        }

        private void OnEnable()
        {
            // OnDisable removes the handler and stops the countdown, so each enable subscribes
            // once and runs one coroutine.
            playButton.OnClick += WannaPlay;
            StartCoroutine(RefreshTime());
        }

        private void OnDisable()
        {
            playButton.OnClick -= WannaPlay;
            StopAllCoroutines();
        }

        /// <summary>
        /// Can be called again on the same row, so every indicator it touches is set explicitly,
        /// including the buy-in colour reset below.
        /// </summary>
        public void Set(TournamentInfo ti)
        {
            tournamedId = ti.tournamentId;
            buyIn = ti.buyIn;
            buyInOriginal = ti.buyIn;
            maxBet = ti.maxBet;
            credits = ti.points;
            assetNum = (int)ti.automatId;
            endTime = Utils.TimeStampToDateTime(ti.finish);
            // The machine looked up here is also used later by WannaPlay and OnDownloadEnd to
            // check and mark the bundle.
            machineInfo = gm.GetMachineInfoByAssetNum((int)ti.automatId);
            machineIcon.SetSprite(machineInfo.homeSpriteName);
            descText.text = machineInfo.name;
            int al = (int)gm.ActualLevel;
            int ul = machineInfo.unlockLevel;
            buyInText.SetColor(255, 227, 140, 1.0f);
            // A position above zero means the player already entered; re-entering then costs
            // nothing.
            alreadyPlayed = ti.position > 0;
            if (alreadyPlayed)
                buyIn = 0;
            // Example: at level 10 with unlock level 12, play is blocked; at level 12 with a 500
            // buy-in and 400 credits, the credit check below blocks it; with enough credits but 45
            // s left, the time check blocks it.
            canPlay = al >= ul;
            if (buyIn > 0)
            {
                canPlay = canPlay && (endTime.AddSeconds(-minimalSecondsToPlay) >= DateTime.Now);
            }
            if (!alreadyPlayed)
            {
                // The credit check uses the price from the TournamentInfo and applies only to
                // entries the player has not yet played.
                canPlay = canPlay && !(gm.ActualCredits < ti.buyIn);
                if (ti.buyIn > gm.ActualCredits)
                    buyInText.SetColor(Color.red);
            }
            if (ti.forBeginner)
                forBeginners.Activate();
            infoText.Deactivate();
            lockObject.Deactivate();
            if (!canPlay)
            {
                // The lock and its unlock level appear only when the level blocks play; other
                // blocks just hide the play button.
                if (al < ul)
                {
                    unlockLevelText.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.Level") + " " + Utils.GetNumber(ul);
                    lockObject.Activate();
                }
            }
            playButton.gameObject.SetActive(canPlay);
            playersText.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Tournaments.Players") + " " + Utils.GetNumber(ti.userCount);
            prizeText.text = Utils.GetNumber(ti.win);
            playButtonText.text = (!alreadyPlayed ? MonoSingletonPersistent<CTranslation>.Instance.GetText("Tournaments.BuyPlay") : MonoSingletonPersistent<CTranslation>.Instance.GetText("Tournaments.GetBack"));
            // A played entry shows the player's points with a double-size score icon; an unplayed
            // one shows the coin icon and the buy-in.
            if (alreadyPlayed)
            {
                buyInIcon.SetSprite("ScoreIcon");
                buyInIcon.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
                buyInText.text = Utils.GetNumber(ti.points);
            }
            else
            {
                buyInIcon.SetSprite("smallCoin");
                buyInIcon.transform.localScale = Vector3.one;
                buyInText.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Tournaments.BuyIn") + " " + Utils.GetNumber(ti.buyIn);
            }
            maxBetText.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Tournaments.MaxBet") + " " + Utils.GetNumber(ti.maxBet);
            // PlayWithMachine reads this object's active state as the beginner flag, so it must
            // match ti.forBeginner.
            forBeginners.SetActive(ti.forBeginner);
            // The download notice appears only for a playable machine that comes from a bundle not
            // yet on the device.
            if (canPlay)
            {
                if (machineInfo.bundle)
                {
                    if (!gm.bundle.IsMachineDownloaded(machineInfo))
                    {
                        bundleInfoText.color = Color.blue;
                        bundleInfoText.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Tournaments.MachineWillBeDownloaded");
                        bundleInfoText.Activate();
                    }
                    else
                        bundleInfoText.Deactivate();
                }
                else
                    bundleInfoText.Deactivate();
            }
            else
                bundleInfoText.Deactivate();
        }

        /// <summary>
        /// Set does not call this; the countdown calls it when it closes an entry.
        /// </summary>
        public void RefreshMaterial()
        {
            if (canPlay)
                machineIcon.GetComponent<Renderer>().material = normalMaterial;
            else
                machineIcon.GetComponent<Renderer>().material = grayMaterial;
        }

        /// <summary>
        /// Runs from OnEnable until the finish passes, updating the clock once a second.
        /// </summary>
        private IEnumerator RefreshTime()
        {
            while (true)
            {
                TimeSpan ts = endTime.Subtract(DateTime.Now);
                if (ts.TotalSeconds >= 0)
                {
                    // Under an hour only minutes and seconds are shown, as in "05:30"; from an hour
                    // on the hours lead, so 1 h 05 min 30 s left reads "01:05:30".
                    timeText.text = ts.TotalHours >= 1
                        ? String.Format("{0,2:00}:{1,2:00}:{2,2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds)
                        : String.Format("{0,2:00}:{1,2:00}", ts.Minutes, ts.Seconds);
                    timeText.Activate();
                    // Only paid entries close early; a played entry has buyIn 0 from Set and stays
                    // open to the end. Example: with 90 s left the clock reads 01:30, and at 60 s
                    // the icon turns grey and the button hides.
                    if ((buyIn > 0) && (ts.TotalSeconds <= minimalSecondsToPlay))
                    {
                        canPlay = false;
                        RefreshMaterial();
                        playButton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Once the finish has passed, the button hides and the coroutine ends; a later
                    // enable starts it again.
                    playButton.gameObject.SetActive(false);
                    timeText.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.Complete");
                    yield break;
                }
                yield return new WaitForSeconds(1.0f);
            }
        }

        /// <summary>
        /// Converts the row position into itemsObject space and treats it as visible while the
        /// local y is within plus or minus visibleBorder. Deactivating the row runs OnDisable,
        /// which stops the countdown; reactivating it restarts the countdown. Returns the
        /// visibility either way.
        /// </summary>
        public bool CheckActivation()
        {
            var lp = itemsObject.InverseTransformPoint(transform.position);
            var p = lp.y;
            var al = p >= -visibleBorder && p <= visibleBorder;
            if (al != lastActivated)
            {
                gameObject.SetActive(al);
                lastActivated = al;
            }
            return al;
        }

        private void WannaPlay()
        {
            // A machine that is not delivered as a bundle counts as present.
            bool inBundle = true;
            if (machineInfo.bundle)
                inBundle = gm.bundle.IsMachineDownloaded(machineInfo);
            if (inBundle)
                window.ShowWindow(false, PlayWithMachine);
            else
                StartDownload();
        }

        private void PlayWithMachine()
        {
            GameManagerStatics.tournamentId = tournamedId;
            // An unplayed entry starts with its buy-in as credits; a played one resumes with the
            // stored points. Example: a buy-in of 500 gives 500; a played entry with 1200 points
            // gives 1200, with buyIn 0.
            GameManagerStatics.tournamentCredits = (!alreadyPlayed ? buyIn : credits);
            GameManagerStatics.tournamentBuyIn = buyIn;
            GameManagerStatics.tournamentBuyInOriginal = buyInOriginal;
            GameManagerStatics.tournamentMachineId = assetNum;
            GameManagerStatics.tournamentMaxBet = maxBet;
            GameManagerStatics.tournamentForBeginner = forBeginners.activeSelf;
            // The HomeController is found by the object name homeController; without it the
            // settings are stored but no machine loads.
            HomeController hc = Utils.GetComponentFromObject<HomeController>("homeController");
            if (hc)
            {
                hc.LoadMachineByAssetNumber(assetNum, true);
                hc = null;
            }
        }

        /// <summary>
        /// Window buttons stay disabled until OnDownloadEnd; a failure re-enables them, while a
        /// success goes straight to PlayWithMachine.
        /// </summary>
        private void StartDownload()
        {
            window.EnableButtons(false);
            bundleInfoText.Deactivate();
            MachineInfo mi = gm.GetMachineInfoByAssetNum(assetNum);
            string mUrl = gm.bundle.GetMachineUrlForDownload(mi);
            string mFile = gm.bundle.GetMachineLocalFileName(mi);
            bundleDownloader.DownloadBundle(mUrl, mFile, OnDownloadStart, OnDownloadProgress, OnDownloadEnd);
        }

        private void CancelDownload()
        {
        }

        public void OnDownloadStart()
        {
            progressBar.SetProgress(0.0f);
            progressBar.Activate();
        }

        public void OnDownloadProgress(float pr)
        {
            progressBar.SetProgress(pr);
        }

        public void OnDownloadEnd(bool succ)
        {
            progressBar.Deactivate();
            if (succ)
            {
                // Recording the download lets the next WannaPlay skip straight to play.
                gm.bundle.SetMachineToDownloaded(machineInfo);
                window.ShowWindow(false, PlayWithMachine);
            }
            else
            {
                window.EnableButtons(true);
                bundleInfoText.color = Color.red;
                // This text is fixed in English, unlike the other labels, which come from
                // CTranslation.
                bundleInfoText.text = "Unable to download machine,\nplease try again later.";
                bundleInfoText.Activate();
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            window = null;
            itemsObject = null;
            machineIcon = null;
            descText = null;
            lockObject = null;
            unlockLevelText = null;
            playersText = null;
            prizeText = null;
            timeText = null;
            playButton = null;
            normalMaterial = null;
            grayMaterial = null;
            buyInGroup = null;
            buyInIcon = null;
            buyInText = null;
            playButtonText = null;
            infoText = null;
            bundleDownloader = null;
        }
    }
}
