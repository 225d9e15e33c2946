/*
 * Reads the store's coin packs and its level coefficient entries from XML, sorts the coefficients
 * by their first level, and finds items by id.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace RenteNix
{
	// The coin packs of the store config and the coin coefficient per player level.
	public class Store
	{
		public class StoreItem
		{
			public string id;
			public int coins;
			public float price;
		}

		public List<StoreItem> items = new List<StoreItem>();

		// Key = the first level the coefficient applies to.
		private List<KeyValuePair<int, float>> levelCoefficients = new List<KeyValuePair<int, float>>();

		public Store(XElement root)
		{
			foreach (var xel in root.Elements("item"))
			{
				items.Add(new StoreItem { id = xel.StringAttribute("id"), coins = xel.IntAttribute("coins"), price = xel.FloatAttribute("price", 0f) });
			}
			foreach (var xel in root.Elements("level"))
			{
				levelCoefficients.Add(new KeyValuePair<int, float>(xel.IntAttribute("from"), xel.FloatAttribute("coef", 1f)));
			}
			// With the entries sorted, GetLevelCoefficient ends on the entry with the highest
			// first level the player has reached.
			levelCoefficients.Sort((a, b) => a.Key.CompareTo(b.Key));
		}

		public StoreItem GetItem(string id)
		{
			return items.Find(i => i.id == id);
		}

		public float GetLevelCoefficient(int level)
		{
			float coef = 1f;
			// Example: entries from 1 with coef 1.5 and from 10 with coef 2 give 1 below level 1,
			// 1.5 for levels 1 to 9 and 2 from level 10 on.
			foreach (var lc in levelCoefficients)
			{
				if (level >= lc.Key)
				{
					coef = lc.Value;
				}
			}
			return coef;
		}
	}
}
