// Plays the game's part for the module: runs in <game>/bin/Win64_Shipping_Client, loads ToCModule,
// and shows the main menu with the module's options and popups on the console.
using System;
using System.IO;

using MBEasyMod.Menu;
using MBEasyMod.Notification;
using TaleWorlds.MountAndBlade;
using TunesOfCalradia;

namespace Example
{
	public class Program
	{
		public static void Main(string[] args)
		{
			Directory.SetCurrentDirectory(Path.Combine(args[0], "bin", "Win64_Shipping_Client"));

			MBSubModuleBase module = new ToCModule();
			module.OnSubModuleLoad();
			module.OnBeforeInitialModuleScreenSetAsRoot();

			while(true)
			{
				module.OnInitialState();

				while(MBPopup.Waiting.TryTake(out MBPopup popup))
				{
					Console.WriteLine("== {0} ==\n{1}", popup.Title, popup.Text);
					for(int i = 0; i < popup.Buttons.Length; i++) Console.WriteLine("[{0}] {1}", i + 1, popup.Buttons[i].Text);

					int button = ReadChoice(popup.Buttons.Length);
					if(button < 0) return;
					popup.Buttons[button].Action();
				}

				Console.WriteLine("== Main menu == (Enter shows it again, q quits)");
				for(int i = 0; i < MBMainMenu.Options.Count; i++) Console.WriteLine("[{0}] {1}", i + 1, MBMainMenu.Options[i].Text);

				string line = Console.ReadLine();
				if(line == null || line.Trim() == "q") return;
				if(int.TryParse(line, out int option) && option >= 1 && option <= MBMainMenu.Options.Count) MBMainMenu.Options[option - 1].Action();
			}
		}

		// The index of the button the player picks, or -1 at the end of input.
		private static int ReadChoice(int count)
		{
			while(true)
			{
				string line = Console.ReadLine();
				if(line == null) return -1;
				if(int.TryParse(line, out int choice) && choice >= 1 && choice <= count) return choice - 1;
			}
		}
	}
}
