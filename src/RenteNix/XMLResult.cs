using System;
using System.Xml.Linq;

namespace RenteNix
{
	// A server answer: decrypts and parses the text; IsOK when it parsed, has no <error> and ParseOthers accepts it.
	public class XMLResult
	{
		public bool IsOK { get; private set; }
		public XElement Root { get; private set; }
		public string Error { get; private set; }

		public XMLResult(string ctext)
		{
			string text = string.IsNullOrEmpty(ctext) ? null : new Crypt().GetDecrypted(ctext);
			if (text == null)
			{
				Error = "no answer";
				return;
			}
			try
			{
				Root = XDocument.Parse(text).Root;
			}
			catch (Exception e)
			{
				Error = e.Message;
				return;
			}
			Error = Root.ChildStringValue("error");
			IsOK = Error == null && ParseOthers(Root);
		}

		protected virtual bool ParseOthers(XElement xel)
		{
			return true;
		}
	}
}
