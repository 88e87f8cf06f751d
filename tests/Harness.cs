// Each test starts the engine stand-in afresh, with its own data folder; tests run one at a time.
using System;
using System.Collections;
using System.Reflection;
using Library.Scripts.Utils;
using System.IO;
using FlipFlopHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FlipFlop.Tests
{
	public abstract class Harness : IDisposable
	{
		protected readonly string data = Path.Combine(Path.GetTempPath(), "flipflop-test-" + Guid.NewGuid().ToString("N"));

		protected Harness()
		{
			Environment.SetEnvironmentVariable("FLIPFLOP_DATA", data);
			foreach (string name in new[] { "FLIPFLOP_LANGUAGE", "FLIPFLOP_SCREEN", "FLIPFLOP_WWW_ROOT", "FLIPFLOP_TEXT_SIZE" })
				Environment.SetEnvironmentVariable(name, null);
			EngineHost.Reset();
			NewProcess();
		}

		// A new start is a new app process: the SDK bridge's static callbacks and the prefs listeners start empty.
		static void NewProcess()
		{
			UnityHelper.OnAdsSucceed = null;
			UnityHelper.OnAdsFailed = null;
			UnityHelper.OnPurchaseSucceed = null;
			UnityHelper.OnPurchaseFailed = null;
			((IDictionary)typeof(EventPrefs).GetField("listeners", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		}

		// Starts the host as a player would: the Loader scene, then Main.
		protected void Launch(float seconds = 10f)
		{
			NewProcess();
			Commands.Start();
			Run("wait " + seconds);
		}

		protected string Run(string command)
		{
			string output = Commands.Run(command);
			Assert.DoesNotContain("error:", output);
			return output;
		}

		public void Dispose()
		{
			EngineHost.Reset();
			Environment.SetEnvironmentVariable("FLIPFLOP_DATA", null);
			try {
				Directory.Delete(data, true);
			} catch (IOException) {
			}
		}
	}
}
