/*
 * Loads all royal and collection quests from the quests config XML and answers summary counts over
 * them. Royal quests go into a list, and collection quests go into a dictionary keyed by machine
 * asset number, which the collection helpers use to find a machine's quest. The pending counts add
 * up each quest's GetPending, and the done count adds up claimed levels.
 */
#region

using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Xml.Linq;

#endregion

namespace RenteNix
{
    public class Quests : ObjectGM, IXmlInfo
    {
        public List<RoyalQuest> royalQuests = new List<RoyalQuest>();

        public Dictionary<int, CollectionQuest> collectionQuests = new Dictionary<int, CollectionQuest>();


        #region -------------------- PUBLIC METHODS -------------------- // Public Methods

        public void Load()
        {
            XDocument questsXML = Utils.LoadConfigXML("quests");
            // The root of the loaded document is handed to the element overload.
            Load(questsXML.Root);
        }

        public void Load(XElement questsNode)
        {
            if (questsNode == null)
            {
                // A null element leaves both collections as they are.
                return;
            }


            // Загружаем данные о Королевских квестах
            var royalsListParentNode = questsNode.Element("royals");
            // Each section is optional; a missing royals or collections node just skips that kind
            // of quest.
            if (royalsListParentNode != null)
            {
                var royalNodes = royalsListParentNode.Elements("royal");
                foreach (var royalNode in royalNodes)
                {
                    var quest = new RoyalQuest(royalNode);
                    royalQuests.Add(quest);
                }
            }

            // Загружаем данные о Коллекционных квестах
            var collListParentNode = questsNode.Element("collections");
            if (collListParentNode != null)
            {
                var collNodes = collListParentNode.Elements("collection");
                foreach (var collNode in collNodes)
                {
                    var quest = new CollectionQuest(collNode);
                    // Dictionary.Add throws if two collection nodes share a machineAsset, so each
                    // machine has at most one collection quest.
                    collectionQuests.Add(quest.machineAsset, quest);
                }
            }
        }

        public int GetNumPendingRoyalQuests()
        {
            int count = 0;
            foreach (var quest in royalQuests)
            {
                count += quest.GetPending(gm);
            }

            return count;
        }

        public int GetNumPendingInGameQuests()
        {
            // In-game quests never count as pending, so this adds 0 to the total.
            return 0;
        }

        public int GetNumPendingCollectionlQuests()
        {
            int count = 0;

            foreach (var quest in collectionQuests.Values)
            {
                count += quest.GetPending(gm);
            }

            return count;
        }

        /// <summary>
        /// Total over the three kinds of quest; the in-game part always adds 0.
        /// </summary>
        public int GetNumPendingQuests()
        {
            int numPending = GetNumPendingRoyalQuests();
            numPending += GetNumPendingInGameQuests();
            numPending += GetNumPendingCollectionlQuests();

            return numPending;
        }

        public int GetNumDoneQuests()
        {
            // Each claimed level counts as one done quest, so a royal quest with 2 claimed levels
            // adds 2.
            int result = 0;
            foreach (var quest in royalQuests)
            {
                result += quest.ClaimedLevel;
            }

            foreach (var quest in collectionQuests.Values)
            {
                result += quest.ClaimedLevel;
            }

            return result;
        }

        public void IncActualCollectionQuest(int assNum)
        {
            // The indexer throws KeyNotFoundException when no collection quest exists for assNum.
            var quest = collectionQuests[assNum];

            // Progress is capped at needed, so calls after the collection is full change nothing.
            if (quest.collected < quest.needed)
            {
                quest.collected += 1;
            }
        }

        public bool IsCollectionDone(int assNum)
        {
            var quest = collectionQuests[assNum];

            // Delegates to the collection quest's parameterless IsDone.
            return quest.IsDone();
        }

        #endregion
    }
}
