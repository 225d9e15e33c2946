/*
 * Parses one machine's XML config into its slot count, tournament clock position, multiplier
 * sprite names, feature flags, special symbols and weighted plain symbols. The constructor reads
 * all of it once, then normalizes the plain symbol weights by calling RefreshSymbolProbabilities
 * with no weak symbols. Later calls rebuild symbolProbabilities with some leading symbols
 * reweighted, so the map sums to 1 whenever the total weight is positive. The feature flag
 * properties read the kept flags element again on each access.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

namespace RenteNix
{
	// A machine's own config (machine<asset>): reels, features, special and plain symbols.
	public class MachineConfig
	{
		public int NumberOfSlots { get; private set; }
		public Vector3 TournamentClockPos;
		public string[] multiplikatorSprites;
		public Dictionary<char, SpecialItem> specialItems = new Dictionary<char, SpecialItem>();
		// Plain symbols with their base weights; the first ones are the weak (low paying) ones.
		public List<KeyValuePair<char, float>> symbols = new List<KeyValuePair<char, float>>();
		// Chance of each plain symbol per reel stop, rebuilt by RefreshSymbolProbabilities.
		public Dictionary<char, float> symbolProbabilities = new Dictionary<char, float>();

		private XElement flags;

		public MachineConfig(XElement root)
		{
			NumberOfSlots = root.IntAttribute("slots");
			string clock = root.StringAttribute("tournamentClock");
			if (!string.IsNullOrEmpty(clock))
			{
				// The attribute holds three comma-separated floats, parsed with the invariant
				// culture, e.g. "1.5,-2,0" gives (1.5, -2, 0); fewer than three parts throws.
				var p = System.Array.ConvertAll(clock.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
				TournamentClockPos = new Vector3(p[0], p[1], p[2]);
			}
			string multi = root.StringAttribute("multiplikatorSprites");
			multiplikatorSprites = string.IsNullOrEmpty(multi) ? new string[0] : multi.Split(',');
			// A missing flags element is replaced by an empty one, so Flag never reads from a null
			// element.
			flags = root.Element("flags") ?? new XElement("flags");
			foreach (var xel in root.Elements("specialItems").Elements("item"))
			{
				var si = new SpecialItem(xel);
				specialItems[si.key] = si;
			}
			foreach (var xel in root.Elements("symbols").Elements("symbol"))
			{
				symbols.Add(new KeyValuePair<char, float>(xel.StringAttribute("key")[0], xel.FloatAttribute("weight", 1f)));
			}
			RefreshSymbolProbabilities(1f, 0);
		}

		public bool HasSuperWild { get { return Flag("superWild"); } }
		public bool HasMultiplikatorWild { get { return Flag("multiplikatorWild"); } }
		public bool HasMystery { get { return Flag("mystery"); } }
		public bool HasSpecialScatter { get { return Flag("specialScatter"); } }
		public bool HasCollectionItem { get { return Flag("collectionItem"); } }

		private bool Flag(string name)
		{
			return flags.IntAttribute(name) != 0;
		}

		// The weak symbols' weights are multiplied by weakCoefficient (above 1 = harder to win).
		public void RefreshSymbolProbabilities(float weakCoefficient, int weakSymbolsNumber)
		{
			float sum = 0f;
			symbolProbabilities.Clear();
			for (int i = 0; i < symbols.Count; i++)
			{
				// Example: weights 2, 2, 4 with weakSymbolsNumber 1 and coefficient 2 give 4, 2,
				// 4, a sum of 10, so the chances are 0.4, 0.2 and 0.4.
				float weight = symbols[i].Value * (i < weakSymbolsNumber ? weakCoefficient : 1f);
				symbolProbabilities[symbols[i].Key] = weight;
				sum += weight;
			}
			foreach (var key in new List<char>(symbolProbabilities.Keys))
			{
				symbolProbabilities[key] /= sum;
			}
		}
	}
}
