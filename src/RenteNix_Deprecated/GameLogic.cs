using UnityEngine;
using System.Xml.Linq;
using System;
using System.Linq;
using RenteNix;
using CodeStage.AntiCheat.ObscuredTypes;

namespace RenteNix_Deprecated {
  /// <summary>
  /// Standard logic of the game, based on probabilities
  /// </summary>
  public class GameLogic : ProbabilityReader, IXmlInfo {

    public enum LuckyBadMode {
      none,
      bad,
      lucky,
    };
    enum ETournamentMode {
      Normal,
      Bad,
      Lucky,
    };

    GameManager gm;

    LuckyBadMode LuckyBadActualMode = LuckyBadMode.none;
    int LastXSpinsForLuckyBadPlayer;
    int ModeNumberSpin;

    public ObscuredBool wannaBigWin = false;
    /// <summary>
    /// If is true, in the next spin will start the bonus game
    /// </summary>
    public ObscuredBool wannaBonusGame = false;

    public ObscuredBool wannaWinPattern = false;
    public ObscuredInt wannaWinPatternId = 4;

    SpinsData spinsData = new SpinsData ();

    ETournamentMode tournamentMode;

    int tournamentModeSpin = 20;
    float tournamentMainChance;

    /// <summary>
    /// The global win.
    /// </summary>
    public ObscuredFloat globalWin { get; private set; }
    /// <summary>
    /// Global probability to win in spin
    /// </summary>
    public ObscuredFloat globalWinSpin { get; private set; }
    /// <summary>
    /// Global probability to win in special game
    /// </summary>
    public ObscuredFloat globalWinSpecial { get; private set; }
    /// <summary>
    /// Global probability to win in Bonus game
    /// </summary>
    public ObscuredFloat globalWinBonusGame { get; private set; }
    /// <summary>
    /// Weak coefficient of weak symbols
    /// </summary>
    public ObscuredFloat weakCoefficient { get; private set; }
    /// <summary>
    /// Number of weaks symbols
    /// </summary>
    public ObscuredInt weakSymbolsNumber { get; private set; }
    /// <summary>
    /// The general win.
    /// </summary>
    public ObscuredFloat win { get; private set; }
    /// <summary>
    /// Lost probability
    /// </summary>
    public ObscuredFloat lostProbability {
      get { return 1 - win; }
    }
    /// <summary>
    /// Probability to win special game, with the bet calculation
    /// </summary>
    public ObscuredFloat specialScatter { get { return GetSpecialScatterProb (); } }
    public ObscuredFloat collectionItem { get { return GetCollectionItemProb (); } }

    #region getter gamelogic

    public ObscuredInt CoinsPurchased {
      get { return gm.CoinsPurchased; }
      private set { gm.CoinsPurchased = value; }
    }
    ObscuredInt ActualBet { get { return gm.ActualBet; } }
    ObscuredInt ActualMaxBet { get { return gm.ActualMaxBet; } }
    ObscuredInt ActualLevel { get { return gm.ActualLevel; } }
    ObscuredLong ActualCredits { get { return gm.ActualCredits; } }
    int NumberOfSlots { get { return gm.machine.NumberOfSlots; } }

    #region special modes
    public bool SpecialGameMode { get { return gm.specialGameMode; } }
    public bool SpecialGameMegaWin { get { return SpecialGameMode && gm.specialGameTypeInMachine == SpecialGameType.megaWin; } }
    public bool SpecialGameMegaWinProgress { get { return SpecialGameMode && gm.specialGameTypeInMachine == SpecialGameType.megaWinProgress; } }
    public bool SpecialGameIsMegaWin { get { return (SpecialGameMegaWin || SpecialGameMegaWinProgress); } }
    bool SpecialGameMultiply { get { return SpecialGameMode && gm.specialGameTypeInMachine == SpecialGameType.multiply; } }
    ObscuredInt SpecialGameMultiplyCoefficent { get { return gm.WinMultiplier; } }
    public ObscuredInt SpecialGameValue { get { return gm.specialGameValue; } }
    
    ObscuredFloat MegaWinProbMultiplier { get { return gm.MegaWinProbMultiplier; } set { gm.MegaWinProbMultiplier = value; } }

