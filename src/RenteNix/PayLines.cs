using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace RenteNix
{
	// A machine's pay lines (the row on each reel) and win patterns.
	public class PayLines
	{
		public List<int[]> Lines = new List<int[]>();
		public List<WinPattern> WinPatterns = new List<WinPattern>();

		public PayLines(XElement root)
		{
			foreach (var xel in root.Elements("paylines").Elements("line"))
			{
				Lines.Add(Array.ConvertAll(xel.StringAttribute("rows").Split(','), int.Parse));
			}
			foreach (var xel in root.Elements("winPatterns").Elements("pattern"))
			{
				WinPatterns.Add(new WinPattern(xel));
			}
		}
	}
}
