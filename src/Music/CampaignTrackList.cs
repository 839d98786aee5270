/*
 * Sorts the campaign .ogg files into per-faction high- and low-morale lists by file name prefix,
 * and leaves the faction-less tracks of both folders in BackgroundGeneral. The indexer hands out
 * the stored lists themselves, so callers share them and can change them.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using TunesOfCalradia.XML;

namespace TunesOfCalradia.Music
{
	public class CampaignTrackList
	{
		/// <summary>
		/// Every key is added with null in the constructor and overwritten by Init, so after
		/// construction none of the 13 values is null.
		/// </summary>
		private Dictionary<XMLEnums.ThemeId, List<string>> campaignTracks = new Dictionary<XMLEnums.ThemeId, List<string>>();
		
		public List<string> this[XMLEnums.ThemeId themeId]
		{
			get
			{
				// Ids not among the 13 keys, such as Victory, yield null.
				campaignTracks.TryGetValue(themeId, out var list);
				return list;
			}
		}

		public CampaignTrackList()
		{
			campaignTracks.Add(XMLEnums.ThemeId.BackgroundGeneral, null);
			campaignTracks.Add(XMLEnums.ThemeId.AseraiMasterTheme, null);
			campaignTracks.Add(XMLEnums.ThemeId.AseraiLowMorale, null);
			campaignTracks.Add(XMLEnums.ThemeId.BattaniaMasterTheme, null);
			campaignTracks.Add(XMLEnums.ThemeId.BattaniaLowMorale, null);
			campaignTracks.Add(XMLEnums.ThemeId.EmpireMasterTheme1, null);
			campaignTracks.Add(XMLEnums.ThemeId.EmpireLowMorale, null);
			campaignTracks.Add(XMLEnums.ThemeId.KuzaitMasterTheme, null);
			campaignTracks.Add(XMLEnums.ThemeId.KuzaitLowMorale, null);
			campaignTracks.Add(XMLEnums.ThemeId.SturgiaMasterTheme, null);
			campaignTracks.Add(XMLEnums.ThemeId.SturgiaLowMorale, null);
			campaignTracks.Add(XMLEnums.ThemeId.VlandiaMasterTheme, null);
			campaignTracks.Add(XMLEnums.ThemeId.VlandiaLowMorale, null);

			// Directory.GetFiles in Init throws if either music folder is missing, which makes
			// construction fail.
			Init();
		}

		/// <summary>
		/// Works in two passes on one list. First the list holds the HighMorale folder, from which
		/// faction tracks are copied out and then removed. Then the LowMorale files are appended
		/// and the same split runs again. Paths are relative to the working directory.
		/// </summary>
		private void Init()
		{
			//general
			campaignTracks[XMLEnums.ThemeId.BackgroundGeneral] = Directory.GetFiles("../../Modules/TunesOfCalradia/ModuleData/music/Campaign/HighMorale", "*.ogg").ToList();
			
			// The prefix match is case-sensitive and runs on the bare file name, so "Aserai_x.ogg"
			// qualifies but "aserai_x.ogg" does not.
			campaignTracks[XMLEnums.ThemeId.AseraiMasterTheme] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => Path.GetFileName(fn).StartsWith("Aserai")).ToList();

			campaignTracks[XMLEnums.ThemeId.BattaniaMasterTheme] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => Path.GetFileName(fn).StartsWith("Battania")).ToList();

			campaignTracks[XMLEnums.ThemeId.EmpireMasterTheme1] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => Path.GetFileName(fn).StartsWith("Empire")).ToList();

			campaignTracks[XMLEnums.ThemeId.KuzaitMasterTheme] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => Path.GetFileName(fn).StartsWith("Kuzait")).ToList();

			campaignTracks[XMLEnums.ThemeId.SturgiaMasterTheme] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => Path.GetFileName(fn).StartsWith("Sturgia")).ToList();

			campaignTracks[XMLEnums.ThemeId.VlandiaMasterTheme] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => Path.GetFileName(fn).StartsWith("Vlandia")).ToList();

			// Removing the faction tracks here keeps high-morale faction files out of the
			// low-morale lists built after the append below.
			campaignTracks[XMLEnums.ThemeId.BackgroundGeneral] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => !Path.GetFileName(fn).StartsWith("Aserai") && !Path.GetFileName(fn).StartsWith("Battania") && !Path.GetFileName(fn).StartsWith("Empire") && !Path.GetFileName(fn).StartsWith("Kuzait") && !Path.GetFileName(fn).StartsWith("Sturgia") && !Path.GetFileName(fn).StartsWith("Vlandia")).ToList();

			// Example: HighMorale holds Calm.ogg and Empire_A.ogg, and LowMorale holds
			// Empire_B.ogg and Dusk.ogg; after this line the list is Calm.ogg, Empire_B.ogg,
			// Dusk.ogg, and EmpireMasterTheme1 holds Empire_A.ogg.
			campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].AddRange(Directory.GetFiles("../../Modules/TunesOfCalradia/ModuleData/music/Campaign/LowMorale", "*.ogg").ToList());



			// These filters see only LowMorale faction files, so EmpireLowMorale would be just
			// Empire_B.ogg in the example above.
			campaignTracks[XMLEnums.ThemeId.AseraiLowMorale] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => Path.GetFileName(fn).StartsWith("Aserai")).ToList();

			campaignTracks[XMLEnums.ThemeId.BattaniaLowMorale] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => Path.GetFileName(fn).StartsWith("Battania")).ToList();

			campaignTracks[XMLEnums.ThemeId.EmpireLowMorale] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => Path.GetFileName(fn).StartsWith("Empire")).ToList();

			campaignTracks[XMLEnums.ThemeId.KuzaitLowMorale] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => Path.GetFileName(fn).StartsWith("Kuzait")).ToList();

			campaignTracks[XMLEnums.ThemeId.SturgiaLowMorale] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => Path.GetFileName(fn).StartsWith("Sturgia")).ToList();

			campaignTracks[XMLEnums.ThemeId.VlandiaLowMorale] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => Path.GetFileName(fn).StartsWith("Vlandia")).ToList();

			// This final pass leaves only the faction-less tracks of both folders, Calm.ogg and
			// Dusk.ogg in the example.
			campaignTracks[XMLEnums.ThemeId.BackgroundGeneral] = campaignTracks[XMLEnums.ThemeId.BackgroundGeneral].Where(fn => !Path.GetFileName(fn).StartsWith("Aserai") && !Path.GetFileName(fn).StartsWith("Battania") && !Path.GetFileName(fn).StartsWith("Empire") && !Path.GetFileName(fn).StartsWith("Kuzait") && !Path.GetFileName(fn).StartsWith("Sturgia") && !Path.GetFileName(fn).StartsWith("Vlandia")).ToList();
		}
	}
}