    SpecialGameType SpecialGameTypeForMachine { get { return gm.machineInfo.specialGameType; } }

    ObscuredInt LastSpinWin { get { return gm.lastSpinWin; } }

    #endregion
    #endregion

    /// <summary>
    /// Change the probabilities configuration
    /// </summary>
    /// <param name="setValue">
    /// Value to assign to globals win probabilities.
    /// Values below 0.1 are raised to 0.1
    /// </param>
    void SetDiffLogicGame(float setValue) {
      // Floor of 0.1 keeps every global above zero and keeps the "<= 0.20" branch below reachable
      // only for inputs from 0.1 to 0.2.
      if (setValue < 0.1f) setValue = 0.1f;

      // Only globalWin is capped at 1; globalWinSpin keeps the raw value, so boosts above 1 still
      // reach the spin odds.
      float tValue = setValue;
      if (tValue > 1f) tValue = 1f;

      globalWin = tValue;
      globalWinSpin = setValue;

      globalWinSpecial = setValue;
      if (globalWinSpecial > 1.8f) globalWinSpecial = 1.8f;

      globalWinBonusGame = setValue;
      if (globalWinBonusGame > 1f) globalWinBonusGame = 1f;
      if (globalWinBonusGame < 0.6f) globalWinBonusGame = 0.6f; // ROZBANO DAVA OD TOHO EXTREMY

      weakCoefficient = 1f;
      weakSymbolsNumber = 3;

      if (setValue > 1.8f) {
        weakCoefficient = 0.2f;
        weakSymbolsNumber = 3;
      }
      else if (setValue > 1.5f) {
        weakCoefficient = 0.3f;
        weakSymbolsNumber = 3;
      }
      else if (setValue > 1.25f) {
        weakCoefficient = 0.6f;
        weakSymbolsNumber = 3;
      }

      // These checks are deliberately not else-if: thresholds descend, so the last matching block
      // wins. For 0.55 the checks for 0.9, 0.8, 0.7 and 0.6 all pass, ending with coefficient 800,
      // special 0.25 and bonus 0.6.
      if (setValue < 0.9f) {
        weakCoefficient = 5f;
        weakSymbolsNumber = 3;
      }
      if (setValue < 0.8f) {
        weakCoefficient = 30f;
        weakSymbolsNumber = 3;
      }
      if (setValue < 0.7f) {
        weakCoefficient = 150f;
        weakSymbolsNumber = 3;
        globalWinSpecial = 0.5f;
      }
      if (setValue < 0.6f) {
        weakCoefficient = 800f;
        weakSymbolsNumber = 3;
        globalWinSpecial = 0.25f;
        globalWinBonusGame = 0.6f;
      }
      if (setValue < 0.5f) {
        weakCoefficient = 2000f;
        weakSymbolsNumber = 3;
        globalWinSpecial = 0.05f;
        globalWinBonusGame = 0.05f;
      }
      if (setValue <= 0.20f) {
        globalWinSpin = 0.01f;
      }

      // Must run after all globals are set so the weak-symbol probabilities are rebuilt from the
      // final values; every call here triggers a rebuild.
      RefreshWeakSymbols();
    }

    /// <summary>
    /// Relative to globalWinSpin, not globalWin, so it builds on the uncapped value: 1.0 plus 0.2
    /// gives 1.2, while a spin value already forced to 0.01 plus 0.2 gives 0.21.
    /// </summary>
    void SetDiffLogicGamePlus(float setValue) {
      SetDiffLogicGame(globalWinSpin + setValue);
    }

    /// <summary>
    /// Get the value multiplied by the poor player
    /// </summary>
    /// <returns> >= 1 and less than 1 is a lucky player</returns>
    long GetValueX() {
      // old MinBet for level
      int oldMinBet = (int)gm.GetOldMaxBetForLevel(gm.ActualLevel);

      int MinBetToUse = oldMinBet;

      long available = ActualCredits - CoinsPurchased;
      if (available < 0) available = 0;

      return available / MinBetToUse;
    }

    #region XML and Defaults function

