/*
 * One chest in a row of reward chests shown inside a video-reward window. The owner sets reward,
 * first-chest and state flags (already opened, to claim) before ActivateChest picks the locked,
 * opened-and-checked or ready-to-claim look. The first chest opens by itself, hands over to the
 * next chest through chests.EnableNextChest, then fades to a checked state. Other chests show a
 * claim button once a rewarded video is available, and claiming asks the window to play it. The
 * last chest hides its value as "???" until opened, and its coin effect closes the window.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace RenteNix
{
    public class TreasureChest: MonoBehaviour
    {        
        private int reward = 0;
        [SerializeField]
        private tk2dSprite light;
        [SerializeField]
        private GameObject gold;
        [SerializeField]
        private GameObject chestLock;
        [SerializeField]
        private GameObject coverUp;
        [SerializeField]
        private GameObject coverDown;
        [SerializeField]
        private GameObject claimButton;
        [SerializeField]
        private GameObject nike;
        [SerializeField]
        private Chests chests;
        [SerializeField]
        private VideoRewardWindow videoRewardBooster;
        [SerializeField]
        private tk2dTextMesh winValueText;
        [SerializeField]
        private bool firstTreasure;
        [SerializeField]
        private bool lastTreasure;
        [SerializeField]
        private GameObject CFX_EffectPrefab;
        
        //PRIVATE
        private bool chestToClaim;
        private bool alreadyOpened;
        private Color color;
        /// <summary>
        /// Keeps the Pulse loop running while true.
        /// </summary>
        private bool chestEnabled;

        /// <summary>
        /// Locked: the first chest opens itself after 1.5 s and is marked done after 2.5 s. Opened:
        /// lid up with check mark. To claim: waits for a video to enable the claim button, and the
        /// first chest passes on to the next chest after 1 s.
        /// </summary>
        public void ActivateChest()
        {
            if(!firstTreasure)
                claimButton.SetActive(false);
            if (!alreadyOpened && !chestToClaim)
            {
                InitializeComponents(false, false, false, false, true);
                if(firstTreasure)
                    chestEnabled = true;
                if (firstTreasure)
                {
                    StartCoroutine(Enable());
                    StartCoroutine(DisableLater());
                }
            }

            else if (alreadyOpened && !chestToClaim)
            {
                InitializeComponents(false, false, true, true, false);
            }

            else if (chestToClaim)
            {
                InitializeComponents(true, true, true, false, false);
                StartCoroutine(EnableClaimButton());
                if(firstTreasure)
                {
                    claimButton.SetActive(false);
                    StartCoroutine(EnableChestWithDelay());
                }
                if(lastTreasure)
                {
                    winValueText.text = reward.GetNumber();
                }
            }
        }

        /// <summary>
        /// The lower lid is always the opposite of the upper, and the value text is always made
        /// visible.
        /// </summary>
        void InitializeComponents(bool ChestEnabled, bool Gold, bool CoverUp, bool Nike, bool ChestLock)
        {
            chestEnabled = ChestEnabled;
            gold.SetActive(Gold);
            coverUp.SetActive(CoverUp);
            coverDown.SetActive(!CoverUp);
            nike.SetActive(Nike);
            chestLock.SetActive(ChestLock);
            winValueText.gameObject.SetActive(true);
        }

        public void Show()
        {
            StartCoroutine(Enable());
        }

        IEnumerator DisableLater()
        {
            yield return new WaitForSeconds(2.5f);
            SetChestWithdrawed();
        }

        IEnumerator EnableChestWithDelay()
        {
            yield return new WaitForSeconds(1.0f);
            chests.EnableNextChest();
        }

        /// <summary>
        /// Fades the glow in over 0.3 s, then starts waiting for a video.
        /// </summary>
        void LightUp()
        {
            LeanTween.value(gameObject, SetAlpha, 0, 1, 0.3f).
                setEase(LeanTweenType.easeInOutQuad).
                setOnComplete(StartEnablingClaimButton);
        }
        void StartEnablingClaimButton()
        {
            StartCoroutine(EnableClaimButton());
        }
        /// <summary>
        /// Checks every 0.5 s, up to 7 times (3.5 s). With no video by then, the window is closed;
        /// the first chest never shows the button.
        /// </summary>
        IEnumerator EnableClaimButton()
        {
            for(int i = 0; i < 7; i++)
            {
                yield return new WaitForSeconds(0.5f);
                if (AdManager.Instance.IsRewardedVideoAvailable())
                {
                    if(!firstTreasure)
                        claimButton.SetActive(true);
                    yield break;
                }
            }
            videoRewardBooster.HideWindow();
        }
     
        /// <summary>
        /// Color is a struct, so a copy is changed and assigned back.
        /// </summary>
        void SetAlpha(float alphaValue)
        {
            color = light.color;
            color.a = alphaValue;
            light.color = color;
        }

        /// <summary>
        /// Clearing chestEnabled ends Pulse at its next check.
        /// </summary>
        public void GetBonus()
        {
            chestEnabled = false;

            claimButton.SetActive(false);
            if(!firstTreasure)
                videoRewardBooster.ShowVideo();
        }
     
        /// <summary>
        /// After 1.5 s the chest opens, glows and pulses. The first chest drops its gold and button
        /// and enables the next chest.
        /// </summary>
        public IEnumerator Enable()
        {
            yield return new WaitForSeconds(1.5f);
            LightUp();
            chestEnabled = true;
            gold.SetActive(true);
            chestLock.SetActive(false);
            coverUp.SetActive(true);
            coverDown.SetActive(false);
            chestLock.SetActive(false);
            StartCoroutine(Pulse());
            if (firstTreasure)
            {
                if(claimButton != null)
                {
                    claimButton.SetActive(false);
                }
                gold.SetActive(false);
                chests.EnableNextChest();
            }
            if (lastTreasure)
            {
                winValueText.text = reward.GetNumber();
            }
        }
     
        /// <summary>
        /// Fades the glow out over 0.6 s; the check mark appears after 0.5 s.
        /// </summary>
        public void SetChestWithdrawed()
        {
            StartCoroutine(ShowNikeWithDelay());

            LeanTween.value(gameObject, SetAlpha, 1, 0, 0.6f).
                setEase(LeanTweenType.easeInOutQuad);      
        }

        IEnumerator ShowNikeWithDelay()
        {
            yield return new WaitForSeconds(0.5f);
            nike.SetActive(true);
        }

        /// <summary>
        /// Each 1.2 s cycle scales to 1.1 over 0.3 s, back to 1 over the next 0.3 s, then rests 0.6
        /// s.
        /// </summary>
        IEnumerator Pulse()
        {
            while (chestEnabled)
            {
                LeanTween.value(gameObject, SetScale, 1, 1.1f, 0.3f).
                    setEase(LeanTweenType.easeInOutQuad);
                LeanTween.value(gameObject, SetScale, 1.1f, 1.0f, 0.3f).
                    setDelay(0.3f).
                    setEase(LeanTweenType.easeInOutQuad);
                yield return new WaitForSeconds(1.2f);
            }
        }

        /// <summary>
        /// Only x and y are scaled; z is kept.
        /// </summary>
        void SetScale(float PulseAmount)
        {
            gameObject.transform.localScale = new Vector3(PulseAmount, PulseAmount, gameObject.transform.localScale.z);
        }
       
        /// <summary>
        /// The coin effect is parented to the open lid, 0.2 in front, and turned 180° about y.
        /// </summary>
        public void SpawnCoins()
        {
            gold.SetActive(false);
            GameObject CFX = Instantiate(CFX_EffectPrefab) as GameObject;
            CFX.transform.parent = coverUp.transform;
            CFX.transform.localPosition = new Vector3(0, 0, -0.2f);
            CFX.transform.rotation = Quaternion.identity;
            CFX.transform.Rotate(0, 180, 0);
		if (lastTreasure) 
		{
			StartCoroutine(HideWindowLater());
		}
        }

		/// <summary>
		/// Waits 1.6 s so the coin effect plays before the window closes.
		/// </summary>
		IEnumerator HideWindowLater()
		{
			yield return new WaitForSeconds(1.6f);
			videoRewardBooster.HideWindow();
		}
        /// <summary>
        /// The last chest keeps its value hidden as "???" until it is opened.
        /// </summary>
        public void SetReward(int pValue)
        {
            reward = pValue;
            if (!lastTreasure)
            {
                winValueText.text = reward.GetNumber();
            }
            else
            {
                winValueText.text = "???";
            }
        }
        public int GetReward()
        {
            return reward;
        }
        public void SetAlreadyOpened()
        {
            alreadyOpened = true;
        }
        public void SetChestToClaim()
        {
            chestToClaim = true;
        }

        void OnDisable()
        {
            chestToClaim = false;
            alreadyOpened = false;
        }

        public void SetFirstChest(bool pFirstChest)
        {
            firstTreasure = pFirstChest;
        }
        public int ReturnReward()
        {
            return reward;
        }
    }
}
