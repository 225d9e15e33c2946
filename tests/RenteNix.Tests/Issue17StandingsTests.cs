/*
 * Checks that the profile's standings show every row of the server's answer even when the game's
 * thread is starved: the opens run on a thread that, with every other thread of the process, is
 * pinned to one CPU at the lowest priority. The libc calls act on Linux thread ids read from
 * /proc/self/task, so the test needs libc and procfs. OnBusyCore saves the affinity mask before
 * and gives it back to every thread afterwards, also when the body throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using Xunit;

namespace RenteNix.Tests
{
	public class Issue17StandingsTests
	{
		[DllImport("libc")] static extern int sched_getaffinity(int tid, IntPtr size, ref ulong mask);
		[DllImport("libc")] static extern int sched_setaffinity(int tid, IntPtr size, ref ulong mask);
		[DllImport("libc")] static extern int setpriority(int which, int who, int prio);
		[DllImport("libc")] static extern int gettid();

		/// <summary>
		/// Sets the mask on each thread that exists at the call; size 8 is the byte size of the one
		/// ulong mask, so only the first 64 CPUs can be named.
		/// </summary>
		static void PinThreads(ulong mask)
		{
			foreach (string task in Directory.GetDirectories("/proc/self/task"))
			{
				ulong m = mask;
				sched_setaffinity(int.Parse(Path.GetFileName(task)), (IntPtr)8, ref m);
			}
		}

		// As on a busy phone: all threads share one core and the game's thread runs last, so the server's answer
		// is often in before the game's next step (the request's callback must still wait for the next frame).
		static void OnBusyCore(Action play)
		{
			ulong all = 0;
			// Thread id 0 means the calling thread; its mask is the one restored at the end.
			sched_getaffinity(0, (IntPtr)8, ref all);
			var game = new Thread(() =>
			{
				PinThreads(1);
				// Nice value 19 is the lowest priority; given a thread id from gettid it applies
				// to that thread only.
				setpriority(0, gettid(), 19);
				play();
			});
			try
			{
				game.Start();
				game.Join();
			}
			finally
			{
				// Pins every thread, including any started meanwhile, back to the saved mask.
				PinThreads(all);
			}
		}

		[Fact]
		public void StandingsAlwaysShowTheAnswersRows()
		{
			using (var run = new GameRun(() =>
			{
				PlayerPrefs.SetString("playerName", "Tester");
				PlayerPrefs.SetInt("level", 12);
				PlayerPrefs.SetString("newDailyBonusDate", DateTime.Now.Ticks.ToString());
				PlayerPrefs.SetInt("gameRated", 1);
			}))
			{
				// Twelve rivals plus the player give the 13 rows expected on each of the three
				// opens.
				for (int i = 1; i <= 12; i++)
					run.Server.SetLeaguePoints("rival" + i, i * 100);
				run.Wait(5);
				int[] rows = new int[3];
				bool mine = true;
				OnBusyCore(() =>
				{
					for (int open = 0; open < rows.Length; open++)
					{
						run.Send("windows/profile", "HideWindow");
						run.Tap("homeController/playerInfoButton");
						run.Wait(2);
						var loaded = run.Find("windows/profile/page2/leaguePositionItems")
							.GetComponentsInChildren<ProfileLeaguePositionItem>(true).Where(r => r.loaded).ToList();
						rows[open] = loaded.Count;
						mine &= loaded.Any(r => r.nameText.text == "Tester");
					}
				});
				Assert.Equal(new[] { 13, 13, 13 }, rows);
				Assert.True(mine);
			}
		}
	}
}
