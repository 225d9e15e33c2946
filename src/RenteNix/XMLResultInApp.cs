/*
 * Parses the response to an in-app product request into obscured fields. ParseOthers requires uid,
 * token, itemId, a non-zero def price and type, and returns false at the first one that is
 * missing. tid, hm and status are optional.
 */
#region

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Xml.Linq;

#endregion

namespace RenteNix
{
    /**
	 * Result of in-app product request
	 */

    public class XMLResultInApp : XMLResult
    {
        public XMLResultInApp(string ctext) : base(ctext)
        {
        }


        #region -------------------- VARIABLES -------------------- // Variables

        public ObscuredString userId { get; private set; }
        public ObscuredString token { get; private set; }
        public ObscuredString itemId { get; private set; }
        public ObscuredFloat defaultPrice { get; private set; }
        public ObscuredString type { get; private set; }
        public ObscuredInt hm { get; private set; }
        public ObscuredInt status { get; private set; }
        public ObscuredString tournamentId { get; private set; }

        #endregion

        #region -------------------- PROTECTED -------------------- // Protected

        protected override bool ParseOthers(XElement xel)
        {
            // The return value of the base parse is ignored; only the checks below decide the
            // result.
            base.ParseOthers(xel);

            userId = xel.ChildStringValue("uid");
            if (string.IsNullOrEmpty(userId))
            {
                // Fields read before a failed check stay set when false is returned.
                return false;
            }

            // получаем токен
            token = xel.ChildStringValue("token");
            if (string.IsNullOrEmpty(token))
            {
                return false;
            }

            // получаем айтем ID
            itemId = xel.ChildStringValue("itemId");
            if (string.IsNullOrEmpty(itemId))
            {
                return false;
            }


            // получаем дефолтную цену
            defaultPrice = xel.ChildFloatValue("def");
            // A missing or zero def counts as absent; Mathf.Approximately compares with a small
            // tolerance instead of using ==.
            if (Mathf.Approximately(defaultPrice, 0))
            {
                return false;
            }

            // получаем тип
            type = xel.ChildStringValue("type");
            if (string.IsNullOrEmpty(type))
            {
                return false;
            }

            // These three are not checked, and status defaults to 1 when absent.
            tournamentId = xel.ChildStringValue("tid");
            hm = xel.ChildIntValue("hm");
            status = xel.ChildIntValue("status", 1);


            return true;
        }

        #endregion
    }
}
