// The stand-in phone's command line: dotnet run --project stubs/Device -- --storage DIR [--script FILE] [--set key=value ...]
using System;
using System.Collections.Generic;
using System.IO;

namespace Device
{
	static class Program
	{
		static int Main (string[] args)
		{
			string storage = null, script = null;
			var settings = new List<string> ();
			for (int i = 0; i + 1 < args.Length; i += 2) {
				switch (args [i]) {
				case "--storage": storage = args [i + 1]; break;
				case "--script": script = args [i + 1]; break;
				case "--set": settings.Add (args [i + 1]); break;
				default: Console.Error.WriteLine ("unknown option " + args [i]); return 2;
				}
			}
			if (storage == null) {
				Console.Error.WriteLine ("usage: Device --storage DIR [--script FILE] [--set key=value ...]");
				return 2;
			}
			// What the app writes to its console goes to the phone's log (standard error), as on Android; the screen goes to standard output.
			var screen = Console.Out;
			Console.SetOut (Console.Error);
			using var phone = new Phone (storage);
			foreach (var s in settings)
				phone.Do ("set " + s);
			screen.WriteLine (phone.Start ());
			TextReader input = script != null ? new StringReader (File.ReadAllText (script)) : Console.In;
			for (string line; (line = input.ReadLine ()) != null;) {
				if (line.Trim () == "quit")
					break;
				if (line.Trim ().Length == 0 || line.TrimStart ().StartsWith ("#"))
					continue;
				screen.WriteLine ("> " + line.Trim ());
				screen.WriteLine (phone.Do (line));
			}
			return 0;
		}
	}
}
