/*
 * Downloads a URL with WWW in a coroutine, reporting progress every frame, and writes the body to
 * the file only when there is no error and the content type is exactly "application/octet-stream".
 * onEnd gets true only after the file is written, and the final progress of 1 is reported only
 * then.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace RenteNix
{
	// Downloads a bundle file over WWW into a local file, reporting progress (0..1) and the result.
	public class BundleDownloader : MonoBehaviour
	{
		public void DownloadBundle(string url, string fileName, Action onStart, Action<float> onProgress, Action<bool> onEnd)
		{
			StartCoroutine(Download(url, fileName, onStart, onProgress, onEnd));
		}

		private IEnumerator Download(string url, string fileName, Action onStart, Action<float> onProgress, Action<bool> onEnd)
		{
			if (onStart != null)
				onStart();
			bool ok = false;
			using (var www = new WWW(url))
			{
				while (!www.isDone)
				{
					if (onProgress != null)
						onProgress(www.progress);
					yield return null;
				}
				string type;
				// The type must match exactly; a value with parameters, such as a charset after a
				// semicolon, is rejected as not a bundle.
				if (www.error == null && www.responseHeaders.TryGetValue("CONTENT-TYPE", out type) && type == "application/octet-stream")
				{
					try
					{
						// Creates the target folder first, so a file name in a new subfolder can
						// be written.
						Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
						File.WriteAllBytes(fileName, www.bytes);
						ok = true;
					}
					catch (IOException e)
					{
						// A write failure is logged and reported to onEnd as false.
						Debug.LogError("BundleDownloader: " + fileName + ": " + e.Message);
					}
				}
				else
				{
					Debug.LogError("BundleDownloader: " + url + ": " + (www.error ?? "not a bundle"));
				}
			}
			if (ok && onProgress != null)
				onProgress(1);
			if (onEnd != null)
				onEnd(ok);
		}
	}
}
