/*
 * Submodule for the music mod. It starts an update check in the background, shows either an update
 * prompt or one-time patch notes on the initial state, and adds two main-menu options. Verify
 * copies the menu and campaign tracks into the game's music folder and registers them as segments
 * in soundtrack.xml; Delete removes those files and segments and saves the XML again.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Threading.Tasks;
using System.Text;

using TunesOfCalradia.XML;
using TunesOfCalradia.MBMusic;
using TunesOfCalradia.Music;
using MBEasyMod;
using MBEasyMod.Menu;
using MBEasyMod.Notification;

using NVorbis;
using TaleWorlds.MountAndBlade;

namespace TunesOfCalradia
{
	public class ToCModule : MBSubModuleBase
	{
		/// <summary>
		/// Written from a task continuation; if the check has not completed by OnInitialState, it
		/// is still false and the patch-notes branch runs.
		/// </summary>
		private bool canUpdate = false;

		protected override void OnBeforeInitialModuleScreenSetAsRoot()
		{
			Task.Run(() => ToCUpdater.IsOutdated()).ContinueWith(outdated =>
			{
				canUpdate = outdated.Result;
			});
		}

		public override void OnInitialState()
		{
			if(canUpdate) MBPopup.ShowSimplePopup("New Version", "A new \'Tunes of Calradia\' version is available! Do you want to download it?", "Download", "Keep playing", () => ToCUpdater.InstallNewestVersion(), () => { });
			else
			{
				// Returns silently when there are no notes, which is also the case after they have
				// been shown once.
				if(!File.Exists("../../Modules/TunesOfCalradia/ToCPatchNotes.txt")) return;
				StreamReader reader = new StreamReader("../../Modules/TunesOfCalradia/ToCPatchNotes.txt", Encoding.UTF8);
				// The reader stays open until OK is pressed. It is closed first so that the file
				// can then be deleted, which makes the notes appear only once.
				MBPopup.ShowSimpleNotificationPopup("Toc Patch notes", reader.ReadToEnd(), "OK", () => { reader.Close(); File.Delete("../../Modules/TunesOfCalradia/ToCPatchNotes.txt"); });
			}
		}

		protected override void OnSubModuleLoad()
		{
			MBMainMenu.AddMenuOption("Verify music tracks", 9990, () =>
			{
				MBConsole.Log("Verifying tracks...");

				// Verify runs on a worker task, so any exception, such as one from a missing
				// theme, is logged here and does not propagate.
				Task.Run(() =>
				{
					try
					{
						Verify();
					} catch (Exception e)
					{
						MBConsole.Log(e.Message);
					}
				});
			});

			MBMainMenu.AddMenuOption("Delete music tracks", 9990, () =>
			{
				MBConsole.Log("Deleteing tracks...");

				try
				{
					// Unlike Verify, this runs synchronously inside the menu callback.
					Delete();

					MBConsole.Log("All tracks deleted!");
				} catch (Exception e)
				{
					MBConsole.Log(e.Message);
				}
			});
		}

		private string GetTrackName(string track)
		{
			return Path.GetFileName(track);
		}

		private void CopyTracks(IEnumerable<string> tracks)
		{
			foreach(string track in tracks)
			{
				string fileName = GetTrackName(track);

				MBConsole.Log("Copying {0}...", fileName);
				// Overwrites any file of the same name already in music/PC.
				File.Copy(track, "../../music/PC/" + fileName, true);

                if(!File.Exists("../../music/PC/" + fileName)) MBConsole.Log("Failed to copy file {0}", fileName);
            }
		}

		private void AddTracksToGroup(MBGroup group, XMLEnums.ThemeId themeId, IEnumerable<string> tracks)
		{
			foreach(string track in tracks)
			{
				string fileName = GetTrackName(track);
				int totalTime = -1;
				
				using (VorbisReader reader = new VorbisReader(track))
				{
					// The length is truncated to whole seconds: 183.7 s becomes 183, which gives
					// 183 × 44305 = 8,107,815 samples below.
					totalTime = (int) reader.TotalTime.TotalSeconds;
				}

				MBSegment segment = group.GetMBSegment(fileName);
				
				// When no segment exists under the file name, one is added and then fetched again
				// by that name.
				if(segment == null)
				{
					group.AddMBSegment(fileName);
					segment = group.GetMBSegment(fileName);
				}

				segment.Name = fileName;
				segment.ThemeId = themeId;
				// The XML path is the bare file name, matching where CopyTracks placed the file.
				segment.AudioData.Path = fileName;
				segment.AudioData.TotalLengthInSamples = (ulong) totalTime * (ulong) MBAudioData.oneSecondSampleCount;
			}
		}

		private void Verify()
		{ 
			MBMusicFile file = XMLFileReaderHelper.ReadFile("../../music/soundtrack.xml");

			if(file == null) { MBConsole.Log("file couldn't be read!"); return; }
			
			
			MainthemeTrackList mainthemes = new MainthemeTrackList();

			CopyTracks(mainthemes.Mainthemes);

			// A missing "Main Theme" makes this throw, since GetMBTheme returns null for unknown
			// names.
			MBGroup mainthemeDefaultGroup = file.GetMBTheme("Main Theme").GetMBGroup("default group");

			AddTracksToGroup(mainthemeDefaultGroup, XMLEnums.ThemeId.MainTheme, mainthemes.Mainthemes);

			
			
			CampaignTrackList campaignList = new CampaignTrackList();

			// Only the faction-less list is copied and registered; the per-faction lists built by
			// CampaignTrackList are not used here.
			CopyTracks(campaignList[XMLEnums.ThemeId.BackgroundGeneral]);

			MBTheme mbCampaignTheme = file.GetMBTheme("Campaign Standard");
			MBGroup mbCampaignGroup = mbCampaignTheme.GetMBGroup("ToCCampaign");

			if(mbCampaignGroup == null)
			{
				mbCampaignTheme.AddMBGroup("ToCCampaign");
				mbCampaignGroup = mbCampaignTheme.GetMBGroup("ToCCampaign");
			}

			AddTracksToGroup(mbCampaignGroup, XMLEnums.ThemeId.BackgroundGeneral, campaignList[XMLEnums.ThemeId.BackgroundGeneral]);



			if(!XMLFileWriterHelper.WriteFile("../../music/soundtrack.xml", file))
			{
				MBPopup.ShowSimpleAlertPopup("Verification failed!", "Couldn't write modified sound file!", "OK", () => {});
				return;
			}

			MBPopup.ShowSimpleNotificationPopup("Finished", "Verified all files", "OK", () => {});
		}
		
		private void Delete()
		{
			MBMusicFile file = XMLFileReaderHelper.ReadFile("../../music/soundtrack.xml");

			MainthemeTrackList mainthemes = new MainthemeTrackList();

			MBGroup mainthemeDefaultGroup = file.GetMBTheme("Main Theme").GetMBGroup("default group");

			foreach(string track in mainthemes.Mainthemes)
			{
				string fileName = GetTrackName(track);

				File.Delete("../../music/PC/" + fileName);
				mainthemeDefaultGroup.RemoveMBSegment(fileName);
			}

			CampaignTrackList campaignList = new CampaignTrackList();

			// Campaign files are deleted one by one, but their segments go away with the whole
			// ToCCampaign group below.
			foreach(string track in campaignList[XMLEnums.ThemeId.BackgroundGeneral]) File.Delete("../../music/PC/" + GetTrackName(track));

			file.GetMBTheme("Campaign Standard").RemoveMBGroup("ToCCampaign");

			if(!XMLFileWriterHelper.WriteFile("../../music/soundtrack.xml", file)) MBConsole.Log("Couldn't write modified sound file!");
		}
	}
}
