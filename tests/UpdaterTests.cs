/*
 * Tests ToCUpdater against GitHubStandIn, which it reaches through the TOC_GITHUB_URL environment
 * variable that each test points at a fresh port. One test checks the version comparison. The
 * other runs the whole update: the offer, a failed download, a retried download that succeeds, and
 * the cleanup after the player accepts the result.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using GitHub;
using MBEasyMod.Notification;
using TaleWorlds.MountAndBlade;
using Xunit;

namespace TunesOfCalradia.Tests
{
	public class UpdaterTests
	{
		private static readonly string ownVersion = typeof(ToCModule).Assembly.GetName().Version.ToString(3);

		// Starts the GitHub stand-in on a free port and points the setting TOC_GITHUB_URL at it.
		private static GitHubStandIn StartGitHub(string folder, params string[] tags)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint) probe.LocalEndpoint).Port;
			probe.Stop();
			Environment.SetEnvironmentVariable("TOC_GITHUB_URL", "http://127.0.0.1:" + port);
			return new GitHubStandIn(port, folder, tags);
		}

		[Fact]
		public void IsOutdated_OnlyWhenTheNewestTagIsAboveTheModulesVersion()
		{
			// Tags are served newest first, so the first one is the one compared: 99.0.0 is above
			// the module's version, while the module's own version is not.
			using(StartGitHub(".", "99.0.0", ownVersion)) Assert.True(ToCUpdater.IsOutdated().Result);
			using(StartGitHub(".", ownVersion, "0.1.0")) Assert.False(ToCUpdater.IsOutdated().Result);
		}

		[Fact]
		public void Download_ReplacesTheModulesDlls_OrSaysThatItFailed()
		{
			using(GameFolder game = new GameFolder())
			{
				// Without the patch notes, their popup cannot queue ahead of the update offer.
				File.Delete(game.Combine("Modules/TunesOfCalradia/ToCPatchNotes.txt"));
				string newest = game.Combine("newest");
				Directory.CreateDirectory(Path.Combine(newest, "bin/Win64_Shipping_Client"));
				File.WriteAllText(Path.Combine(newest, "bin/Win64_Shipping_Client/TunesOfCalradia.dll"), "newest version");

				using(StartGitHub(newest, "99.0.0"))
				{
					MBSubModuleBase module = new ToCModule();
					module.OnBeforeInitialModuleScreenSetAsRoot();
					// The offer arrives later, so this polls for up to ten seconds, calling
					// OnInitialState each time as the game would, until a popup is waiting.
					for(int i = 0; i < 100 && MBPopup.Waiting.Count == 0; i++)
					{
						Thread.Sleep(100);
						module.OnInitialState();
					}
					MBPopup offer = GameFolder.NextPopup();
					Assert.Equal("New Version", offer.Title);

					string gitHubUrl = Environment.GetEnvironmentVariable("TOC_GITHUB_URL");
					// Nothing listens on loopback port 1, so this download must fail and raise the
					// failure popup; the real address is put back for the retry.
					Environment.SetEnvironmentVariable("TOC_GITHUB_URL", "http://127.0.0.1:1");
					offer.Buttons.Single(button => button.Text == "Download").Action();
					Assert.Equal("Update failed!", GameFolder.NextPopup().Title);
					Environment.SetEnvironmentVariable("TOC_GITHUB_URL", gitHubUrl);

					offer.Buttons.Single(button => button.Text == "Download").Action();
					MBPopup finished = GameFolder.NextPopup();
					Assert.Equal("Finished updating!", finished.Title);

					string dlls = game.Combine("Modules/TunesOfCalradia/bin/Win64_Shipping_Client");
					// Only the DLL from the archive is left, so the download replaces the folder's
					// DLLs instead of adding to them.
					Assert.Equal(new[] { "TunesOfCalradia.dll" }, Directory.GetFiles(dlls).Select(Path.GetFileName));
					Assert.Equal("newest version", File.ReadAllText(Path.Combine(dlls, "TunesOfCalradia.dll")));
					finished.Buttons.Single().Action();
					// Closing the finished popup must remove the extracted ToC-main folder.
					Assert.False(Directory.Exists(game.Combine("Modules/ToC-main")));
				}
			}
		}
	}
}
