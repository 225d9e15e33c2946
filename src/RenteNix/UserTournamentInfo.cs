#region

using System.Xml.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

#endregion

namespace RenteNix
{
    public class UserTournamentInfo : TournamentInfo
    {
        /// <summary>
        /// TournamentInfo's constructor calls the virtual Load, so the override below runs during
        /// construction.
        /// </summary>
        public UserTournamentInfo(XElement xel) : base(xel)
        {
        }

        public ObscuredInt tournamentWin { get; private set; }
        public ObscuredBool hasWin { get; private set; }
        public ObscuredDouble lastUpdate { get; private set; } // время последнего баланса юзера до апдейта

        /// <summary>
        /// Base Load runs first. Start, finish, remaining, points, position, userCount and win are
        /// then overwritten from user-specific node names such as "tournamentStart", "usersCount"
        /// and "prize".
        /// </summary>
        public override void Load(XElement xel)
        {
            // общие данные о турнире
            base.Load(xel);
            // юзерские данные о турнире
            start = xel.ChildDoubleValue("tournamentStart");

            finish = xel.ChildDoubleValue("tournamentFinish");
            remaining = xel.ChildIntValue("tournamentRemaining");
            lastUpdate = xel.ChildDoubleValue("lastUpdate");

            // сколько выйграли
            tournamentWin = xel.ChildIntValue("tournamentWin", 0);

            // кол-во очков юзера
            points = xel.ChildIntValue("points", 0);
            // номер позиции юзера в турнире
            position = xel.ChildIntValue("position");


            userCount = xel.ChildIntValue("usersCount");
            // получает ли приз или нет ? (если 0 - не получает, поидее 1 - будет получать приз)
            hasWin = xel.ChildIntValue("hasWin", 0) == 1;
            // сколько он выйграет если получит приз
            win = xel.ChildIntValue("prize");


            IsValid = true;
        }
    }
}
