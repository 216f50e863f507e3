using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using System.Threading;
using StandIn;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Cybebex.Tests
{
	/// <summary>The stand-in back-end for the whole run; http_proxy points the app's fixed host names at it.</summary>
	public sealed class Backend : IDisposable
	{
		public readonly Host Host = StandInServer.Start (0, 0);

		public Backend ()
		{
			Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + Host.HttpPort);
			// Closed phones keep threads of the shared pool waiting; a later phone's work (a 2 s connect probe) must not wait for the pool to grow.
			ThreadPool.SetMinThreads (256, 256);
		}

		public void Dispose () => Host.Dispose ();
	}

	[CollectionDefinition ("app")]
	public class AppCollection : ICollectionFixture<Backend> { }

	/// <summary>The jobs' tests: their phones are driven against the run's back-end.</summary>
	[Collection ("app")]
	public abstract class JobTests
	{
		protected readonly Backend backend;

		protected JobTests (Backend backend) => this.backend = backend;

		/// <summary>A phone begun behind the licence gate with the user's configuration (and settings KEY=value), started until its tabs show.</summary>
		protected TestPhone Started (string user, params string[] settings)
		{
			var phone = new TestPhone ();
			phone.Install (backend.Host.ConfigZip (user, settings));
			phone.Start ();
			phone.DoUntil ("wait 500", "[tabs]");
			return phone;
		}

		/// <summary>The list row that shows the text.</summary>
		protected static string RowOf (string screen, string text) =>
			Regex.Matches (screen.Substring (0, screen.IndexOf (text)), @"\brow (\d+)").Last ().Groups [1].Value;

		/// <summary>Taps the popup item with the label (its button, beside the label).</summary>
		protected static string Press (TestPhone phone, string screen, string label) =>
			phone.Do ("tap but_" + Regex.Match (screen, "#text_(\\d+_\\d+) \"" + Regex.Escape (label) + "\"").Groups [1].Value);

		/// <summary>Waits until the condition holds, or 20 s at the most.</summary>
		protected static bool Until (Func<bool> condition)
		{
			for (var end = DateTime.UtcNow.AddSeconds (20); !condition () && DateTime.UtcNow < end;)
				Thread.Sleep (200);
			return condition ();
		}
	}

	/// <summary>
	/// A stand-in phone with a new storage folder, in a load context of its own: the app's statics start afresh, as
	/// a new process would on a phone. It is driven only through the device's own commands.
	/// </summary>
	public sealed class TestPhone : IDisposable
	{
		sealed class Process : AssemblyLoadContext
		{
			public Process () : base ("phone") { }

			protected override Assembly Load (AssemblyName name)
			{
				string path = Path.Combine (AppContext.BaseDirectory, name.Name + ".dll");
				return name.Name != "Cybebex.Tests" && name.Name != "Server" && !name.Name.StartsWith ("xunit") && File.Exists (path)
					? LoadFromAssemblyPath (path) : null;
			}
		}

		readonly Process process = new Process ();
		readonly object phone;
		public readonly string Storage;

		/// <summary>A new phone process; with storage, on the storage folder of an earlier one (the app started again).</summary>
		public TestPhone (string storage = null)
		{
			Storage = storage ?? Path.Combine (Path.GetTempPath (), "cybebex-phone-" + Guid.NewGuid ().ToString ("N"));
			using (process.EnterContextualReflection ())
				phone = Activator.CreateInstance (process.LoadFromAssemblyName (new AssemblyName ("Device")).GetType ("Device.Phone"), Storage);
		}

		object Call (string method, params object[] args)
		{
			using (process.EnterContextualReflection ())
				return phone.GetType ().GetMethod (method).Invoke (phone, args);
		}

		public string Start () => (string) Call ("Start");

		public string Do (string command) => (string) Call ("Do", command);

		/// <summary>Runs commands until the screen shows the text, or gives the last screen after the time.</summary>
		public string DoUntil (string command, string expected, int seconds = 20)
		{
			string screen = Do (command);
			for (var end = DateTime.UtcNow.AddSeconds (seconds); !screen.Contains (expected) && DateTime.UtcNow < end;)
				screen = Do ("wait 500");
			return screen;
		}

		/// <summary>
		/// Begins behind the licence gate: puts a configuration into the phone's storage through the app's own code,
		/// as the splash does with a downloaded zip (saved as config.zip, unzipped, initialised without connecting).
		/// </summary>
		public void Install (byte[] configZip)
		{
			using (process.EnterContextualReflection ()) {
				Assembly app = process.LoadFromAssemblyName (new AssemblyName ("Cybebex"));
				object store = app.GetType ("Cybebex.AppSettings").GetProperty ("isoStorage").GetValue (null);
				using (var file = (Stream) app.GetType ("Cybebex.MIsolatedStorageFile").GetMethod ("CreateFile").Invoke (store, new object [] { "config.zip" }))
					file.Write (configZip);
				app.GetType ("Cybebex.CybebexUnzip").GetMethod ("UnZip").Invoke (null, new object [] { null, "config.zip" });
				object[] args = { "", 5, false };
				if (!(bool) app.GetType ("Cybebex.ConfClass").GetMethod ("StartInitialize").Invoke (null, args))
					throw new InvalidOperationException ("the configuration did not initialise: " + args [0]);
			}
		}

		public void Dispose ()
		{
			Call ("Dispose");
			Thread.Sleep (200);
		}
	}
}
