/*
 * Shows one per-machine level bonus: a value label, a lock showing the unlock level, a claim
 * button, and a LevelProgress path between the previous unlock level and this one. Init stores the
 * amount and a pref key built from the machine number. CheckEnabled then picks the unlocked,
 * locked or claimed look from the player's level and the saved flag. A click plays a coin effect,
 * adds the credits through HomeController and saves the flag, and the effect's end callback
 * switches the item to its claimed look.
 */
using Libs;
using kube.rf;

namespace RenteNix {
// -----------------------------------------------
public class LevelBonus : MonoBehaviourGM {
  [UnityEngine.Space(height:10)]
  public UnityEngine.GameObject levelProgressArrow;
  public tk2dTextMesh valueText;
  public tk2dTextMesh unlockText;
  public UnityEngine.GameObject lockObj;
  public tk2dUIItem getButton;
  public LevelProgress levelProgress;

  [UnityEngine.Space(height:10)]
  public UnityEngine.Material normalMaterial;
  public UnityEngine.Material grayMaterial;

  string prefName = string.Empty;
  int bonusAmount;
  int unlockLevel;

  CoinsEffect coinsEffect;
  HomeController home;
  tk2dSprite sprite;

  // ----------------------------------------
  void Start() {
    Assert.IsAssigned(valueText);
    Assert.IsAssigned(unlockText);
    Assert.IsAssigned(lockObj);
    Assert.IsAssigned(getButton);
    Assert.IsAssigned(levelProgress);
    Assert.IsAssigned(normalMaterial);
    Assert.IsAssigned(grayMaterial);
  }

  // ----------------------------------------
  void Awake() {
    var go = UnityEngine.GameObject.FindGameObjectWithTag("homeController");
    if (go) {
      home = go.GetComponent<HomeController>();
      go = null;
    }
    Assert.IsAssigned(home);

    getButton.OnClick += GetBonus;

    sprite = gameObject.Get2dSprite();
    Assert.IsAssigned(sprite);
  }

  public void Init(int machNum, int amount, CoinsEffect cf, int prevUnlockLvl, int unlockLvl) {
    bonusAmount = amount;
    unlockLevel = unlockLvl;
    coinsEffect = cf;

    valueText.text = amount.GetNumberWithSign();
    prefName = "machine_bonus_" + machNum;

    // The arrow must be handed over before levelProgress.Init, because Init ends in RefreshPoints,
    // which reparents and activates that arrow.
    levelProgress.levelProgressArrow = levelProgressArrow;
    levelProgress.Init(prevUnlockLvl, unlockLvl, false);

    CheckEnabled();
  }

  void CheckEnabled() {
    var disabled = Utils.GetBoolPref(prefName);

    // Example: with unlock level 10, a player at level 9 sees the lock and the grey material; at
    // level 10, without the saved flag, the button and the tinted value appear.
    Enable((int)gm.ActualLevel >= unlockLevel && !disabled);

    // A claimed bonus also hides the lock, so it shows neither lock nor button.
    if (disabled) {
      lockObj.SetActive(false);
    }
  }

  public void RefreshProgress() {
    CheckEnabled();
    levelProgress.RefreshPoints();
  }

  void Enable(bool en) {
    lockObj.SetActive(!en);
    getButton.gameObject.SetActive(en);
    if (!en) {
      unlockText.text = "LEVEL " + Libs.Utils.GetNumber(unlockLevel);
    }
    valueText.color = en ? new UnityEngine.Color(1, (float)227/255, (float)140/255) : new UnityEngine.Color(.75f, .75f, .75f);
    sprite.GetComponent<UnityEngine.Renderer>().material = en ? normalMaterial : grayMaterial;
  }

  void OnCoinsEfffectEnd(int am) {
    Disable();
  }

  void GetBonus() {
    Assert.IsAssigned(coinsEffect);

    getButton.enabled = false;

    coinsEffect.startObject = getButton.gameObject;
    coinsEffect.Show(bonusAmount, OnCoinsEfffectEnd);
    // Credits are added right away, not when the coin effect ends; the flag saved below keeps
    // CheckEnabled from offering this machine's bonus again after a reload.
    home.AddCredits(bonusAmount, false);
    home.ShowCoinsMegaEffect();

    Utils.SetBoolPref(prefName, true);
    Storage.Save();
  }

  /// <summary>
  /// Called only from the coin effect's end callback; it leaves the grey look with neither lock nor
  /// button, the same look CheckEnabled gives a claimed bonus.
  /// </summary>
  void Disable() {
    Enable(false);
    lockObj.SetActive(false);
  }

  // ----------------------------------------
  override public void OnDestroy()
  {
    base.OnDestroy();
    coinsEffect = null;
    home = null;
    sprite = null;
    levelProgressArrow = null;
    normalMaterial = null;
    grayMaterial = null;
  }

}

} // namespace RenteNix
