/*
 * Wraps the reply into a UserTournamentPositionInfo, and parsing always reports success.
 */
#region

using System.Xml.Linq;

#endregion

namespace RenteNix
{
    public class XMLResultUserTournamentPosition : XMLResult
    {
        public XMLResultUserTournamentPosition(string ctext) : base(ctext)
        {
        }


        public UserTournamentPositionInfo positionInfo { get; private set; }

        protected override bool ParseOthers(XElement xel)
        {
            base.ParseOthers(xel);
            // The whole result element is passed, so its children are read directly.
            positionInfo = new UserTournamentPositionInfo(xel);
            return true;
        }
    }
}
