// Replacement of the helper library MBEasyMod: the options a module adds to the game's main menu,
// kept by their order for the game (here the example program) to show and run.
using System;
using System.Collections.Generic;

namespace MBEasyMod.Menu
{
	public static class MBMainMenu
	{
		public static readonly List<(string Text, int Order, Action Action)> Options = new List<(string Text, int Order, Action Action)>();

		public static void AddMenuOption(string text, int order, Action action)
		{
			int index = Options.FindLastIndex(option => option.Order <= order) + 1;
			Options.Insert(index, (text, order, action));
		}
	}
}
