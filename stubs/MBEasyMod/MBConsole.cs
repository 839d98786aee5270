// Replacement of the helper library MBEasyMod (no registry serves it): the module's log goes to the console.
using System;

namespace MBEasyMod
{
	public static class MBConsole
	{
		public static void Log(string format, params object[] args)
		{
			Console.WriteLine(format, args);
		}
	}
}
