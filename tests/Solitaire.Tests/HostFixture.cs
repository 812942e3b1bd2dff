using System;
using System.IO;
using System.Reflection;
using Buttons2D;
using CardGame;
using DataLinks;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one world in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solitaire.Tests
{
	/// <summary>
	/// Gives each test a fresh stand-in world with its own PlayerPrefs file and quiet output.
	/// </summary>
	public abstract class HostFixture : IDisposable
	{
		protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "solitaire-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		protected readonly StringWriter output = new StringWriter();

		protected HostFixture()
		{
			Host.Out = output;
			Host.PrefsPath = prefsPath;
			Restart();
		}

		/// <summary>
		/// A fresh program run on the same PlayerPrefs file: a new world, and the scripts' statics and
		/// the DataLinks stand-in start empty too.
		/// </summary>
		protected static void Restart()
		{
			Host.Reset();
			CardSpot.spots = null;
			foreach (string list in new[] { "buttons", "addButtons", "removeButtons" })
				typeof(Button2DManager).GetField(list, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, null);
			DataLink.Reset();
			DataLink.internetActive = true;
		}

		public virtual void Dispose()
		{
			Host.Out = Console.Out;
			if (File.Exists(prefsPath))
				File.Delete(prefsPath);
		}
	}
}