    public void Load(XElement xel) {
    }

    float LoadFromPrefs(string prefName, float def) {
      return Storage.GetFloat(prefName, def);
    }

    int LoadFromPrefsInt(string prefName, int def) {
      return Storage.GetInt(prefName, def);
    }

    void LoadVariables() {
    }

    void SaveVariables(bool toDisk = true) {
      if (toDisk)
        Storage.Save();
    }

    /// <summary>
    /// Scales a probability by bet size on a sine curve: the bet ratio times 126 is taken as
    /// degrees, capped at 90. A bet of half the old max bet gives 63 degrees, about 0.89; from
    /// roughly 0.71 of it upward the factor is 1.
    /// </summary>
    float CalculationScaleProb(float defProb, float lowerLimitForChanceScatter = 0.35f) {
      // :DDDD NORMALIZATION HAHAHA

      int oldMinBet = (int)gm.GetOldMaxBetForLevel(gm.ActualLevel);

      int MinBetToUse = oldMinBet;
      // The int cast before the float cast keeps the division in floating point.
      float tmpX = ((float)(int)ActualBet / MinBetToUse * 90 * 1.4f); // multiply 1.4 only to make a big number
      if (tmpX > 90) tmpX = 90;
      float tmpNormalization = Mathf.Sin(Mathf.PI * tmpX / 180);
      if (tmpNormalization < lowerLimitForChanceScatter) tmpNormalization = lowerLimitForChanceScatter;

      return defProb * tmpNormalization;
    }

    /// <summary>
    /// Progress bands quarter, halve, keep, double or quadruple the probability; 100 or more leaves
    /// it unchanged. The result is always clamped between the lower limit and 1, so 0.3 at progress
    /// 30 becomes 0.6.
    /// </summary>
    float CalculationScaleProbProgress(float defProb, float progressMultValue, float lowerLimitForChanceScatter = 0.01f) {
      // :DDDD NORMALIZATION HAHAHA

      float newProb = defProb;

      if (progressMultValue < 100 && progressMultValue >= 80) {
        newProb = newProb / 4;
        if (newProb > 1f) newProb = 1f;
      }

      if (progressMultValue < 80 && progressMultValue >= 60) {
        newProb = newProb / 2;
        if (newProb > 1f) newProb = 1f;
      }

      if (progressMultValue < 60 && progressMultValue >= 40) {
        newProb = newProb / 1;
        if (newProb > 1f) newProb = 1f;
      }

      if (progressMultValue < 40 && progressMultValue >= 20) {
        newProb = newProb * 2;
        if (newProb > 1f) newProb = 1f;
      }

      if (progressMultValue < 20) {
        newProb = newProb * 4;
      }

      if (newProb > 1f) newProb = 1f;
      if (newProb < lowerLimitForChanceScatter) newProb = lowerLimitForChanceScatter;

      return newProb;
    }


    public void LoadGame(XElement xel) {
      if (xel == null) return;
      var probs = xel.Element("probabilites");
      if (probs == null) return;

      globalWin = LoadValue(probs, "globalWin", 100f, 0.01f);
      globalWinSpin = LoadValue(probs, "globalWinSpin", 100f, 0.01f);
      globalWinSpecial = LoadValue(probs, "globalWinSpecial", 100f, 0.01f);
      globalWinBonusGame = LoadValue(probs, "globalWinBonusGame", 100f, 0.01f);
      weakCoefficient = LoadValue(probs, "weakCoefficient", 10f, 1f);
      weakSymbolsNumber = (int)LoadValue(probs, "weakSymbolsNumber", 4f, 1f);
      win = LoadValue(probs, "win", 10f, 0.01f);

      LoadVariables();
    }

    public void LoadMachine(XElement xel) {
      if (xel == null) return;
      var probs = xel.Element("probabilites");
      if (probs == null) return;

      float tmpWin;

      // win is overwritten only when the loaded value is positive, and it is read as a percentage:
      // 95 becomes 0.95.
      tmpWin = LoadValue(probs, "win", -1, 1f);

      if (tmpWin > 0) {
        win = tmpWin * 0.01f;
      }
    }

    #endregion

