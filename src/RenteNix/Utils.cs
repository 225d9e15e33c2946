/*
 * Static helpers for the game: text for coin amounts and counts, trigonometry in degrees,
 * Unix-time conversion, preferences through Storage, config loading from Resources, scene lookups
 * by tag or name, local reminder notifications and analytics events. No helper keeps state of its
 * own; the preference helpers and the notification switch read or write Storage.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

namespace RenteNix
{
	public static class Utils
	{
		// The coin sign in front of coin amounts.
		public const string CoinSign = "$";

		public static string GetNumber(this int value)
		{
			return GetNumber((long)value);
		}

		public static string GetNumber(this long value)
		{
			// N0 with the invariant culture always uses commas and no decimals: 1234567 gives
			// "1,234,567" on any device locale.
			return value.ToString("N0", CultureInfo.InvariantCulture);
		}

		public static string GetNumberWithSign(this int value)
		{
			return GetNumberWithSign((long)value);
		}

		public static string GetNumberWithSign(this long value)
		{
			// The minus goes in front of the sign: -1500 gives "-$1,500".
			return value < 0 ? "-" + CoinSign + GetNumber(-value) : CoinSign + GetNumber(value);
		}

		// Short form for big counts, rounded down: 999, 1.2K, 35K, 4.5M, 1.2B.
		public static string GetBigNumberText(long value)
		{
			string[] units = { "", "K", "M", "B" };
			double v = value;
			int u = 0;
			// Divides by 1000 per unit and stops at B, so 5,000,000,000,000 stays "5000B". For
			// 35600: v becomes 35.6 and u becomes 1.
			while (Math.Abs(v) >= 1000 && u < units.Length - 1)
			{
				v /= 1000;
				u++;
			}
			// Values of 10 or more keep no decimals and smaller ones keep one, both cut toward
			// zero: 35.6 gives "35K", 1.25 gives "1.2", and -1250 gives "-1.2K".
			v = Math.Abs(v) >= 10 ? Math.Truncate(v) : Math.Truncate(v * 10) / 10;
			return v.ToString("0.#", CultureInfo.InvariantCulture) + units[u];
		}

		public static int RoundToNumber(int value, int step)
		{
			// A step of zero or less returns value unchanged. Mathf.RoundToInt rounds .5 to the
			// even number, so 250 with step 100 gives 2.5, then 2, then 200, while 350 gives 400.
			return step <= 0 ? value : Mathf.RoundToInt(value / (float)step) * step;
		}

		public static float Sin(float degrees)
		{
			return Mathf.Sin(degrees * Mathf.PI / 180f);
		}

		public static float Cos(float degrees)
		{
			return Mathf.Cos(degrees * Mathf.PI / 180f);
		}

		public static DateTime TimeStampToDateTime(double timestamp)
		{
			// The timestamp is in seconds since 1970 UTC, and the result is in the device's local
			// time.
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp).ToLocalTime();
		}

		public static bool GetBoolPref(string key, bool def = false)
		{
			return Storage.GetBool(key, def);
		}

		public static void SetBoolPref(string key, bool value)
		{
			Storage.SetBool(key, value);
		}

		// DateTimes are kept as ticks; a missing one reads as DateTime.MinValue.
		public static DateTime GetDateTimePref(string key)
		{
			// The stored value is a tick count, so the fallback of MinValue.Ticks reads back as
			// DateTime.MinValue.
			return new DateTime(Storage.GetLong(key, DateTime.MinValue.Ticks));
		}

		public static void SetDateTimePref(string key, DateTime value)
		{
			Storage.SetLong(key, value.Ticks);
		}

		// The who argument names the asker (a free-coins row) for logs only.
		public static bool IsOffline(string who = null)
		{
			return Application.internetReachability == NetworkReachability.NotReachable;
		}

		public static XDocument LoadConfigXML(string name)
		{
			return XDocument.Parse(Resources.Load<TextAsset>("Configs/" + name).text);
		}

		public static T FindComponentByObjectTag<T>(string tag) where T : Component
		{
			var go = GameObject.FindWithTag(tag);
			return go ? go.GetComponent<T>() : null;
		}

		public static T GetComponentFromObject<T>(string objectName) where T : Component
		{
			var go = GameObject.Find(objectName);
			return go ? go.GetComponent<T>() : null;
		}

		public static void SetNotification(string title, string message, int minutes, int id)
		{
			// Cancelling the id first means that scheduling it again replaces the pending reminder
			// instead of adding a second one.
			LocalNotification.CancelNotification(id);
			// Minutes are turned into seconds as a long.
			LocalNotification.SendNotification(id, minutes * 60L, title, message);
		}

		// Reminders scheduled whenever the game goes to the background, unless notifications are off.
		public static void SetStartNotifications()
		{
			// The setting defaults to true, so reminders are on until the player turns them off.
			if (!GetBoolPref("settings_notifications", true))
				return;
			// The reminders use fixed ids 1 and 2, due after one day and after three days. Each
			// call replaces both.
			SetNotification(Application.productName, "Your daily bonus is waiting!", 24 * 60, 1);
			SetNotification(Application.productName, "Come back and spin again!", 3 * 24 * 60, 2);
		}

		public static void CancalAllNotifications()
		{
			LocalNotification.CancelAllNotifications();
		}

		public static void GoogleAnalyticFirstPassEvent(string eventName)
		{
			GoogleAnalyticsV3.instance.LogEvent(new EventHitBuilder().SetEventCategory("FirstPass").SetEventAction(eventName));
		}

		public static void GoogleAnalyticsFCBShareHit(object param)
		{
			GoogleAnalyticsV3.instance.LogEvent(new EventHitBuilder().SetEventCategory("Facebook").SetEventAction("Share").SetEventLabel(param != null ? param.ToString() : string.Empty));
		}
	}
}
