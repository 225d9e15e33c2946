/*
 * Reads the final position and prize from a tournament win reply.
 */
#region

using System.Xml.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

#endregion

namespace RenteNix
{
    /**
	 * Tournament win points
	 */

    public class XMLResultTournamentWin : XMLResult
    {
        public XMLResultTournamentWin(string ctext) : base(ctext)
        {
        }

        public ObscuredInt position { get; private set; }
        public ObscuredInt prize { get; private set; }

        protected override bool ParseOthers(XElement xel)
        {
            base.ParseOthers(xel);
            // A missing position or prize reads as -111 rather than 0, and parsing always reports
            // success.
            position = xel.ChildIntValue("position", -111);
            prize = xel.ChildIntValue("prize", -111);

            return true;
        }
    }
}
