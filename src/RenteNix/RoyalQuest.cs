/*
 * Quest whose progress is a named global stat, and whose claimed level is kept in Storage under a
 * key built from that stat name.
 */
#region

using System.Xml.Linq;

#endregion

namespace RenteNix
{
    public class RoyalQuest : Quest
    {
        public RoyalQuest(XElement xel) : base(xel)
        {
        }

        #region -------------------- PROPERTIES -------------------- // Properties

        public string statName { get; private set; }
        public int lastValidShowValue { get; set; }

        #endregion

        #region -------------------- PUBLIC METHODS -------------------- // Public Methods

        public override void Load(XElement xel)
        {
            base.Load(xel);
            statName = xel.StringAttribute("stat");

            // Load runs from the Quest constructor, and statName must be set before LoadInfo
            // builds the storage key from it.
            LoadInfo();
        }

        public override void LoadInfo()
        {
            // The key is "quest_" + statName + "_claim"; LoadInfo and SaveInfo use the same key.
            claimedLevel = Storage.GetInt("quest_" + statName + "_claim");
        }

        public override void SaveInfo()
        {
            Storage.SetInt("quest_" + statName + "_claim", claimedLevel);
        }


        public override int GetPending(GameManager gm)
        {
            int v = (int) gm.globalStats.GetStat(statName);

            int achieved_all = GetAchievedLevel(v);


            // Levels reached by the stat minus levels already claimed, floored at 0: thresholds
            // 10, 50, 100 with stat 60 and claimedLevel 1 give 1.
            int count = achieved_all - claimedLevel;

            if (count < 0)
            {
                count = 0;
            }

            return count;
        }

        #endregion
    }
}
