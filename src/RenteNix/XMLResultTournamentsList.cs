/*
 * Lists the tournaments of a server answer after the base class has decrypted it and checked it
 * for errors.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace RenteNix
{
	// The running tournaments (/tournaments): root/tournaments/tournament*, only those on a known machine.
	public class XMLResultTournamentsList : XMLResult
	{
		public List<TournamentInfo> tournaments = new List<TournamentInfo>();

		public XMLResultTournamentsList(string ctext) : base(ctext)
		{
		}

		protected override bool ParseOthers(XElement xel)
		{
			var listNode = xel.Element("tournaments");
			if (listNode == null)
			{
				// With no tournaments element the whole answer counts as not OK. An empty element
				// is OK and gives an empty list.
				return false;
			}
			foreach (var tNode in listNode.Elements("tournament"))
			{
				var tInfo = new TournamentInfo(tNode);
				// Invalid entries are dropped one by one without failing the answer.
				if (tInfo.IsValid)
				{
					tournaments.Add(tInfo);
				}
			}
			return true;
		}
	}
}
