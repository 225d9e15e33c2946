using System;
using System.Collections;
using System.Text;
using BestHTTP;
using RenteNix;
using UnityEngine;

namespace Assets.Scripts.GlobalMachine
{
	// Server requests: a POST with the crypted query in the form field "data".
	public class HTTP : MonoBehaviour
	{
		// "ver=2&uid=<uid>" followed by the given name/value pairs, values URL-escaped.
		public static string Query(string uid, params object[] pairs)
		{
			var sb = new StringBuilder("ver=" + GameManagerStatics.hitVersion + "&uid=" + WWW.EscapeURL(uid ?? string.Empty));
			for (int i = 0; i + 1 < pairs.Length; i += 2)
				sb.Append("&").Append(pairs[i]).Append("=").Append(WWW.EscapeURL(Convert.ToString(pairs[i + 1])));
			return sb.ToString();
		}

		// onAnswer gets the (still crypted) answer text, or null when the server cannot be reached or answers non-200.
		public static IEnumerator Post(string url, string query, Action<string> onAnswer)
		{
			var request = new HTTPRequest(new Uri(url), HTTPMethods.Post);
			request.AddField("data", new Crypt().GetCrypted(query));
			request.Send();
			yield return request;
			var response = request.Response;
			onAnswer(response != null && response.StatusCode == 200 ? response.DataAsText : null);
		}
	}
}
