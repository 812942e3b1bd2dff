using System;
using System.IO;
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
			Host.Reset();
		}

		public virtual void Dispose()
		{
			Host.Out = Console.Out;
			if (File.Exists(prefsPath))
				File.Delete(prefsPath);
		}
	}
}
