using System;
using System.Text;

namespace Cybebex
{
	public delegate void LoggingCallbackHandler(int level, string text);
	public delegate void LoggingSendCallbackHandler(string logdata, bool severeinthread, string who);
	public delegate void LoggingTextCallbackHandler(string text);

	/// <summary>
	/// The app's log. Levels: 0 information, 1 event, 2 error, 3 warning (as
	/// AndroidHelpers.WriteToAndroidLog reads them). Every entry goes to LoggingCallback, except
	/// entries flagged as debug, which go there only while ConfClass.debugmode is on. In debug mode
	/// every entry is also added to ConfClass.DEBUGDATA (the text the debug menu shows and sends)
	/// and raised on LoggingDebugCallback. Errors are raised on LoggingAlertCallback. An entry logged with a
	/// Logging.Severity (the unhandled-exception handlers) is severe: the debug log and the entry are handed to
	/// LoggingSendCallback on a worker thread, and the subscriber uploads them.
	/// </summary>
	public static class Logging
	{
		public enum LogType { NORMAL = 0, EVENT = 1, ERROR = 2 }
		public enum Level { PROD = 0 }
		public enum LogLevels { logINFORMATIONAL = 0 }
		public enum logSeverity { error = 2 }
		public enum Severity { Warning = 3 }

		/// <summary>
		/// DEBUGDATA keeps at most this many characters; older text is dropped first.
		/// </summary>
		const int MaxDebugData = 100000;
		static readonly object sync = new object();

		/// <summary>
		/// Folder the app names for its log and test files.
		/// </summary>
		public static string path;

		public static event LoggingCallbackHandler LoggingCallback;
		public static event LoggingSendCallbackHandler LoggingSendCallback;
		public static event LoggingTextCallbackHandler LoggingDebugCallback;
		public static event LoggingTextCallbackHandler LoggingAlertCallback;

		public static void WriteLogEntry(string text, int level = 0, bool debug = false)
		{
			bool debugmode = ConfClass.debugmode;
			if (!debug || debugmode)
			{
				var callback = LoggingCallback;
				if (callback != null)
					callback(level, text);
			}
			if (debugmode)
			{
				string line = DateTime.Now.ToString("HH:mm:ss.fff") + " " + text;
				lock (sync)
				{
					string data = (ConfClass.DEBUGDATA ?? "") + line + "\n";
					ConfClass.DEBUGDATA = data.Length > MaxDebugData ? data.Substring(data.Length - MaxDebugData) : data;
				}
				var debugcallback = LoggingDebugCallback;
				if (debugcallback != null)
					debugcallback(line);
			}
			if (level == 2)
			{
				var alert = LoggingAlertCallback;
				if (alert != null)
					alert(text);
			}
		}

		public static void WriteLogEntry(string text, Enum level, bool debug = false)
		{
			WriteLogEntry(text, Convert.ToInt32(level), debug);
			Severe(level, text);
		}

		public static void WriteLogEntry(Exception ex, string where = "", int level = 2, bool debug = false)
		{
			WriteLogEntry(ExceptionText(ex, where), level, debug);
		}

		public static void WriteLogEntry(Exception ex, int level, bool debug = false)
		{
			WriteLogEntry(ex, "", level, debug);
		}

		public static void WriteLogEntry(Exception ex, Enum level)
		{
			WriteLogEntry(ex, "", level);
		}

		public static void WriteLogEntry(Exception ex, string where, Enum level, bool debug = false)
		{
			WriteLogEntry(ex, where, Convert.ToInt32(level), debug);
			Severe(level, ExceptionText(ex, where));
		}

		static void Severe(Enum level, string text)
		{
			if (level is Severity)
				new System.Threading.Thread(() => SendDebugLog("Severe", (ConfClass.DEBUGDATA ?? "") + text, true)) { IsBackground = true }.Start();
		}

		public static void WriteLogCurrentDebug(string text)
		{
			WriteLogEntry(text, 0, true);
		}

		/// <summary>
		/// Hands the given log text to whoever sends logs (LoggingSendCallback), naming the sender.
		/// </summary>
		public static void SendDebugLog(string who, string logdata, bool severeinthread)
		{
			var send = LoggingSendCallback;
			if (send != null)
				send(logdata ?? "", severeinthread, who);
		}

		static string ExceptionText(Exception ex, string where)
		{
			var sb = new StringBuilder();
			if (!string.IsNullOrEmpty(where))
				sb.Append(where).Append(": ");
			if (ex != null)
				sb.Append(ex.GetType().Name).Append(": ").Append(ex.Message).Append('\n').Append(ex.StackTrace);
			return sb.ToString();
		}
	}
}
