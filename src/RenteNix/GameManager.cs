using System;
using System.Collections.Generic;
using System.Xml.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	// The game's configs and the player's state, one per scene: OnLoaded reads the configs and the
	// state from Storage, SaveStats writes the state back (also when the scene ends).
	public class GameManager : MonoSingleton<GameManager>
	{
		private class LevelInfo
		{
			public long experience;
			public int maxBet;
			public int oldMaxBet;
			public long timeBonus;
		}

		public Urls urls;
		public BundleManager bundle;
		public GlobalStats globalStats;
		public OnlineInfo onlineInfo;
		public League league;
		public Quests quests;
		public FreeCoins freeCoins;
		public Store store;
		public TutorialManager tutorial;
		public Probabilities probabilities;
		public GameLogicManager gameLogic;
		public RenteNix_Deprecated.GameLogic logic;
		// Keyed by machine number, in ascending order (HomeController relies on it).
		public Dictionary<int, MachineInfo> machinesInfo = new Dictionary<int, MachineInfo>();
		public List<WorldInfo> worlds = new List<WorldInfo>();

		// The machine of the last LoadMachineConfig.
		public MachineInfo machineInfo;
		public MachineConfig machine;
		public PayLines payLines;

		// Set by the machine scene while it plays.
		public bool isSpinning;
		public bool specialGameMode;
		public SpecialGameType specialGameTypeInMachine;
		public ObscuredInt specialGameValue;
		public ObscuredInt lastSpinWin;
		public ObscuredInt lastBigWin;
		public ObscuredInt lastSpecialGameWin;

		// The client version the server asks for (set by ServerTimeInfo).
		public string wantedVersion;

		private List<LevelInfo> levels = new List<LevelInfo>();
		private XElement probabilitiesConfig;
		private long startCredits;
		private ObscuredLong realCredits;
		private ObscuredInt actualBet;
		private bool loaded;
		// Decided once per run, at the first load, from the time of the previous session.
		private static bool? wannaReturnBonus;

		#region Loading and saving

		public override void OnLoaded()
		{
			base.OnLoaded();
			if (CTranslation.Instance.CurrentLanguage == null)
			{
				CTranslation.Instance.SetLanguage(Storage.GetString("Language"));
			}
			urls = new Urls(Config("urls"));
			bundle = new BundleManager(urls);
			globalStats = new GlobalStats();
			LoadLevels(Config("levels"));
			foreach (var xel in Config("machines").Elements("machine"))
			{
				var mi = new MachineInfo(xel);
				machinesInfo[mi.machineNumber] = mi;
			}
			foreach (var xel in Config("worlds").Elements("world"))
			{
				worlds.Add(new WorldInfo(xel));
			}
			probabilitiesConfig = Config("probabilities");
			gameLogic = new GameLogicManager((GameLogicManager.LogicType)Enum.Parse(typeof(GameLogicManager.LogicType), probabilitiesConfig.StringAttribute("logic") ?? "standard"));
			logic = new RenteNix_Deprecated.GameLogic(this);
			LoadProbabilities(null);
			onlineInfo = new OnlineInfo();
			league = new League(Config("leagues"), onlineInfo);
			freeCoins = new FreeCoins(Config("freeCoins"));
			store = new Store(Config("store"));
			tutorial = new TutorialManager(Config("tutorial"), this);
			LoadStats();
			// Quests read gm.probabilities while they load.
			quests = new Quests();
			quests.Load();
			if (Application.loadedLevelName == "loadergame")
			{
				GameManagerStatics.sceneMode = SceneMode.game;
				LoadMachineConfig(GameManagerStatics.machineToLoad);
			}
			else if (Application.loadedLevelName == "home")
			{
				GameManagerStatics.sceneMode = SceneMode.home;
			}
			loaded = true;
		}

		private static XElement Config(string name)
		{
			return Utils.LoadConfigXML(name).Root;
		}

		private void LoadLevels(XElement root)
		{
			startCredits = root.IntAttribute("startCredits");
			QuestUnlockLevel = root.IntAttribute("questUnlockLevel");
			TournametsUnlockLevel = root.IntAttribute("tournamentsUnlockLevel");
			GoToUnclockLevel = root.IntAttribute("goToUnlockLevel");
			LevelSelectBonusTime = root.IntAttribute("levelSelectBonusMinutes");
			foreach (var xel in root.Elements("level"))
			{
				levels.Add(new LevelInfo
				{
					experience = xel.IntAttribute("exp"),
					maxBet = xel.IntAttribute("maxBet"),
					oldMaxBet = xel.IntAttribute("oldMaxBet"),
					timeBonus = xel.IntAttribute("timeBonus"),
				});
			}
		}

		// The game's probabilities, then those of the machine config when one is given.
		private void LoadProbabilities(XElement machineConfig)
		{
			probabilities = new Probabilities();
			probabilities.Load(probabilitiesConfig);
			probabilities.Load(machineConfig);
			logic.LoadGame(probabilitiesConfig);
			logic.LoadMachine(machineConfig);
		}

		private void LoadStats()
		{
			if (!Storage.HasKey("playerName"))
			{
				// First start: a guest with a generated name.
				PlayerName = "Guest" + UnityEngine.Random.Range(10000, 100000);
				PlayerIsGuest = true;
				Storage.SetBool("newInstallation", true);
			}
			realCredits = Storage.GetLong("credits", startCredits);
			ActualLevel = Storage.GetInt("level", 1);
			ActualExperience = Storage.GetLong("experience");
			CoinsPurchased = Storage.GetInt("coinsPurchased");
			ForcedLose = Storage.GetInt("forcedLose");
			actualBet = Storage.GetInt("bet");
			MegaWinProbMultiplier = 1f;
			WinMultiplier = 1;
			if (wannaReturnBonus == null)
			{
				DateTime last = Utils.GetDateTimePref("lastPlayTime");
				wannaReturnBonus = last != DateTime.MinValue && (DateTime.Now - last).TotalDays >= 3;
			}
		}

		public void SaveStats()
		{
			if (!loaded)
			{
				return;
			}
			Storage.SetLong("credits", realCredits);
			Storage.SetInt("level", ActualLevel);
			Storage.SetLong("experience", ActualExperience);
			Storage.SetInt("coinsPurchased", CoinsPurchased);
			Storage.SetInt("forcedLose", ForcedLose);
			Storage.SetInt("bet", actualBet);
			Utils.SetDateTimePref("lastPlayTime", DateTime.Now);
			// Saves the spin totals and then Storage.
			logic.Save();
		}

		private void Start()
		{
			if (Application.loadedLevelName == "loaderhome")
			{
				Application.LoadLevel("home");
			}
		}

		private void OnApplicationPause(bool pause)
		{
			if (pause)
			{
				SaveStats();
			}
		}

		private void OnApplicationQuit()
		{
			SaveStats();
		}

		protected override void OnDestroy()
		{
			SaveStats();
			base.OnDestroy();
		}

		public void UnloadAssets()
		{
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}

		#endregion

		#region Credits, level and experience

		// Tournament points while a tournament runs, the player's coins otherwise.
		public ObscuredLong ActualCredits
		{
			get { return TournamentMode ? (long)(int)GameManagerStatics.tournamentCredits : (long)realCredits; }
			set
			{
				if (TournamentMode)
				{
					GameManagerStatics.tournamentCredits = (int)(long)value;
				}
				else
				{
					realCredits = value;
				}
			}
		}

		public void IncActualCredits(int amount)
		{
			if (TournamentMode)
			{
				ActualCredits = (long)ActualCredits + amount;
			}
			else
			{
				IncRealCredits(amount, false);
			}
		}

		// The player's coins, also during a tournament (a prize).
		public void IncRealCredits(int amount, bool save)
		{
			realCredits = (long)realCredits + amount;
			if (amount > 0)
			{
				globalStats.IncStat(GlobalStatsLongReloadConstants.CREDITS_ALL_TIME, amount);
			}
			if (save)
			{
				SaveStats();
			}
		}

		public ObscuredInt CoinsPurchased { get; set; }
		public ObscuredInt ActualLevel { get; set; }
		public long ActualExperience { get; set; }

		public int QuestUnlockLevel { get; private set; }
		public int TournametsUnlockLevel { get; private set; }
		public int GoToUnclockLevel { get; private set; }

		private LevelInfo Level(int level)
		{
			return levels[Mathf.Clamp(level, 1, levels.Count) - 1];
		}

		public long GetLevelExperienceSize(int level)
		{
			return Level(level).experience;
		}

		public long ActualLevelExperienceSize { get { return GetLevelExperienceSize(ActualLevel); } }

		public bool IsLastLevel()
		{
			return ActualLevel >= levels.Count;
		}

		// Adds without levelling up; CheckActualLevel does that.
		public void AddExperience(int exp)
		{
			ActualExperience += exp;
			if (exp > 0)
			{
				globalStats.IncStat(GlobalStatsLongReloadConstants.EXPERIENCE_ALL_TIME, exp);
			}
		}

		// Levels up while the experience fills the level, and queues the machines each new level
		// unlocks for the home screen's unlock animation. Returns whether the level changed.
		public bool CheckActualLevel()
		{
			bool levelUp = false;
			while (!IsLastLevel() && ActualExperience >= ActualLevelExperienceSize)
			{
				ActualExperience -= ActualLevelExperienceSize;
				ActualLevel = (int)ActualLevel + 1;
				levelUp = true;
				foreach (var mi in machinesInfo.Values)
				{
					if (mi.unlockLevel == (int)ActualLevel && !mi.comingSoon && !GameManagerStatics.machinesToAnimate.Contains(mi.machineNumber))
					{
						// The first machine of a later world opens it: the link to it animates first (-1).
						if (mi.world > 0 && mi.machineNumber == worlds[mi.world].firstMachine)
							GameManagerStatics.machinesToAnimate.Add(-1);
						GameManagerStatics.machinesToAnimate.Add(mi.machineNumber);
						// A machine of another world is announced by the go-to-world window.
						GameManagerStatics.showAnimWindowInMenu |= mi.world != WorldIndex;
					}
				}
			}
			if (levelUp)
			{
				SaveStats();
			}
			return levelUp;
		}

		public ObscuredInt ActualMaxBet
		{
			get { return TournamentMode && GameManagerStatics.tournamentMaxBet > 0 ? (int)GameManagerStatics.tournamentMaxBet : Level(ActualLevel).maxBet; }
		}

		// The machine's bet, kept within 1..ActualMaxBet; a tenth of the max bet until one is set.
		public ObscuredInt ActualBet
		{
			get
			{
				int max = ActualMaxBet;
				return Mathf.Clamp(actualBet > 0 ? (int)actualBet : max / 10, 1, max);
			}
			set { actualBet = value; }
		}

		public float GetOldMaxBetForLevel(int? level = null)
		{
			return Level(level ?? (int)ActualLevel).oldMaxBet;
		}

		// The coins of the timed home bonus.
		public long GetTimeBonus(int level)
		{
			return Level(level).timeBonus;
		}

		// Minutes between two timed home bonuses.
		public int LevelSelectBonusTime { get; private set; }

		public DateTime LastLevelSelectBonusTime { get { return Utils.GetDateTimePref("lastLevelSelectBonusTime"); } set { Utils.SetDateTimePref("lastLevelSelectBonusTime", value); } }
		public DateTime NewDailyBonusDate { get { return Utils.GetDateTimePref("newDailyBonusDate"); } set { Utils.SetDateTimePref("newDailyBonusDate", value); } }

		#endregion

		#region Player

		public string PlayerName { get { return Storage.GetString("playerName"); } set { Storage.SetString("playerName", value); } }
		public bool HasPlayerName { get { return !string.IsNullOrEmpty(PlayerName); } }
		public string DisplayPlayerName { get { return HasPlayerName ? PlayerName : "Guest"; } }
		public bool PlayerIsGuest { get { return Storage.GetBool("playerIsGuest", true); } set { Storage.SetBool("playerIsGuest", value); } }
		public string FcbId { get { return Storage.GetString("fcbId"); } set { Storage.SetString("fcbId", value); } }
		public string AvatarURL { get { return Storage.GetString("avatarUrl"); } set { Storage.SetString("avatarUrl", value); } }
		public bool LoginOfferShown { get { return Storage.GetBool("loginOfferShown", false); } set { Storage.SetBool("loginOfferShown", value); } }
		public bool QuestsShown { get { return Storage.GetBool("questsShown", false); } set { Storage.SetBool("questsShown", value); } }
		public bool FirstWorldAnimationShown { get { return Storage.GetBool("firstWorldAnimationShown", false); } set { Storage.SetBool("firstWorldAnimationShown", value); } }

		// This installation started with the first-pass analytics events.
		public bool NewInstallationForFirstPassEvents { get { return Storage.GetBool("newInstallation", false); } }

		public bool GameRated { get { return Storage.GetBool("gameRated", false); } set { Storage.SetBool("gameRated", value); } }
		public DateTime LastRateHavingFunTime { get { return Utils.GetDateTimePref("lastRateHavingFunTime"); } set { Utils.SetDateTimePref("lastRateHavingFunTime", value); } }

		// Opens the store page to rate the game.
		public void OpenRateUs()
		{
			urls.OpenUrl(Application.platform == RuntimePlatform.IPhonePlayer ? "itunes" : "google_play");
			GameRated = true;
		}

		// A Facebook player may share once a day.
		public bool CanShowFCBShare()
		{
			return !string.IsNullOrEmpty(FcbId) && !FcbId.StartsWith("g_") && (DateTime.Now - Utils.GetDateTimePref("lastFcbShare")).TotalHours >= 24;
		}

		// Every fifth home visit from level 5 on, outside tournaments, offers the rewarded video
		// through the free coins window.
		public void CheckShowAd()
		{
			int visits = Storage.GetInt("adVisits") + 1;
			Storage.SetInt("adVisits", visits);
			if (TournamentMode || ActualLevel < 5 || visits % 5 != 0 || !AdManager.Instance.IsRewardedVideoAvailable())
			{
				return;
			}
			var windows = Utils.FindComponentByObjectTag<Windows>("windows");
			if (windows && windows.WindowAvailable(WindowType.freeCoins) && !windows.WindowOpened())
			{
				windows.ShowWindow(WindowType.freeCoins);
			}
		}

		public bool TutorialWanted()
		{
			return !TournamentMode && ActualLevel < tutorial.maxLevel;
		}

		#endregion

		#region Machines and worlds

		public MachineInfo GetMachineInfo(int machineNumber)
		{
			MachineInfo mi;
			return machinesInfo.TryGetValue(machineNumber, out mi) ? mi : null;
		}

		public MachineInfo GetMachineInfoByAssetNum(int assetNum)
		{
			foreach (var mi in machinesInfo.Values)
			{
				if (mi.assetNum == assetNum)
				{
					return mi;
				}
			}
			return null;
		}

		// The last machine that the level unlocks.
		public int GetMachineByLevel(int level)
		{
			int result = 1;
			foreach (var mi in machinesInfo.Values)
			{
				if (mi.unlockLevel <= level && !mi.comingSoon && mi.machineNumber > result)
				{
					result = mi.machineNumber;
				}
			}
			return result;
		}

		// The machine with the most spins (stat "SPINS_<asset>"), null before any spin.
		public MachineInfo GetFavoriteMachine()
		{
			MachineInfo favorite = null;
			long mostSpins = 0;
			foreach (var mi in machinesInfo.Values)
			{
				long spins = globalStats.GetStat("SPINS_" + mi.assetNum);
				if (spins > mostSpins)
				{
					favorite = mi;
					mostSpins = spins;
				}
			}
			return favorite;
		}

		// The shown world; until one is chosen, the world of the last unlocked machine.
		public int WorldIndex
		{
			get
			{
				int index = Storage.GetInt("worldIndex", -1);
				return index >= 0 && index < worlds.Count ? index : machinesInfo[GetMachineByLevel(ActualLevel)].world;
			}
			set { Storage.SetInt("worldIndex", value); }
		}

		// A world whose bundle is not downloaded cannot be shown: back to the first world.
		public void CheckWorldIndex()
		{
			int index = WorldIndex;
			if (worlds[index].bundle && !bundle.IsWorldDownloaded(worlds[index]))
			{
				index = 0;
			}
			WorldIndex = index;
		}

		// Reads the machine's config (machine<asset>) into machine, payLines and probabilities.
		public void LoadMachineConfig(int machineNumber)
		{
			machineInfo = GetMachineInfo(machineNumber);
			var root = Config("machine" + machineInfo.assetNum);
			machine = new MachineConfig(root);
			payLines = new PayLines(root);
			LoadProbabilities(root);
			specialGameMode = machineInfo.specialGame;
			specialGameTypeInMachine = machineInfo.specialGameType;
			RefreshWeakSymbolsProbabilities();
		}

		// Applies the logic's weak-symbol settings to the loaded machine's symbol chances.
		public void RefreshWeakSymbolsProbabilities()
		{
			if (machine != null)
			{
				machine.RefreshSymbolProbabilities(logic.weakCoefficient, logic.weakSymbolsNumber);
			}
		}

		#endregion

		#region Win logic inputs

		public ObscuredInt ForcedLose { get; set; }

		// Kept at once: GameLogic saves Storage right after counting a forced win.
		public int ForcedWins { get { return Storage.GetInt("forcedWins"); } set { Storage.SetInt("forcedWins", value); } }

		public ObscuredFloat MegaWinProbMultiplier { get; set; }
		public ObscuredInt WinMultiplier { get; set; }

		public bool HadMegaWin { get { return globalStats.GetStat(GlobalStatsConstants.SPECIAL_GAME_MEGAWIN) > 0; } }
		public bool HadMegaWinProgress { get { return Storage.GetBool("hadMegaWinProgress", false); } set { Storage.SetBool("hadMegaWinProgress", value); } }

		// The player comes back after three days or more away.
		public bool WannaReturnBonus { get { return wannaReturnBonus == true; } }

		#endregion

		#region Tournament

		public bool TournamentMode { get { return !string.IsNullOrEmpty(GameManagerStatics.tournamentId); } }

		public void ClearTournament()
		{
			GameManagerStatics.tournamentId = null;
			GameManagerStatics.tournamentCredits = 0;
			GameManagerStatics.tournamentMachineId = 0;
			GameManagerStatics.tournamentBuyIn = 0;
			GameManagerStatics.tournamentBuyInOriginal = 0;
			GameManagerStatics.tournamentMaxBet = 0;
			GameManagerStatics.tournamentForBeginner = false;
		}

		#endregion
	}
}
