/*
 * Holds one tournament participant's uid, fcbId, name and points. The values are either parsed
 * from a user XML node or set directly through the four-argument constructor.
 */
using System.Xml.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

namespace RenteNix
{
    public class TournamentUserInfo : IXmlInfo
    {
        public TournamentUserInfo(XElement xel)
        {
            Load(xel);
        }


        // новый данные
        public TournamentUserInfo(string id, string fcbId, string nm, int pnts)
        {
            uid = id;
            this.fcbId = fcbId;
            name = nm;
            points = pnts;
        }


        #region -------------------- PROPERTIES -------------------- // Properties

        public ObscuredString uid { get; private set; }
        public ObscuredString fcbId { get; private set; }
        public ObscuredString name { get; private set; }
        public ObscuredInt points { get; private set; }

        #endregion

        #region -------------------- PUBLIC METHODS -------------------- // Public Methods

        public void Load(XElement xel)
        {
            uid = xel.ChildStringValue("uid");
            fcbId = xel.ChildStringValue("fcbid");
            // An empty fcbid becomes null, so after Load only a null check is needed for a missing
            // value.
            if (string.IsNullOrEmpty(fcbId))
            {
                fcbId = null;
            }

            name = xel.ChildStringValue("name");
            // Missing points read as 0.
            points = xel.ChildIntValue("points", 0);
        }

        #endregion
    }
}
