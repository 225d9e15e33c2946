/*
 * Shows one machine's collection quest as a row in the quests window and lets the player claim its
 * reward. Init maps a zero-based row index to a machine, fetches that machine's quest from
 * gm.quests.collectionQuests by asset number, and calls Refresh. Refresh sets the texts and icons
 * and decides which of the reward, done and claim parts are visible. The claim button is wired in
 * OnEnable and unwired in OnDisable. A click runs ClaimReward, which marks the quest done, plays
 * an effect, adds the coins, logs the bonus, then refreshes the window tabs and this row; Init
 * must have run first, because ClaimReward uses cq, questWindow and actualReward.
 */
#region

using Fortune;
using UnityEngine;
using System.Collections.Generic;
using tk2dRuntime.TileMap;
using SolvoTix;
using Holoville.HOTween;
using Holoville.HOTween.Core;

#endregion

namespace RenteNix
{
    /**
	 * Quest item
	 */

    public class CollectionQuestItem : MonoBehaviourGM, IQuestItem
    {
        #region -------------------- VARIABLES -------------------- // Variables
        [Space(10)]
        public GameObject CFX_EffectPrefab;

        [Space(10)]
        public tk2dTextMesh description;

        public tk2dSprite machineIcon;

        [Space(10)]
        public tk2dTextMesh infoText;
        public GameObject infoDone;
        public GameObject rewards;

        [Space(10)]
        public tk2dTextMesh coins;

        public tk2dUIItem claimButton;

        private CollectionQuest cq;

        /// <summary>
        /// One-based machine index: Init stores ind+1 here, and Refresh reads machinesInfo with it
        /// again.
        /// </summary>
        private int machNumber;

        private QuestsMenuWindow  questWindow;

        [Space(10)]
        public List<tk2dSprite> icons = new List<tk2dSprite>();
        /// <summary>
        /// Level-0 reward of cq, recomputed by every Refresh; ClaimReward credits and logs this
        /// value, so it holds whatever the last Refresh saw.
        /// </summary>
        int actualReward;
        #endregion

        #region //  MonoBehaviour Methods // MonoBehaviour Methods
        private void Start()
        {
            Libs.Assert.IsAssigned(description);
            Libs.Assert.IsAssigned(machineIcon);
            Libs.Assert.IsAssigned(infoText);
            Libs.Assert.IsAssigned(infoDone);
            Libs.Assert.IsAssigned(rewards);
            Libs.Assert.IsAssigned(coins);
            Libs.Assert.IsAssigned(claimButton);
        }

        void OnEnable()
        {
            // Paired with the removal in OnDisable, so a re-enabled row keeps a single ClaimReward
            // handler.
            claimButton.OnClick += ClaimReward;
        }

        void OnDisable()
        {
            claimButton.OnClick -= ClaimReward;
        }
        #endregion



        #region -------------------- PUBLIC METHODS -------------------- // Public Methods

        /**
         * Init with machine index
         * @param int index - машины
         */
        public string Init(QuestsMenuWindow qw, int ind)
        {
            // The row index is zero-based while machinesInfo is read one-based: ind 0 reads
            // machinesInfo[1].
            this.machNumber = ind+1;
            int assNum = gm.machinesInfo[this.machNumber].assetNum;
            // Collection quests are keyed by machine asset number, so the lookup goes through the
            // machine's assetNum; a missing key makes the Dictionary indexer throw.
            this.cq = gm.quests.collectionQuests[assNum];
            this.questWindow = qw;
            Refresh();
            // The raw, untranslated description is returned, while the label gets the translated
            // text.
            return this.cq.description;
        }
        #endregion
        #region -------------------- PRIVATE METHODS -------------------- // Private Methods

        private void Refresh()
        {
            string translationkey = cq.description;
            // Spaces are removed to build the translation key: a description "Gold Coins" looks up
            // "Collection.GoldCoins".
            translationkey = translationkey.Replace (" ", string.Empty);
            description.text = SolvoTix.MonoSingletonPersistent<CTranslation>.Instance.GetText ("Collection." + translationkey);

            MachineInfo mi = gm.machinesInfo[this.machNumber];
            machineIcon.SetSprite(mi.homeSpriteName);

            // These are two separate states: done means the reward was already claimed, and
            // completed means the collection is full. The button shows only when the quest is
            // completed and not yet claimed.
            bool done = cq.RewardClaimed ();
            bool completed = cq.IsDone();

            rewards.SetActive (!done);
            infoDone.SetActive (done);
            claimButton.gameObject.SetActive (completed && !done);

            actualReward = cq.GetReward(0);
            // After a claim, the coin and progress texts are not rewritten; rewards is hidden and
            // infoDone is shown instead.
            if(!done)
            {
                coins.text = Utils.GetNumberWithSign(actualReward);
                // Progress reads as collected/needed, for example 3/10.
                infoText.text = Utils.GetNumber(cq.collected) + "/" + Utils.GetNumber(cq.needed);
            }

            int collected = cq.collected;
            int index = 0;
            foreach(tk2dSprite spr in icons)
            {
                // With collected = 2 and five icons, icons 0 and 1 get "collect_mini" plus the
                // machine asset number, and icons 2 to 4 get "CollBg".
                spr.SetSprite( index >= collected ? "CollBg" : "collect_mini" + cq.machineAsset);
                index++;
            }
        }

        public void ClaimReward()
        {
            // The quest is marked done first, so the closing Refresh sees it as claimed and hides
            // the claim button and reward.
            cq.SetDone();
            ShowWinEffect (coins.transform.position);
            gm.IncActualCredits(actualReward);
            SolvoTix.MonoSingletonPersistent<UserActions>.Instance.LogAction (UserActions.UserAction.BONUS_GET, (int)UserActions.BonusType.COLLECTION_QUEST, actualReward);
            // The window tab info is refreshed before this row is redrawn.
            questWindow.RafreshTabsInfo ();
            Refresh();
        }

        public void ShowWinEffect(Vector3 pos)
        {
            var obj = Instantiate(CFX_EffectPrefab);
            obj.transform.parent = gameObject.transform;
            obj.transform.rotation = Quaternion.identity;
            // Rotation is reset and then turned 180 degrees about the Y axis.
            obj.transform.Rotate(0, 180, 0);
            // pos is a Vector3 copy, so shifting z by -2 moves only the effect, not the coins
            // label.
            pos.z -=2;
            obj.transform.position = pos;
        }

        public override void OnDestroy()
        {
            // Drops the references to the window, the quest and the prefab after the base cleanup.
            base.OnDestroy();
            this.questWindow = null;
            this.cq = null;
            this.CFX_EffectPrefab = null;
        }
        #endregion


    }
}