    public void AddSpinScore(int score) {
      spinsData.AddScore(score);
    }

    public void AddSpinBet(int bet) {
      spinsData.AddBet(bet);
    }

    void setTournamentMainChancePlus(float pPlusChance) {
      tournamentMainChance += pPlusChance;
    }

    void setTournamentMode(ETournamentMode pMode) {
      tournamentMode = pMode;
    }

    void RefreshValuesTorunaments() {
      // Later assignments take precedence: beginner tournaments override the megaWin machine
      // value, which overrides the multiply value. Only the final value reaches SetDiffLogicGame.
      tournamentMainChance = 1.45f;

      if (SpecialGameMultiply) {
        if ((int)SpecialGameMultiplyCoefficent == 3) {
          tournamentMainChance = 2.00f; //09.08.2019 vybalansovanie pre problem s autoplayom na avgSecondPlay 2.7
        }
        else {
          tournamentMainChance = 2.8f; //09.08.2019 vybalansovanie pre problem 2 najlepsi hraci autoplay s puzdrom/autoplay 400
        }
      }

      if (SpecialGameTypeForMachine == SpecialGameType.megaWin) {
        tournamentMainChance = 1.00f; //08.08.2019 vybalansovanie pre problem 2 nejlepsi hraci 6300m/1500m 6 hodin/3 hodin 
      }

      if ((bool)GameManagerStatics.tournamentForBeginner) {
        tournamentMainChance = 1.65f;
      }

      SetDiffLogicGame(tournamentMainChance);
    }

