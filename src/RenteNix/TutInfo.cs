using System;
using System.Xml.Linq;

namespace RenteNix
{
	// One tutorial step of the tutorial config. Home steps point at the object tagged `id`, game
	// steps at the object tagged `clickObject` (or `id`).
	public class TutInfo
	{
		public string id;
		public TutorialMode mode;
		// The first player level the step shows at.
		public int level;
		// The window that must be open for the step; empty = no window may be open.
		public string window;
		public string clickObject;
		public bool clickEnd;
		public bool wannaHighlight;
		public int group;
		public float xDiff;
		public float yDiff;
		public float qyDiff;
		public int dir;
		public string text;
		public string firstPass;

		public TutInfo(XElement xel)
		{
			id = xel.StringAttribute("id");
			mode = (TutorialMode)Enum.Parse(typeof(TutorialMode), xel.StringAttribute("mode"));
			level = xel.IntAttribute("level");
			window = xel.StringAttribute("window");
			clickObject = xel.StringAttribute("clickObject");
			clickEnd = xel.IntAttribute("clickEnd") != 0;
			wannaHighlight = xel.IntAttribute("highlight") != 0;
			group = xel.IntAttribute("group");
			xDiff = xel.FloatAttribute("xDiff", 0f);
			yDiff = xel.FloatAttribute("yDiff", 0f);
			qyDiff = xel.FloatAttribute("qyDiff", 0f);
			dir = xel.IntAttribute("dir");
			text = xel.StringAttribute("text");
			firstPass = xel.StringAttribute("firstPass");
		}

		public string TargetTag
		{
			get { return string.IsNullOrEmpty(clickObject) ? id : clickObject; }
		}

		// A seen step stays seen: Tutorial stores "tut_<id>" when the step goes away.
		public bool Seen
		{
			get { return Storage.GetBool("tut_" + id, false); }
		}
	}
}
