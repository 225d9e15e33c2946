using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

namespace RenteNix
{
	// A settings asset read once from Resources/Configs/<ConfigName>.xml: each child element of the root sets the
	// public field of the same name.
	public abstract class AutoSerializedAsset<T> : ScriptableObject where T : AutoSerializedAsset<T>
	{
		private static T asset;

		public static T Asset
		{
			get
			{
				if (asset == null)
				{
					asset = CreateInstance<T>();
					asset.Load(Utils.LoadConfigXML(asset.ConfigName).Root);
				}
				return asset;
			}
		}

		protected abstract string ConfigName { get; }

		protected virtual void Load(XElement root)
		{
			foreach (var el in root.Elements())
			{
				FieldInfo f = GetType().GetField(el.Name.LocalName, BindingFlags.Public | BindingFlags.Instance);
				if (f != null)
					f.SetValue(this, Convert.ChangeType(el.Value.Trim(), f.FieldType, CultureInfo.InvariantCulture));
			}
		}
	}
}
