using System;
using System.IO;

using MBEasyMod.Menu;
using MBEasyMod.Notification;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TunesOfCalradia.Tests
{
	// A fresh game folder made as the start makes it, with the working directory in its bin/Win64_Shipping_Client
	// as the game runs; the menu options and waiting popups of an earlier test are cleared.
	public class GameFolder : IDisposable
	{
		public static readonly string Root = FindRoot();

		public string Folder { get; } = Path.Combine(Path.GetTempPath(), "toc-game-" + Guid.NewGuid().ToString("N"));
		public string Module => Combine("Modules/TunesOfCalradia");

		private readonly string previousDirectory = Directory.GetCurrentDirectory();

		public GameFolder()
		{
			Copy(Combine(Root, "stubs/game"), Folder);
			Directory.CreateDirectory(Combine("music/PC"));
			Directory.CreateDirectory(Combine("bin/Win64_Shipping_Client"));
			Copy(Combine(Root, "ModuleData"), Combine(Module, "ModuleData"));
			File.Copy(Combine(Root, "SubModule.xml"), Combine(Module, "SubModule.xml"));
			File.Copy(Combine(Root, "ToCPatchNotes.txt"), Combine(Module, "ToCPatchNotes.txt"));
			Directory.CreateDirectory(Combine(Module, "bin/Win64_Shipping_Client"));
			foreach(string dll in new[] { "TunesOfCalradia.dll", "NVorbis.dll", "Octokit.dll", "MBEasyMod.dll" })
				File.Copy(Combine(AppContext.BaseDirectory, dll), Combine(Module, "bin/Win64_Shipping_Client", dll));

			Directory.SetCurrentDirectory(Combine("bin/Win64_Shipping_Client"));
			MBMainMenu.Options.Clear();
			while(MBPopup.Waiting.TryTake(out _)) { }
		}

		public string Combine(string path) => Combine(Folder, path);

		public static string Combine(string first, params string[] rest) => Path.GetFullPath(Path.Combine(first, Path.Combine(rest)));

		public static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach(string file in Directory.GetFiles(from)) File.Copy(file, Combine(to, Path.GetFileName(file)));
			foreach(string folder in Directory.GetDirectories(from)) Copy(folder, Combine(to, Path.GetFileName(folder)));
		}

		// The next popup that the module raises, waiting up to ten seconds for one raised from a background task.
		public static MBPopup NextPopup()
		{
			Assert.True(MBPopup.Waiting.TryTake(out MBPopup popup, TimeSpan.FromSeconds(10)), "no popup was raised");
			return popup;
		}

		public void Dispose()
		{
			Directory.SetCurrentDirectory(previousDirectory);
			Directory.Delete(Folder, true);
		}

		private static string FindRoot()
		{
			string folder = AppContext.BaseDirectory;
			while(!File.Exists(Path.Combine(folder, "TunesOfCalradia.slnx"))) folder = Path.GetDirectoryName(folder);
			return folder;
		}
	}
}
