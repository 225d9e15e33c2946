/*
 * Parses a list of the user's tournaments into UserTournamentInfo entries and keeps only the ones
 * marked valid.
 */
#region

using System.Collections.Generic;
using System.Xml.Linq;

#endregion

namespace RenteNix
{
    public class XMLResultUserTournamentsList : XMLResult
    {
        public List<UserTournamentInfo> tournaments = new List<UserTournamentInfo>();


        public XMLResultUserTournamentsList(string ctext) : base(ctext)
        {
        }

        protected override bool ParseOthers(XElement xel)
        {
            base.ParseOthers(xel);
            var listNode = xel.Element("tournaments");
            // Without a tournaments node the parse fails, while an empty node succeeds with an
            // empty list.
            if (listNode == null)
            {
                return false;
            }


            var tourNodes = listNode.Elements("tournament");
            foreach (var tNode in tourNodes)
            {
                var tInfo = new UserTournamentInfo(tNode);
                // Entries whose IsValid is false are dropped rather than failing the parse.
                if (tInfo.IsValid)
                {
                    tournaments.Add(tInfo);
                }
            }

            return true;
        }
    }
}
