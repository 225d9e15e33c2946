/*
 * Holds one quest's levels read from XML. Each lvl node gives a threshold value, a reward and a
 * display step, stored in two parallel lists indexed by level. The constructor calls the virtual
 * Load, so subclasses fill their own fields during base construction. The ClaimedLevel setter
 * calls the virtual SaveInfo so subclasses can persist the claimed level. GetAchievedLevel counts
 * reached thresholds, and IsDone and subclass GetPending compare that count with claimedLevel.
 */
#region

using System.Collections.Generic;
using System.Xml.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

#endregion

namespace RenteNix
{
    public class Quest : ObjectGM, IXmlInfo
    {
        /// <summary>
        /// One entry per lvl node in XML order: Key is the val threshold and Value is the reward.
        /// </summary>
        public List<KeyValuePair<int, ObscuredInt>> levelRewards = new List<KeyValuePair<int, ObscuredInt>>();
        /// <summary>
        /// Parallel to levelRewards, with one entry per lvl node, filled by Load.
        /// </summary>
        public List<int> levelInfoValues = new List<int>();

        public float textScale = 0.7f;

        protected int claimedLevel;

        /// <summary>
        /// Field initializers run before this body, so both lists already exist when the virtual
        /// Load runs.
        /// </summary>
        public Quest(XElement xel)
        {
            Load(xel);
        }

        #region -------------------- PROPERTIES -------------------- // Properties

        public string id { get; private set; }
        public int machineAsset { get; private set; } // ассет нужен для коллекционных квестов, для надписей Collect N times with machine [gump]

        public string description { get; private set; } // для надписей Collect N times with machine [gump]
        public ObscuredFloat probability { get; private set; } // вероятность, на сколько реальной является выполнения квеста

        public int ClaimedLevel
        {
            get { return claimedLevel; }
            set
            {
                // Every assignment saves; the base SaveInfo does nothing, and RoyalQuest writes
                // the value to Storage.
                claimedLevel = value;
                SaveInfo();
            }
        }

        #endregion

        #region -------------------- PUBLIC METHODS -------------------- // Public Methods

        public virtual void Load(XElement xel)
        {
            id = xel.StringAttribute("id");
            machineAsset = xel.IntAttribute("machineAsset");
            description = xel.StringAttribute("desc");

            textScale = xel.FloatAttribute("sc", 0.7f);

            // prob is given as a percentage and scaled to a fraction, so prob 25 gives 0.25. When
            // prob is absent, the default collectionItem*100 scales back to collectionItem.
            probability = xel.FloatAttribute("prob", gm.probabilities.collectionItem*100)*0.01f; // BASIC FOR COLLECTION

            var lvlNodes = xel.Elements("lvl");
            foreach (var lvlNode in lvlNodes)
            {
                int value = lvlNode.IntAttribute("val");
                int reward = lvlNode.IntAttribute("reward");
                var infoValue = lvlNode.IntAttribute("infoVal");

                levelRewards.Add(new KeyValuePair<int, ObscuredInt>(value, reward));

                // The info value is kept only if it is positive, no larger than val, and divides
                // val evenly; otherwise val is used. With val 100: infoVal 25 keeps 25, infoVal 30
                // gives 100 because 100 % 30 = 10, and infoVal 0 gives 100. The > 0 check also
                // keeps the modulo from dividing by zero.
                if (infoValue > 0)
                {
                    if (infoValue > value || value%infoValue != 0)
                    {
                        levelInfoValues.Add(value);
                    }
                    else
                    {
                        levelInfoValues.Add(infoValue);
                    }
                }
                else
                {
                    levelInfoValues.Add(value);
                }
            }
        }

        public virtual int GetInfoValue(int lvl)
        {
            // lvl is a zero-based level index; a value outside 0 to count-1 makes the List indexer
            // throw.
            return levelInfoValues[lvl];
        }

        public virtual int GetEndValue(int lvl)
        {
            return levelRewards[lvl].Key;
        }

        public virtual int GetReward(int lvl)
        {
            // The ObscuredInt reward is cast back to a plain int.
            return (int) levelRewards[lvl].Value;
        }

        public virtual void LoadInfo()
        {
        }

        public virtual void SaveInfo()
        {
        }

        public virtual int GetAchievedLevel(int value)
        {
            int result = 0;
            // Counts every threshold reached without assuming any order: thresholds 10, 50, 100
            // with value 60 give 2.
            foreach (var p in levelRewards)
            {
                if (value >= p.Key)
                {
                    result++;
                }
            }
            return result;
        }

        public virtual bool IsDone(int achLvl)
        {
            // True only when every level is reached and every level is claimed: with three levels,
            // achLvl 3 and claimedLevel 3.
            return achLvl == claimedLevel && achLvl == levelRewards.Count;
        }

        public virtual int GetPending(GameManager gm)
        {
            // The base quest never reports pending levels; RoyalQuest overrides this.
            return 0;
        }

        #endregion
    }
}
