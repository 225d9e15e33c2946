// Stand-in for the Unity engine (UnityEngine): WWWForm, form fields posted url-encoded (multipart when there is binary data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		sealed class Field
		{
			internal string name;
			internal string value;
			internal byte[] data;
			internal string fileName;
			internal string mimeType;
		}

		readonly List<Field> fields = new List<Field>();
		readonly string boundary = "standin-" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value)
		{
			fields.Add(new Field { name = fieldName, value = value ?? "" });
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			AddBinaryData(fieldName, contents, null, null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			fields.Add(new Field { name = fieldName, data = contents ?? new byte[0], fileName = fileName ?? fieldName + ".dat", mimeType = mimeType ?? "application/octet-stream" });
		}

		bool Multipart
		{
			get { return fields.Exists(f => f.data != null); }
		}

		public Dictionary<string, string> headers
		{
			get
			{
				return new Dictionary<string, string>
				{
					{ "Content-Type", Multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" }
				};
			}
		}

		public byte[] data
		{
			get
			{
				if (!Multipart)
				{
					var parts = new List<string>();
					foreach (Field f in fields)
						parts.Add(WWW.EscapeURL(f.name) + "=" + WWW.EscapeURL(f.value));
					return Encoding.UTF8.GetBytes(string.Join("&", parts));
				}
				var ms = new MemoryStream();
				foreach (Field f in fields)
				{
					string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\""
						+ (f.data != null ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mimeType : "\r\nContent-Type: text/plain; charset=\"utf-8\"")
						+ "\r\n\r\n";
					Write(ms, Encoding.UTF8.GetBytes(head));
					Write(ms, f.data ?? Encoding.UTF8.GetBytes(f.value));
					Write(ms, Encoding.UTF8.GetBytes("\r\n"));
				}
				Write(ms, Encoding.UTF8.GetBytes("--" + boundary + "--\r\n"));
				return ms.ToArray();
			}
		}

		static void Write(Stream s, byte[] b)
		{
			s.Write(b, 0, b.Length);
		}
	}
}
