using System.Diagnostics;

namespace TelraNix.Bastille
{
	/// <summary>
	/// Debug messages, written to the debug log Program sets up.
	/// </summary>
	static class DebugHud
	{
		public static void Log(string message)
		{
			Trace.WriteLine(message);
		}
	}
}