    public void RefreshValues() {
      long valueX = GetValueX();

      if (gm.TournamentMode) {
        RefreshValuesTorunaments();
      }
      else {
        SetDiffLogicGame(1.0f);

        // :DDDD Special difficultess for poor players
        // follow GameManager
        int[] arrValue = new int[] {
          25,
          35,
          45,
          55,
          65,
          75,
          85,
          240,
        };

        // Thresholds ascend and each check overrides the previous one, so the highest exceeded
        // threshold decides. valueX 70 passes 65 and gives 0.8; 25 or less keeps the 1.0 set
        // above.
        if (valueX > arrValue[0]) {
          SetDiffLogicGame(1.0f);
        }
        if (valueX > arrValue[1]) {
          SetDiffLogicGame(0.95f);
        }
        if (valueX > arrValue[2]) {
          SetDiffLogicGame(0.9f);
        }
        if (valueX > arrValue[3]) {
          SetDiffLogicGame(0.85f);
        }
        if (valueX > arrValue[4]) {
          SetDiffLogicGame(0.8f);
        }
        if (valueX > arrValue[5]) {
          SetDiffLogicGame(0.7f);
        }
        if (valueX > arrValue[6]) {
          SetDiffLogicGame(0.65f);
        }
        if (valueX > arrValue[7]) {
          SetDiffLogicGame(0.49f);
        }

        // Runs after the wealth tier so lucky and bad adjustments add to it, but the absolute
        // level and credit settings below replace both.
        GameLogicSpecialMode();


        // EXTRA HARD CONDITION TO LOOZING ON LOW LEVEL
        if ((int)ActualLevel <= 15) { // do levelu 15 vr
          // Credit checks descend, so the lowest matching bound wins; the anti-spam reduction is
          // applied afterwards on top of it.
          if (ActualCredits < 600)
            SetDiffLogicGame(1.25f);
          if (ActualCredits < 400)
            SetDiffLogicGame(1.35f);
          if (ActualCredits < 200) {
            SetDiffLogicGame(2.0f);
          }

          // anti spam hard
          if (ActualCredits < 600 && (int)ActualBet > (int)ActualMaxBet * 0.7f)
            SetDiffLogicGamePlus(-0.2f);
        }
        else if ((int)ActualLevel > 15 && (int)ActualLevel <= 20) { // od levelu 16 vr and 20 vr vc
          if (ActualCredits < 3000)
            SetDiffLogicGame(1.15f);
          if (ActualCredits < 2000)
            SetDiffLogicGame(1.25f);
          if (ActualCredits < 1000) {
            SetDiffLogicGame(1.5f);
          }

          // anti spam hard
          if (ActualCredits < 2000 && (int)ActualBet > (int)ActualMaxBet * 0.7f)
            SetDiffLogicGamePlus(-0.2f);
        }
        else if ((int)ActualLevel > 20 && (int)ActualLevel <= 30) { // od 21-30 retro slot specia, megamerica, yakuza 8.7.2020
          if (ActualCredits < 20000)
            SetDiffLogicGame(1.1f);
          if (ActualCredits < 8000)
            SetDiffLogicGame(1.15f);
          if (ActualCredits < 3000) {
            SetDiffLogicGame(1.3f);
          }

          // anti spam hard
          if (ActualCredits < 2000 && (int)ActualBet > (int)ActualMaxBet * 0.7f)
            SetDiffLogicGamePlus(-0.2f);
        } 
        else if ((int)ActualLevel > 30 && (int)ActualLevel <= 40) { // od 30-40 10 machines diana, kingdom, starjewels 8.7.2020
          if (ActualCredits < 20000)
            SetDiffLogicGame(1.0f);
          if (ActualCredits < 8000)
            SetDiffLogicGame(1.05f);
          if (ActualCredits < 3000) {
            SetDiffLogicGame(1.1f);
          }

          // anti spam hard
          if (ActualCredits < 2000 && (int)ActualBet > (int)ActualMaxBet * 0.7f)
            SetDiffLogicGamePlus(-0.2f); 
        }

        // anti spam hard speed game (games above 15 vr) only limits games below 30M dollars
        if ((((float)(int)ActualBet / (float)(int)ActualMaxBet) <= 0.20f && (int)ActualLevel > 0 && (int)ActualLevel < 50)
          || ((((float)(int)ActualBet / (float)(int)ActualMaxBet) <= 0.15f && (int)ActualLevel >= 50 && (int)ActualLevel < 100)
          ||  (float)(int)ActualBet / (float)(int)ActualMaxBet <= 0.10f && (int)ActualLevel >= 100 && (int)ActualLevel < 500)) {
          // Adds to whatever value the earlier steps left, giving small bets better odds.
          float lDifference = 0.20f; //28.11.2019 from 0.4f to 0.20f
          SetDiffLogicGamePlus(lDifference);
        }

        // Nastavenie difficult levelu pri bonus game
        if (gm.WannaReturnBonus) {
          SetDiffLogicGamePlus(0.25f);
        }

        // Nastavenie pre special modmultiply
        if (SpecialGameMultiply) {
          // globalWinSpin is assigned directly, so the other globals and the weak symbols keep the
          // values from the last SetDiffLogicGame call.
          if (valueX > arrValue[4]) { // od 40 a vie zoberie difficult z arrvalue vyhor
            if ((int)SpecialGameMultiplyCoefficent == 3) {
              globalWinSpin = 2.00f;
            }
            else {
              globalWinSpin = 2.8f;
            }
          }
          else { // inak detto lahko co je ina
            if ((int)SpecialGameMultiplyCoefficent == 3) {
              globalWinSpin = 3.00f; // 9.12.2019 with 3.00f / 26.11.2019 2.5f / 28.11.2019 from 4.00 to 3.00f / from 3.00f to 2.00f
            }
            else {
              globalWinSpin = 3.5f; // 28.11.2019 from 4.0f to 3.5f
            }
          }
        }

        // DIRECT WIN/LOSE!
        // WIN BY FIXING INVISIBLE PACK CREDITS BETWEEN GAME SPINS
        if ((int)LastSpinWin > 0) {
          // One chance in three for players with valueX under 80; the win is added to
          // CoinsPurchased, which GetValueX subtracts, so the player counts as poorer on later
          // spins.
          if ((UnityEngine.Random.Range(0, 3) == 0) && (valueX < 80)) {
            CoinsPurchased += LastSpinWin;
          }
        }

        if (CoinsPurchased > 0) {
          // Drains 35 percent of the bet per spin, never below zero: a bet of 100 removes 35.
          CoinsPurchased -= (int)(ActualBet * 0.35f);

          if (CoinsPurchased < 0) CoinsPurchased = 0;
        }

        int bonusGameShown = (int)gm.globalStats.GetStat(GlobalStatsConstants.BONUS_GAME_SHOWN);
        int spins = (int)gm.globalStats.GetStat(GlobalStatsConstants.SPINS);

        // first win pattern
        if (spins == 2) {
          // Integer Range excludes the upper bound, so the pick is 4 or 5 with equal chance.
          int[] avaialblePatterns = new int[] { 4, 5 }; //RANDOMNIZED IN XML 20.8.2019 4 or 5
          wannaWinPatternId = avaialblePatterns[UnityEngine.Random.Range(0, avaialblePatterns.Length)];
          wannaWinPattern = true;
        }

        // first bonus game
        if (spins == 6 && bonusGameShown == 0) { //od druhej bonusovky bude menej casta 8.9.2019
          // These only raise the flags; they are never cleared in this class.
          wannaBonusGame = true;
        }

        // bonus game on lvl 2 16.8.2019
        if ((int)ActualLevel == 5 && bonusGameShown == 1) {
          wannaBonusGame = true;
        }

        // leveling extra hard conditions
        if ((int)gm.ForcedLose == 0) {
          // Absolute settings, so they replace every adjustment made above for these levels.
          if ((int)ActualLevel == 23 && ActualCredits > 8000 && (((float)(int)ActualBet / (float)(int)ActualMaxBet) >= 0.1f)) {
            SetDiffLogicGame(0.25f);
          } //30.6.2020 pridane levelovanie pre vpad tejho hraca ked mu ide dobre

          if ((int)ActualLevel == 24 && ActualCredits < 10000 && (((float)(int)ActualBet / (float)(int)ActualMaxBet) >= 0.1f)) {
            SetDiffLogicGame(0.05f);
          }
          //30.6.2020 19.6. pridane levelovanie pre vpad na dno macho mu ide zle a vynosil na levele 26

          if (ActualCredits < 600)
            gm.ForcedLose++;
          //30.1.2021 emergency pridane forced lose uz je to kure co neplati naozaj
        }

      }
    } //refreshValues

