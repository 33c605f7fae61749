// Stand-in for nexus.core's logging, which no registry serves: it writes to System.Diagnostics.Trace.
namespace nexus.core.logging
{
	public static class Log
	{
		public static void Trace(string format, params object[] args)
		{
			System.Diagnostics.Trace.WriteLine(string.Format(format, args), "trace");
		}

		public static void Warn(object message)
		{
			System.Diagnostics.Trace.WriteLine(message, "warn");
		}
	}
}
