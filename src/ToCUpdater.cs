/*
 * Checks the mod's release list for a version newer than the running assembly. On request, it
 * downloads the main branch archive, swaps the mod's DLLs for the downloaded ones and reports the
 * outcome in a popup. Both the release query and the download use GitHubUrl as their base.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading.Tasks;

using Octokit;

using MBEasyMod;
using MBEasyMod.Notification;

namespace TunesOfCalradia
{
	public class ToCUpdater
	{
		private static string nodeId = String.Empty;

		// The setting TOC_GITHUB_URL, when set, is the address used in GitHub's place.
		private static string GitHubUrl
		{
			get { return Environment.GetEnvironmentVariable("TOC_GITHUB_URL") ?? "https://github.com"; }
		}

		public static async Task<bool> IsOutdated()
		{
			//Get online version
			GitHubClient client = new GitHubClient(new ProductHeaderValue("ToC"), new Uri(GitHubUrl));
			var releases = await client.Repository.Release.GetAll("TorleRix", "ToC");
			// The first entry returned is treated as the latest. Its tag must parse as a Version
			// such as "1.3.0"; otherwise the Version constructor throws.
			var latest = releases[0];
			var latestVersion = new Version(latest.TagName);

            var currentVersion = typeof(ToCUpdater).Assembly.GetName().Version;

			return latestVersion.CompareTo(currentVersion) > 0;
		}

		public static void InstallNewestVersion()
		{
			MBConsole.Log("Started downloading \'Tunes of Calradia\'...");
			
			Task.Run(() => 
			{
				WebClient webClient = new WebClient();

				webClient.DownloadProgressChanged += (object o, DownloadProgressChangedEventArgs args) => 
				{
					MBConsole.Log("Progress: {0}", args.ProgressPercentage); 
				};

				webClient.DownloadFile(GitHubUrl + "/TorleRix/ToC/archive/refs/heads/main.zip", "ToC.zip");

				// Any previous extraction is removed first, because extracting over existing files
				// throws.
				if(Directory.Exists("../../Modules/ToC-main")) Directory.Delete("../../Modules/ToC-main", true);

				ZipFile.ExtractToDirectory("ToC.zip", "../../Modules");

				File.Delete("ToC.zip");

                DirectoryInfo oldToCFiles = new DirectoryInfo("../../Modules/TunesOfCalradia/bin/Win64_Shipping_Client/");
				
                // Old DLLs are deleted before copying, since CopyTo without overwrite throws when
                // the target exists.
                foreach(FileInfo dllInfo in oldToCFiles.EnumerateFiles("*.dll")) dllInfo.Delete();

				DirectoryInfo newToCFiles = new DirectoryInfo("../../Modules/ToC-main/bin/Win64_Shipping_Client");

				foreach(FileInfo dllInfo in newToCFiles.EnumerateFiles("*.dll")) dllInfo.CopyTo(Path.Combine("../../Modules/TunesOfCalradia/bin/Win64_Shipping_Client", dllInfo.Name));
			}).ContinueWith(task =>
			{
				// Any exception from download, extraction or copying ends up here, and its
				// innermost message is shown.
				if(task.IsFaulted)
				{
					MBPopup.ShowSimpleAlertPopup("Update failed!", task.Exception.GetBaseException().Message, "OK", () => {});
					return;
				}

				MBPopup.ShowSimpleNotificationPopup("Finished updating!", "The newest version of \'Tunes of Calradia\' was installed! Please restart your game for it to take effect!", "OK", () =>
				{
					try
					{
						Directory.Delete("../../Modules/ToC-main", true);
					} catch (Exception e) { MBConsole.Log(e.Message); }
				});
			});
		}
	}
}