    /// <summary>
    /// Logic to specials modes
    /// </summary>
    void GameLogicSpecialMode() {
      long valueX = GetValueX();
      int oldMinBet = (int)gm.GetOldMaxBetForLevel(gm.ActualLevel);

      // Save how much bet to calculate the lucky or bad player
      int mMinBetToUse = oldMinBet;

      // Small bets count down by 1, large bets up by 2, others up by 1; the balance decides the
      // lucky or bad mode.
      if ((int)ActualBet < mMinBetToUse / 2) {
        LastXSpinsForLuckyBadPlayer--;
      }
      else if ((int)ActualBet > mMinBetToUse * 2) {
        LastXSpinsForLuckyBadPlayer += 2;
      }
      else {
        LastXSpinsForLuckyBadPlayer++;
      }

      // Lucky mode needs both a low valueX and a long run of small bets, and lasts 20 spins.
      if (valueX < 80 && LastXSpinsForLuckyBadPlayer < -40) {
        if (UnityEngine.Random.Range(0, 1) == 0) {
          LuckyBadActualMode = LuckyBadMode.lucky;
        }
        LastXSpinsForLuckyBadPlayer = 0;
        ModeNumberSpin = 20;
      }

      // Resets the counter for players who bet small but are not poor enough for lucky mode.
      if (LastXSpinsForLuckyBadPlayer < -50) {
        LastXSpinsForLuckyBadPlayer = 0;
      }

      if (LastXSpinsForLuckyBadPlayer > 18) {
        if (UnityEngine.Random.Range(0, 1) == 0) {
          LuckyBadActualMode = LuckyBadMode.bad;
        }

        LastXSpinsForLuckyBadPlayer = 0;
        // Integer Range gives 0 to 19 spins; with 0 the mode still applies for one refresh before
        // being cleared.
        ModeNumberSpin = UnityEngine.Random.Range(0, 20);
      }

      // Bad mode while spins remain
      if (LuckyBadActualMode == LuckyBadMode.bad) {
        // Bad mode lowers odds only above level 15 but still counts down at any level.
        if ((int)ActualLevel > 15) {
          SetDiffLogicGamePlus(-0.6f);
        }
        ModeNumberSpin--;
      }

      // Lucky mode while spins remain
      if (LuckyBadActualMode == LuckyBadMode.lucky) {
        SetDiffLogicGamePlus(0.55f);
        ModeNumberSpin--;
      }

      if (ModeNumberSpin <= 0) {
        LuckyBadActualMode = LuckyBadMode.none;
      }
    }

