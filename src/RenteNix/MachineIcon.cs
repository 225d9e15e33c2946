/*
 * Drives one machine tile on the home screen. Init looks up the machine's info by number and may
 * clone a level progress bar from the world. RefreshInfo then works out the unlocked, coming-soon
 * and downloaded state, which decides which buttons and badges show and which material the icon
 * uses. A click goes through LoadMachine, which either opens the bundle download dialog or asks
 * the loading controller to tear down the home objects and load the game scene. The download
 * coroutine checks the response headers, writes the bundle to a local file and refreshes the tile,
 * while DownloadError restores the buttons and shows an error dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SolvoTix;
using Libs;


namespace RenteNix
{
	
	public class MachineIcon : MonoBehaviourGM
	{
		[Space(10)]
		public tk2dSprite iconSprite;
		[Space(10)]
		public tk2dUIItem playButton;

		public GameObject lockBG;
		public tk2dTextMesh unlockText;

		[Space(10)]
		public GameObject newIcon;
		public GameObject popular;

		[Space(10)]
		public tk2dUIItem infoButton;
		public tk2dSprite infoButtonNormal;
		public tk2dSprite infoButtonActive;

		[Space(10)]
		public GameObject levelProgressArrow;		
		
		[Space(10)]
		public tk2dUIItem downloadButton;
		public tk2dSprite downloadButtonNormal;
		public tk2dSprite downloadButtonActive;

		public ProgressBar downloadProgress;		

		/// <summary>
		/// Set by RefreshInfo. It is true once the player's level reaches the unlock level and the
		/// machine is not waiting to be animated, or whenever the debug config unlocks all
		/// machines.
		/// </summary>
		bool unlocked;


		tk2dUIItem uiItem;


		GameObject iconEffectPrefab;
		string iconEffectName;

		bool comingSoon;


		LoadingController loading;


		[Space(10)]
		public string spriteName;
		MachineInfo mi;

		[Space(10)]
		public Material normalMaterial;
		public Material grayMaterial;

		[Space(10)]
		public GameObject CFXM_starPrefab;

		public Highlight highlight;
		
		
		/// <summary>
		/// Guards DoLoadMachine so that each icon requests the scene load at most once.
		/// </summary>
		bool loadingMachine = false;
		
		
		/// <summary>
		/// Unlock level of the previous machine, passed in through Init. It is used as the start of
		/// the level progress bar.
		/// </summary>
		int prevUnlockLevel = -1;

		Windows windows;

		public LevelProgress levelProgress;

		/// <summary>
		/// Set when LoadMachine starts a download for the tournament machine, so that a successful
		/// download goes on to load that machine.
		/// </summary>
		bool loadAfterDownload;


		//----------------------------------
		// accessors
		//----------------------------------
		public MachineInfo machineInfo
		{
			get
			{
				return mi;
			}
		}

		/// <summary>
		/// Key for the game manager's machine lookups, for machineToLoad and for the per-machine
		/// storage key.
		/// </summary>
		int machineNumber;

		/// <summary>
		/// Compared with the tournament machine id, where machineNumber is used for all other
		/// lookups.
		/// </summary>
		int assetNumber;

		public int AssetNumber
		{
			get{ return assetNumber; }
		}

		
		/// <summary>
		/// Runs the inspector checks, takes the Highlight component from the same object, and hides
		/// the download bar until a download starts.
		/// </summary>
		void Start()
		{
			Assert.IsAssigned(iconSprite);
			Assert.IsAssigned(playButton);
			Assert.IsAssigned(lockBG);
			Assert.IsAssigned(infoButton);
			Assert.IsAssigned(unlockText);
			Assert.IsAssigned(popular);
			Assert.IsAssigned(infoButton);
			Assert.IsAssigned(infoButtonNormal);
			Assert.IsAssigned(infoButtonActive);
			Assert.IsAssigned(downloadButton);
			Assert.IsAssigned(downloadProgress);
			Assert.IsAssigned(downloadButtonNormal);
			Assert.IsAssigned(downloadButtonActive);
			Assert.IsAssigned(CFXM_starPrefab);

			highlight = gameObject.GetComponent<Highlight>();
			Assert.IsAssigned(highlight);

			downloadProgress.gameObject.SetActive(false);

		}
		

		/// <summary>
		/// Finds the scene's loading controller and windows objects. It also wires the tile's own
		/// tk2dUIItem click to PlayClick, so a click anywhere on the tile acts like the play
		/// button.
		/// </summary>
		void Awake()
		{
			GameObject loadingController = GameObject.Find("loadingController");
			Assert.IsAssigned(loadingController);
			loading = loadingController.GetComponent<LoadingController>();
			Assert.IsAssigned(loading);
			
			uiItem = gameObject.GetComponent<tk2dUIItem>();
			uiItem.OnClick += PlayClick;


			windows = Utils.GetComponentFromObject<Windows>("windows");
			Assert.IsAssigned(windows);

			Assert.IsAssigned(normalMaterial);
			Assert.IsAssigned(grayMaterial);
		}
		
		
		/// <summary>
		/// Listeners are attached on enable and removed on disable, so a disabled tile ignores
		/// clicks and repeated enables do not stack handlers.
		/// </summary>
		void OnEnable()
		{
			playButton.OnClick += PlayClick;
			infoButton.OnClick += ShowMachineInfo;

			downloadButton.OnClick += DownloadMachineBundle;
		}
		
		void OnDisable()
		{
			playButton.OnClick -= PlayClick;
			infoButton.OnClick -= ShowMachineInfo;

			downloadButton.OnClick -= DownloadMachineBundle;
		}
		
		

		/// <summary>
		/// Must run before RefreshInfo or any click handler, because those read mi and
		/// machineNumber. A progress bar is cloned only when the world has a progress prefab; it is
		/// parented at the tile's origin, and RefreshInfo moves it later.
		/// </summary>
		public void Init(int machNumber, int prevUnlockLvl, World world)
		{
			machineNumber = machNumber;
			mi = gm.GetMachineInfo(machineNumber);

			
			spriteName = mi.homeSpriteName;
			iconEffectName = mi.iconEffectName;


			assetNumber = mi.assetNum;

			prevUnlockLevel = prevUnlockLvl;


			if (world && world.levelProgress)			
			{
				levelProgress = Instantiate(world.levelProgress) as LevelProgress;
				levelProgress.SetParent(gameObject);
				levelProgress.transform.localPosition = Vector3.zero;
			}

			RefreshInfo();
		}

		/// <summary>
		/// Becomes true only after the bar is set up for a machine that is waiting to animate. From
		/// then on, the bar setup in RefreshInfo is skipped.
		/// </summary>
		bool inited = false;

		/// <summary>
		/// Rebuilds all visible state from the machine info and the current level. It is called
		/// from Init, after a successful download and from DownloadError, so every step must cope
		/// with repeated calls.
		/// </summary>
		public void RefreshInfo()
		{
			unlockText.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.Level") + " " + Utils.GetNumber(mi.unlockLevel);

			downloadProgress.gameObject.SetActive(false);

			// Example: at actual level 12, a machine with unlock level 10 is unlocked unless its
			// number is in machinesToAnimate. The debug flag overrides both checks.
			unlocked = (gm.ActualLevel >= mi.unlockLevel && !GameManagerStatics.machinesToAnimate.Contains(machineNumber)) || AutoSerializedAsset<ConfigDebug>.Asset.allAutomatUnlocked;
			int maxUnlockedMachine = gm.GetMachineByLevel((int)gm.ActualLevel);


			// Only the machine returned for the current level gets the tag on its info button.
			if (machineNumber == maxUnlockedMachine)
			{
				infoButton.tag = "home_machine_info";
			}

			comingSoon = mi.comingSoon;


			// Only machines 1 and 2 get play button tags here; the others keep whatever tag they
			// already have.
			switch(machineNumber)
			{
				case 1:
					playButton.tag = "home_play_machine_1";
					break;

				case 2:
					playButton.tag = "home_play_machine_2";
					break;
			}


			if (!uiItem)
			{
				uiItem = gameObject.GetComponent<tk2dUIItem>();
			}
			// The whole-tile click stays off for locked, animating and coming-soon machines, so
			// PlayClick fires from the tile only when the machine can be played.
			uiItem.enabled = unlocked;


			if (GameManagerStatics.machinesToAnimate.Contains(machineNumber))
			{
				uiItem.enabled = false;
			}

			if (comingSoon)
			{
				uiItem.enabled = false;
			}

			iconSprite.SetSprite(spriteName);
			// Locked machines get the gray material, but coming-soon machines keep the normal one
			// even while locked.
			iconSprite.GetComponent<Renderer>().material = (!unlocked && !comingSoon) ? grayMaterial : normalMaterial;


			// The effect is made once, when its prefab is first loaded; later refreshes keep it.
			if (iconEffectName != string.Empty && !iconEffectPrefab)
			{				
				iconEffectPrefab = Resources.Load(iconEffectName) as GameObject;
				
				GameObject effGo = GameObject.Instantiate(iconEffectPrefab) as GameObject;
				
				effGo.transform.parent = transform;
				effGo.transform.localPosition = iconEffectPrefab.transform.localPosition;
				effGo.transform.rotation = iconEffectPrefab.transform.rotation;
			}
			
			
			playButton.gameObject.SetActive (unlocked && !comingSoon);
			lockBG.gameObject.SetActive (!unlocked && !comingSoon);
			
			
			InitInfoButton(!comingSoon, unlocked);
			
			bool downloadProgressVisible = false;			
			
			// For bundled machines, the download button shows while the bundle is missing and the
			// machine is not coming soon. Its sprites follow the unlocked state.
			if (mi.bundle)
			{
				bool downloaded = gm.bundle.IsMachineDownloaded(mi);
				downloadProgressVisible = !downloaded && !comingSoon;
				
				InitDownloadButton(downloadProgressVisible, unlocked);

				if (downloadProgressVisible)
				{
					playButton.enabled = false;
				}
			}
			else
			{
				downloadButton.gameObject.SetActive(false);
			}

			// Hides the play button while a download is needed, and never re-shows a button that
			// was hidden above.
			playButton.gameObject.SetActive(!downloadProgressVisible && playButton.gameObject.activeSelf);


			// The popular badge is destroyed rather than hidden, so later refreshes cannot bring
			// it back.
			if (!mi.popular)
			{
				Destroy(popular);
			}

			// The first machine of its world gets no bar, so the clone is destroyed. For other
			// machines the bar runs from the previous unlock level to this machine's, and the last
			// Init argument is true for even machine numbers.
			if (levelProgress)
			{
				WorldInfo wi = gm.worlds[mi.world];

				if (machineNumber == wi.firstMachine)
				{
					Destroy(levelProgress.gameObject);
					levelProgress = null;
				}
				else if (!inited)
				{
					levelProgress.levelProgressArrow = this.levelProgressArrow;

					// Machines waiting for the unlock animation start with their progress points
					// reset.
					if (GameManagerStatics.machinesToAnimate.Contains(machineNumber))
					{
						levelProgress.Init(prevUnlockLevel, mi.unlockLevel, (machineNumber % 2 == 0));
						levelProgress.ResetPoints();
						inited = true;
					}
					else
					{
						levelProgress.Init(prevUnlockLevel, mi.unlockLevel, (machineNumber % 2 == 0));
					}


					levelProgress.gameObject.SetLocalPositionX(-180);
					levelProgress.gameObject.SetLocalPositionZ(0.2f);

					levelProgress.gameObject.Activate();
				}				
			}
			
			// Example: machine 3 reads key machine3_isNew, defaulting to 1, so it counts as new
			// until another value is stored. Machine 1 never shows the badge, and neither do
			// locked, coming-soon or not-yet-downloaded machines.
			if (newIcon)
			{
				string machine_isNew = string.Format ("machine{0}_isNew", machineNumber);
				int isNew = Storage.GetInt (machine_isNew, 1);
				
				newIcon.SetActive (isNew == 1 && unlocked && machineNumber != 1 && !comingSoon && !downloadProgressVisible);
				
				if (newIcon.activeSelf)
				{
					LeanTween.scale(newIcon, new Vector3(0.1f, 0.1f, 1), 1).setEase(LeanTweenType.punch).setRepeat(-1);
				}
			}
		}

		/// <summary>
		/// Moves the progress bar 360 units left. Every call moves it again.
		/// </summary>
		public void AdjustLevelProgressToBonus()
		{
			if (levelProgress)
			{
				levelProgress.transform.Translate(-360, 0, 0);
			}
		}
		
		void PlayClick()
		{
			LoadMachine();
		}
		
		/// <summary>
		/// The checks run in order. A visible, enabled download button diverts to the download
		/// dialog. An active download, a failed lock check (which callers can skip) or sliding
		/// machines each block loading. Choosing a machine other than the tournament machine clears
		/// the tournament before the loading screen is shown.
		/// </summary>
		public void LoadMachine(bool checkUnlocked = true)
		{
			if (downloadButton.gameObject.activeSelf && downloadButton.enabled)
			{				
				// Only the tournament machine remembers to load itself after its download; other
				// machines only download.
				if (gm.TournamentMode && assetNumber == GameManagerStatics.tournamentMachineId)
				{
					loadAfterDownload = true;
				}

				DownloadMachineBundle();
				return;
			}
			
			if (downloadProgress.gameObject.activeSelf)
			{
				return;
			}
			
			
			if (checkUnlocked && !unlocked)
			{
				return;
			}

			if (HomeController.slidingMachines)
			{
				return;
			}


			if (assetNumber != GameManagerStatics.tournamentMachineId)
			{
				gm.ClearTournament();
			}
			

			loading.Show(true, DoDestroyHome, DoLoadMachine);
		}


		/// <summary>
		/// Destroys the home scene's top-level objects by name, skipping any that are not found.
		/// </summary>
		void DoDestroyHome()
		{
			GameObject bg = GameObject.Find("bg");
			
			if (bg)
			{
				Destroy(bg);
				bg = null;
			}

			GameObject machines = GameObject.Find("machines");
			
			if (machines)
			{
				Destroy(machines);
				machines = null;
			}

			GameObject wins = GameObject.Find("windows");
			
			if (wins)
			{
				Destroy(wins);
				wins = null;
			}

			GameObject homeController = GameObject.Find("homeController");
			
			if (homeController)
			{
				Destroy(homeController);
				homeController = null;
			}
		}

		/// <summary>
		/// Stores the machine number in the static machineToLoad and then loads the loader scene.
		/// The flag turns any second call into a no-op.
		/// </summary>
		void DoLoadMachine()
		{			
			if (loadingMachine)
			{
				return;
			}
			loadingMachine = true;
			
			GameManagerStatics.machineToLoad = machineNumber;
			
			Application.LoadLevel("loadergame");
		}
		

		/// <summary>
		/// When goldSprite is true, as it is for unlocked machines, the second sprite name of each
		/// pair is used.
		/// </summary>
		void InitInfoButton(bool show, bool goldSprite)
		{
			infoButton.gameObject.SetActive(show);
			

			if (show)
			{
				infoButtonNormal.SetSprite(!goldSprite ? "infoBtn07" : "infoBtn03");
				infoButtonActive.SetSprite(!goldSprite ? "infoBtn08" : "infoBtn04");
			}
		}

		void InitDownloadButton(bool show, bool goldSprite)
		{
			downloadButton.gameObject.SetActive(show);
			
			
			if (show)
			{
				downloadButtonNormal.SetSprite(!goldSprite ? "DownloadBtnLock" : "DownloadBtn");
				downloadButtonActive.SetSprite(!goldSprite ? "DownloadBtnLock01" : "DownloadBtn01");
			}	
		}
		
		
		/// <summary>
		/// The info window reads machineToLoad when it opens, so the value must be set before
		/// ShowWindow is called.
		/// </summary>
		void ShowMachineInfo()
		{
			GameManagerStatics.machineToLoad = machineNumber;
			windows.ShowWindow(WindowType.machineInfo);
		}




		/// <summary>
		/// Disables the download button while the dialog and download are in progress.
		/// CancelDownload re-enables it and clears any tournament; a finished download either hides
		/// the button or, through DownloadError, re-enables it.
		/// </summary>
		void DownloadMachineBundle()
		{
			downloadButton.enabled = false;

			Window window = windows.GetWindowReferenceObject(WindowType.dialog);
			DialogVindow dialog = window.GetComponent<DialogVindow>();
			
			string text = mi.name + " " + MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.MachineWillBeDownloaded");
			
			dialog.InitDialog(MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.DownloadRequired"), text, DialogVindow.DialogVindowMode.okCancel, StartDownload, CancelDownload, true);
			
			windows.ShowWindow(WindowType.dialog);
			
			dialog = null;
			window = null;
		}
		
		void StartDownload()
		{
			StartCoroutine(DownloadBundle());
		}

		void CancelDownload()
		{			
			downloadButton.enabled = true;
			gm.ClearTournament();
		}
		

		/// <summary>
		/// Polls the request every fixed update to move the progress bar. The result is accepted
		/// only when the Content-Length header parses and equals the bytes received, and the
		/// Content-Type is application/octet-stream. Example: a length of 1048576 with 1048576
		/// bytes received and the right type passes; a missing length header or any mismatch fails.
		/// </summary>
		IEnumerator DownloadBundle()
		{
			string bundleUrl = gm.bundle.GetMachineUrlForDownload(mi);
			bool downloadOK = false;
			
			using (WWW www = new WWW(bundleUrl))
			{
				downloadProgress.gameObject.SetActive(true);
				
				while (!www.isDone)
				{
					yield return new WaitForFixedUpdate();
					downloadProgress.SetProgress(www.progress);
				}
				yield return www;
				
				yield return new WaitForEndOfFrame();


				bool statusOK = false;
				int checkBytes = -1;
				string statusString = string.Empty;
				
				// With no response headers, statusOK stays false and the download counts as
				// failed.
				if (www.responseHeaders.Count > 0)
				{
					
					if (www.responseHeaders.ContainsKey("CONTENT-LENGTH") && int.TryParse(www.responseHeaders["CONTENT-LENGTH"], out checkBytes))
					{
						statusOK = (checkBytes == www.bytesDownloaded);
					}

					if (statusOK)
					{						
						bool contentOK = false;
						
						if (www.responseHeaders.ContainsKey("CONTENT-TYPE"))
						{
							contentOK = (www.responseHeaders["CONTENT-TYPE"] == "application/octet-stream");
						}
						
						statusOK = statusOK && contentOK;						
					}
				}
				
				
				if (www.error == null && statusOK == true)
				{
					string fileName = gm.bundle.GetMachineLocalFileName(mi);
					try
					{
						// The bundle is marked as downloaded only after the file write succeeds. A
						// write exception leaves it undownloaded and goes to DownloadError.
						System.IO.File.WriteAllBytes(fileName, www.bytes);
						gm.bundle.SetMachineToDownloaded(mi);
						
						// RefreshInfo now sees the bundle as present. The following lines hide the
						// download UI and re-enable the play button that was disabled while a
						// download was needed.
						RefreshInfo();
						downloadButton.gameObject.SetActive(false);
						downloadProgress.gameObject.SetActive(false);
						playButton.enabled = true;

						downloadOK = true;
					}
					catch (Exception e)
					{
						DownloadError();
						Debug.LogError("## bundle error saving: " + e.Message);		
					}
				}
				else
				{
					DownloadError();
					Debug.LogError("## WWW ERROR bundle download: " + bundleUrl + "   -> status: " + statusString + "  " + www.error);
				}
				
				www.Dispose();
			}

			// Auto-loading happens only in tournament mode, after a successful download that
			// LoadMachine flagged. LoadMachine checks the lock again.
			if (gm.TournamentMode)
			{
				if (downloadOK && loadAfterDownload)
				{
					LoadMachine(true);
				}
			}

			gm.UnloadAssets();
		}


		
		/// <summary>
		/// Restores the tile after a failed download: it refreshes the state, drops the tournament
		/// if it was for this machine, re-enables the download button and shows a connection error
		/// dialog.
		/// </summary>
		void DownloadError()
		{
			RefreshInfo();

			if (gm.TournamentMode && GameManagerStatics.tournamentMachineId == assetNumber)
			{
				gm.ClearTournament();
			}
			
			downloadButton.gameObject.SetActive(true);
			downloadButton.enabled = true;
			downloadProgress.gameObject.SetActive(false);
			
			Window window = windows.GetWindowReferenceObject(WindowType.dialog);
			DialogVindow dialog = window.GetComponent<DialogVindow>();
			
			string text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.UnableToDownload", mi.name);
			
			dialog.InitDialog(MonoSingletonPersistent<CTranslation>.Instance.GetText("Base.ConnectionError"), text, DialogVindow.DialogVindowMode.ok, null, null, true);
			
			windows.ShowWindow(WindowType.dialog);
			
			dialog = null;
			window = null;
		}


		/// <summary>
		/// Drops references to scene objects and machine data after the base cleanup.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();

			loading = null;
			uiItem = null;
			mi = null;
			windows = null;
			levelProgressArrow = null;

			iconSprite = null;
			playButton = null;
			lockBG = null;
			infoButton = null;
			unlockText = null;
			popular = null;
			infoButton = null;
			infoButtonNormal = null;
			infoButtonActive = null;
			iconSprite = null;

			levelProgress = null;
			newIcon = null;
			levelProgressArrow = null;
			normalMaterial = null;
			grayMaterial = null;
		}
	}
}
