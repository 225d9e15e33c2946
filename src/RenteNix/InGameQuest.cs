/*
 * Quest type built from XML that adds nothing to Quest: its constructor and Load only defer to the
 * base.
 */
#region

using System.Xml.Linq;

#endregion

namespace RenteNix
{
    /**
	 * InGame Quest
	 */


    public class InGameQuest : Quest
    {
        public InGameQuest(XElement xel) : base(xel)
        {
        }

        public override void Load(XElement xel)
        {
            base.Load(xel);
        }
    }
}