    #region probabilities related to Quests

    /// <summary>
    /// Logic to collect items!
    /// </summary>
    /// <returns>The collection item prob.</returns>
    float GetCollectionItemProb() {
      float collected;
      float defaultProb;
      int collectionNeed;
      float collectionProb;

      collectionProb = gm.quests.collectionQuests[gm.machineInfo.assetNum].probability;
      collectionNeed = gm.quests.collectionQuests[gm.machineInfo.assetNum].needed;
      collected = gm.quests.collectionQuests[gm.machineInfo.assetNum].collected;

      // This reduces to the collected count, and the progress passed below is that count times 10:
      // 5 collected gives 50, which leaves the probability unchanged.
      int curCollected = collectionNeed - (collectionNeed - (int)collected);

      defaultProb = CalculationScaleProb(collectionProb, 0.1f);
      defaultProb = CalculationScaleProbProgress(defaultProb, (collectionNeed - (collectionNeed - curCollected)) * 10, 0.01f);

      return defaultProb;
    }

    #endregion

    /// <summary>
    /// Logic to win the special game / spin game 
    /// </summary>
    /// <returns>The probability to win special game</returns>
    float GetSpecialScatterProb() {
      float scatter = 0f;
      float tempMyltiply = 3f; // to give them a bb more

      // this machine has this special game
      if (SpecialGameTypeForMachine == SpecialGameType.megaWin) {
        float megaWinProb = gm.probabilities.specialScatter;
        scatter = CalculationScaleProb(megaWinProb, 0.35f);
        // Before the first mega win and outside tournaments the raw probability is tripled and
        // clamped to 1, ignoring the bet scaling above.
        if ((!gm.HadMegaWin) && (!gm.TournamentMode)) {
          scatter = Mathf.Clamp01(megaWinProb * tempMyltiply);
        }
      }
      else if (SpecialGameTypeForMachine == SpecialGameType.multiply) {
        scatter = gm.probabilities.specialScatter;
      }
      else if (SpecialGameTypeForMachine == SpecialGameType.megaWinProgress) {
        float scatProb = gm.probabilities.specialScatter;

        scatter = CalculationScaleProb(scatProb, 0.1f);
        scatter = CalculationScaleProbProgress(scatter, SpecialGameValue, 0.01f);

        if ((!gm.HadMegaWinProgress) && (!gm.TournamentMode)) {
          scatter = Mathf.Clamp01(scatProb * tempMyltiply);
        }
      }

      // Machines with none of these special game types return 0.
      return scatter;
    }

    void RefreshWeakSymbols() {
      gm.RefreshWeakSymbolsProbabilities();
    }

    public bool CheckForceWin() {
      int spins = (int)gm.globalStats.GetStat(GlobalStatsConstants.SPINS);

      // Forced wins apply only to the first 1000 spins, at most 3 times, and only when credits
      // minus the bet are under three max bets; with max bet 500 that is below 1500.
      if (spins > 1000)
        return false;

      if (gm.ForcedWins >= 3)
        return false;
      long diff = (long)gm.ActualCredits - (int)gm.ActualBet;
      if (diff >= gm.ActualMaxBet * 3)
        return false;

      gm.ForcedWins++;
      // Saved at once so the count of granted forced wins is kept across restarts.
      Storage.Save();

      return true;
    }

    #region IManager implementation

    public GameLogic(GameManager gam) {
      gm = gam;
    }

    public void Save() {
      spinsData.Save();
      SaveVariables();
    }

    public void Free() {
      // Save uses only spinsData and Storage, so it still works after gm is cleared.
      gm = null;
      Save();
    }

    #endregion
  }
}
