// Part of the stand-in for the game's server: an in-app product of its table (products.xml).
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace GameServer
{
	public class Product
	{
		public string Id { get; private set; }
		public int Coins { get; private set; }
		public float Price { get; private set; }

		public static Dictionary<string, Product> Load(string path)
		{
			var products = new Dictionary<string, Product>();
			foreach (XElement x in XDocument.Load(path).Root.Elements("product"))
			{
				var p = new Product
				{
					Id = (string)x.Attribute("id"),
					Coins = (int)x.Attribute("coins"),
					Price = float.Parse((string)x.Attribute("price") ?? "0", CultureInfo.InvariantCulture)
				};
				products[p.Id] = p;
			}
			return products;
		}
	}
}
