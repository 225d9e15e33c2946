/*
 * Parses a user's tournament position reply. It reads the inherited tournament and user fields,
 * plus final results, current position and score, a refresh interval, neighbouring users, the top
 * three and the prize list. Load runs from the TournamentInfo constructor through the override
 * chain and calls base.Load first, so the shared fields are filled before the extra ones. Any
 * optional section that is absent leaves its fields at default or its list empty.
 */
#region

using System.Collections.Generic;
using System.Xml.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

#endregion

namespace RenteNix
{
    public class UserTournamentPositionInfo : UserTournamentInfo
    {
        /// <summary>
        /// Field initializers run before the base constructor calls Load, so these lists exist when
        /// Load adds to them.
        /// </summary>
        public List<TournamentUserInfo> usersUp = new List<TournamentUserInfo>();
        public List<TournamentUserInfo> usersDown = new List<TournamentUserInfo>();
        public List<TournamentUserInfo> top3Users = new List<TournamentUserInfo>();
        public List<int> prizes = new List<int>();


        public UserTournamentPositionInfo(XElement xel) : base(xel)
        {
        }

        public ObscuredBool tournamentComplete { get; private set; } // закончен ли турнир
        public ObscuredInt endPosition { get; private set; } // финишная позиция
        public ObscuredInt endPrize { get; private set; } // финишный приз
        public ObscuredInt endPoints { get; private set; } // финишное кол-во очков = points

        public ObscuredInt actPosition { get; private set; } // текущая позиция
        public ObscuredInt actScore { get; private set; } // текущие очки

        public ObscuredInt timeLimit { get; private set; } // как часто обновлять информацию в минутах

        public override void Load(XElement xel)
        {
            // общие данные от UserTournamentInfo
            base.Load(xel);
            // отдельные данные в UserTournamentPositionInfo

            tournamentComplete = false;
            // Only the presence of an end element marks the tournament as finished. Its children
            // default to 0 when missing, and without the element the end values stay at default.
            var complelteNode = xel.Element("end");
            if (complelteNode != null)
            {
                tournamentComplete = true;

                endPosition = complelteNode.ChildIntValue("position", 0);
                endPrize = complelteNode.ChildIntValue("prize", 0);
                endPoints = complelteNode.ChildIntValue("points", 0);
            }

            actPosition = xel.ChildIntValue("pos", 0);
            // Reads the same points child that the base Load already reads into points.
            actScore = xel.ChildIntValue("points", 0);
            // Defaults to 5 when timeLimit is absent.
            timeLimit = xel.ChildIntValue("timeLimit", 5);


            var usersUpNode = xel.Element("usersUp");
            if (usersUpNode != null)
            {
                // подгружаем юзеров на два три места сверху
                var userNodes = usersUpNode.Elements("user");
                // Users are kept in document order, and each node is parsed by TournamentUserInfo.
                foreach (var userNode in userNodes)
                {
                    var userInfo = new TournamentUserInfo(userNode);
                    usersUp.Add(userInfo);
                }
            }

            // подгружаем юзеров на два три места снизу
            var usersDownNode = xel.Element("usersDown");
            if (usersDownNode != null)
            {
                var userNodes = usersDownNode.Elements("user");
                foreach (var userNode in userNodes)
                {
                    var userInfo = new TournamentUserInfo(userNode);
                    usersDown.Add(userInfo);
                }
            }

            // подгружаем юзеров на Топ3 позиции
            var top3UsersNode = xel.Element("top3Users");
            if (top3UsersNode != null)
            {
                var userNodes = top3UsersNode.Elements("user");
                foreach (var userNode in userNodes)
                {
                    var userInfo = new TournamentUserInfo(userNode);
                    top3Users.Add(userInfo);
                }
            }


            var allPrizesNode = xel.Element("allPrizes");
            if (allPrizesNode != null)
            {
                var prizeNodes = allPrizesNode.Elements("prize");
                foreach (var prizeNode in prizeNodes)
                {
                    // One prize per prize node, in document order; a node with no win child adds
                    // 0.
                    prizes.Add(prizeNode.ChildIntValue("win", 0));
                }
            }
        }
    }
}
