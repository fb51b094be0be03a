// Stands in for UnityEngine.Debug and ILogger: one line per message on standard output.
using System;

namespace UnityEngine
{
	public interface ILogger
	{
		bool logEnabled { get; set; }
	}

	public static class Debug
	{
		sealed class Logger : ILogger
		{
			public bool logEnabled { get; set; } = true;
		}

		static readonly Logger s_logger = new Logger();

		public static ILogger logger { get { return s_logger; } }

		public static void Log(object message) { if (s_logger.logEnabled) Write("[Log] ", message); }
		public static void LogWarning(object message) { if (s_logger.logEnabled) Write("[Warning] ", message); }
		public static void LogError(object message) { Write("[Error] ", message); }

		// counted in StandIn.ExceptionCount so the Host can fail on it
		public static void LogException(Exception exception)
		{
			StandIn.ExceptionCount++;
			string trace = exception.StackTrace?.Split('\n')[0].Trim();
			Write("[Exception] ", exception.GetType().FullName + ": " + exception.Message + (trace == null ? "" : " (" + trace + ")"));
		}

		static void Write(string prefix, object message) { Console.WriteLine(prefix + (message ?? "Null")); }
	}
}
