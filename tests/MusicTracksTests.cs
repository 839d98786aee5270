/*
 * Runs the module's two menu options, Verify and Delete, and the MusicSorter against a fresh
 * GameFolder whose music folders are refilled with copies of one placeholder track. Each test
 * picks options through the stub menu, waits on the stub popup queue for the result of background
 * work, and compares soundtrack.xml and music/PC before and after. Verify is expected to copy menu
 * and general campaign tracks into music/PC, add segments for them, and change nothing when run
 * again. Delete is expected to undo exactly what Verify added.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

using MBEasyMod.Menu;
using MBEasyMod.Notification;
using TaleWorlds.MountAndBlade;
using TunesOfCalradia.MBMusic;
using TunesOfCalradia.Music;
using TunesOfCalradia.XML;
using Xunit;

namespace TunesOfCalradia.Tests
{
	public class MusicTracksTests
	{
		// Puts the module's placeholder track in its music folders under the names the tests need.
		private static void UseTracks(GameFolder game, params string[] tracks)
		{
			string music = game.Combine("Modules/TunesOfCalradia/ModuleData/music");
			// The first .ogg found anywhere under the module's music folder supplies the bytes of
			// every track, and it has to be read before the loop below empties those folders.
			byte[] placeholder = File.ReadAllBytes(Directory.GetFiles(music, "*.ogg", SearchOption.AllDirectories)[0]);
			foreach(string folder in new[] { "Menu", "Campaign/HighMorale", "Campaign/LowMorale" })
			{
				Directory.Delete(Path.Combine(music, folder), true);
				Directory.CreateDirectory(Path.Combine(music, folder));
			}
			foreach(string track in tracks) File.WriteAllBytes(Path.Combine(music, track), placeholder);
		}

		private static void Pick(string option)
		{
			// Single throws unless exactly one option has this text, so a missing or doubled
			// option fails the test.
			MBMainMenu.Options.Single(o => o.Text == option).Action();
		}

		/// <summary>
		/// Finds the theme by its Name, then the group by its Name, and returns that group's
		/// Segment elements in file order; Single throws if either is absent or doubled.
		/// </summary>
		private static XElement[] Segments(XElement soundtrack, string theme, string group)
		{
			return soundtrack.Element("Themes").Elements("Theme").Single(t => t.Element("Name").Value == theme)
				.Element("Groups").Elements("Group").Single(g => g.Element("Name").Value == group)
				.Element("Segments").Elements("Segment").ToArray();
		}

		[Fact]
		public void VerifyMusicTracks_InstallsMenuAndGeneralCampaignTracks()
		{
			using(GameFolder game = new GameFolder())
			{
				// Aserai_Dunes.ogg carries a faction prefix, so it is expected to stay out of
				// music/PC, while the other four tracks go in.
				UseTracks(game, "Menu/A.ogg", "Menu/B.ogg", "Campaign/HighMorale/Meadow.ogg", "Campaign/HighMorale/Aserai_Dunes.ogg", "Campaign/LowMorale/Rain.ogg");
				string soundtrackPath = game.Combine("music/soundtrack.xml");
				XElement before = XElement.Load(soundtrackPath);
				MBSubModuleBase module = new ToCModule();
				module.OnSubModuleLoad();

				Pick("Verify music tracks");
				MBPopup popup = GameFolder.NextPopup();
				Assert.Equal(("Finished", "Verified all files"), (popup.Title, popup.Text));

				Assert.Equal(new[] { "A.ogg", "B.ogg", "Meadow.ogg", "Rain.ogg" }, Directory.GetFiles(game.Combine("music/PC")).Select(Path.GetFileName).OrderBy(f => f));
				XElement after = XElement.Load(soundtrackPath);
				XElement[] mainThemes = Segments(after, "Main Theme", "default group");
				XElement[] campaign = Segments(after, "Campaign Standard", "ToCCampaign");
				// The game's own first main-theme segment must come through unchanged, and the
				// added segments follow it, hence the Skip(1) below.
				Assert.True(XNode.DeepEquals(Segments(before, "Main Theme", "default group")[0], mainThemes[0]));
				Assert.True(XNode.DeepEquals(Segments(before, "Campaign Standard", "default group").Single(), Segments(after, "Campaign Standard", "default group").Single()));
				Assert.Equal(new[] { "A.ogg", "B.ogg" }, mainThemes.Skip(1).Select(s => s.Element("Name").Value).OrderBy(n => n));
				Assert.Equal(new[] { "Meadow.ogg", "Rain.ogg" }, campaign.Select(s => s.Element("Name").Value).OrderBy(n => n));
				foreach(XElement segment in mainThemes.Skip(1).Concat(campaign))
				{
					Assert.Equal(segment.Element("Name").Value, segment.Element("AudioData").Element("Path").Value);
					Assert.Equal(campaign.Contains(segment) ? "1" : "5", segment.Element("ThemeId").Value);
					// Each added segment is expected to last one second's worth of samples, the
					// length the placeholder track is measured at.
					Assert.Equal((1 * MBAudioData.oneSecondSampleCount).ToString(), segment.Element("AudioData").Element("TotalLengthInSamples").Value);
				}
				Assert.Equal(new[] { 5, 6, 7, 8 }, mainThemes.Skip(1).Concat(campaign).Select(s => (int) s.Element("Id")).OrderBy(id => id));

				// A second Verify must leave the XML and the four files as they are, so a repeat
				// adds no duplicate segments or copies.
				Pick("Verify music tracks");
				GameFolder.NextPopup();
				Assert.True(XNode.DeepEquals(after, XElement.Load(soundtrackPath)));
				Assert.Equal(4, Directory.GetFiles(game.Combine("music/PC")).Length);
			}
		}

		[Fact]
		public void VerifyAndDelete_WithoutSoundtrackFile_LogTheErrorAndGoOn()
		{
			using(GameFolder game = new GameFolder())
			{
				// Without soundtrack.xml, both options are expected to log an error naming the
				// file and to raise no popup.
				File.Delete(game.Combine("music/soundtrack.xml"));
				TextWriter console = Console.Out;
				StringWriter log = new StringWriter();
				// Synchronized because Verify's work may log from a background thread while this
				// thread reads the writer.
				Console.SetOut(TextWriter.Synchronized(log));
				try
				{
					MBSubModuleBase module = new ToCModule();
					module.OnSubModuleLoad();
					Pick("Verify music tracks");
					// Polls for up to ten seconds (100 times 100 ms) until Verify's error appears,
					// so that Delete does not start while Verify is still running.
					for(int i = 0; i < 100 && !log.ToString().Contains("soundtrack.xml"); i++) Thread.Sleep(100);
					Pick("Delete music tracks");
				}
				finally
				{
					// Restored in finally so that an exception above cannot leave later tests
					// writing into this log.
					Console.SetOut(console);
				}

				Assert.Contains("soundtrack.xml", log.ToString());
				// Delete's success message must not appear when the file it edits is missing.
				Assert.DoesNotContain("All tracks deleted!", log.ToString());
				Assert.Empty(MBPopup.Waiting);
			}
		}

		[Fact]
		public void MusicSorter_FilesTracksByFactionPrefixOnly()
		{
			using(GameFolder game = new GameFolder())
			{
				UseTracks(game, "Campaign/HighMorale/Anthem.ogg", "Campaign/HighMorale/Aserai_Dunes.ogg", "Campaign/LowMorale/Ashes.ogg");
				// CampaignTrackList groups the track paths by faction theme Id.
				CampaignTrackList tracks = new MusicSorter().CampaignTrackList;

				// Anthem and Ashes also start with "A" but lack the Aserai_ prefix, so only
				// Aserai_Dunes is filed under the Aserai master theme; Distinct allows that track
				// to be listed more than once.
				Assert.Equal(new[] { "Aserai_Dunes.ogg" }, tracks[XMLEnums.ThemeId.AseraiMasterTheme].Select(Path.GetFileName).Distinct());
				// Ashes.ogg sits in LowMorale, yet it must not match the Aserai low-morale theme.
				Assert.Empty(tracks[XMLEnums.ThemeId.AseraiLowMorale]);
			}
		}

		[Fact]
		public void DeleteMusicTracks_TakesOutWhatVerifyPutIn()
		{
			using(GameFolder game = new GameFolder())
			{
				string soundtrackPath = game.Combine("music/soundtrack.xml");
				// A file Verify did not put in music/PC, which Delete must leave alone.
				File.WriteAllText(game.Combine("music/PC/main_theme.ogg"), "the game's own track");
				XElement before = XElement.Load(soundtrackPath);
				MBSubModuleBase module = new ToCModule();
				module.OnSubModuleLoad();

				// A Delete before any Verify must leave soundtrack.xml as it was.
				Pick("Delete music tracks");
				Assert.True(XNode.DeepEquals(before, XElement.Load(soundtrackPath)));

				Pick("Verify music tracks");
				GameFolder.NextPopup();
				// Verify must have added tracks beside main_theme.ogg, so the following Delete has
				// something to take out.
				Assert.NotEqual(1, Directory.GetFiles(game.Combine("music/PC")).Length);
				Pick("Delete music tracks");

				Assert.Equal(new[] { "main_theme.ogg" }, Directory.GetFiles(game.Combine("music/PC")).Select(Path.GetFileName));
				Assert.True(XNode.DeepEquals(before, XElement.Load(soundtrackPath)));
			}
		}
	}
}
