/*
 * Sorts the module's custom campaign music into track lists, using each file's name to pick the
 * game theme it should play under. The constructor scans a high-morale and a low-morale folder
 * under a fixed relative path. It adds each file's full path to the campaign track list under a
 * theme id. A name beginning with one of six faction words goes to that faction's theme, and any
 * other name goes to the general background theme. The combat, combat-end and main-theme lists are
 * created and exposed but are not filled by the code here.
 */
using System;
using System.IO;
using TunesOfCalradia.XML;

namespace TunesOfCalradia.Music
{
    /// <summary>
    /// This sorter sorts all songs in the TunesOfCalradia music folder into the appropriate
    /// TrackList.
    /// It sorts all tracks by reading off their names.
    /// </summary>
    public class MusicSorter
    {
        /// <summary>
        /// Read-only getters return the same instances that the constructor filled, so callers
        /// share the sorted lists rather than copies.
        /// </summary>
        public CampaignTrackList CampaignTrackList { get { return campaignTrackList; } }
        public CombatTrackList CombatTrackList { get { return combatTrackList; } }
        public CombatEndTrackList CombatEndTrackList { get { return combatEndTrackList; } }
        public MainthemeTrackList MainthemeTrackList { get { return mainthemeTrackList; } }


        /// <summary>
        /// Field initializers run before the constructor body, so this list already exists when
        /// ReadCampaignTracks indexes it.
        /// </summary>
        private CampaignTrackList campaignTrackList = new CampaignTrackList();
        private CombatTrackList combatTrackList = new CombatTrackList();
        private CombatEndTrackList combatEndTrackList = new CombatEndTrackList();
        private MainthemeTrackList mainthemeTrackList = new MainthemeTrackList();

        /// <summary>
        /// The path is relative to the process's current working directory, not to this assembly.
        /// Because the field is public and static, changing it before construction redirects every
        /// later MusicSorter.
        /// </summary>
        public static string defaultCustomTrackLocation = "../../Modules/TunesOfCalradia/ModuleData/music/";

        /// <summary>
        /// Sorting happens during construction. If either campaign folder is missing,
        /// Directory.GetFiles throws and no MusicSorter is created.
        /// </summary>
        public MusicSorter()
        {
            ReadCampaignTracks();
        }


        /// <summary>
        /// This is a case-sensitive prefix test. For example, "Battania_hills.ogg" returns false,
        /// while "Nord_theme.ogg" returns true.
        /// </summary>
        private bool IsNeutral(string fileName)
        {
            if (fileName.StartsWith("Aserai")) return false;
            if (fileName.StartsWith("Battania")) return false;
            if (fileName.StartsWith("Empire")) return false;
            if (fileName.StartsWith("Kuzait")) return false;
            if (fileName.StartsWith("Sturgia")) return false;
            if (fileName.StartsWith("Vlandia")) return false;
            return true;
        }



        private void ReadCampaignTracks()
        {
            string[] files = Directory.GetFiles(defaultCustomTrackLocation + "Campaign/HighMorale");
            for (int i = 0; i < files.Length; i++)
            {
                string fileName = Path.GetFileName(files[i]);
                // This guard keeps the fileName[0] lookup below from indexing an empty string.
                if (fileName.Length == 0) continue;
                if (IsNeutral(fileName)) 
                    campaignTrackList[XMLEnums.ThemeId.BackgroundGeneral].Add(files[i]);
                else switch(fileName[0])
                {
                    case 'A':
                        campaignTrackList[XMLEnums.ThemeId.AseraiMasterTheme].Add(files[i]);
                        break;
                    case 'B':
                        campaignTrackList[XMLEnums.ThemeId.BattaniaMasterTheme].Add(files[i]);
                        break;
                    case 'E':
                        campaignTrackList[XMLEnums.ThemeId.EmpireMasterTheme1].Add(files[i]);
                        break;
                    case 'K':
                        campaignTrackList[XMLEnums.ThemeId.KuzaitMasterTheme].Add(files[i]);
                        break;
                    case 'S':
                        campaignTrackList[XMLEnums.ThemeId.SturgiaMasterTheme].Add(files[i]);
                        break;
                    case 'V':
                        campaignTrackList[XMLEnums.ThemeId.VlandiaMasterTheme].Add(files[i]);
                        break;
                }
            }

            // The low-morale folder uses the same neutral-or-faction split as the high-morale one,
            // but faction tracks go to the LowMorale theme ids. Neutral tracks still share
            // BackgroundGeneral with the high-morale files.
            files = Directory.GetFiles(defaultCustomTrackLocation + "Campaign/LowMorale");
            for (int i = 0; i < files.Length; i++)
            {
                string fileName = Path.GetFileName(files[i]);
                if (fileName.Length == 0) continue;
                if (IsNeutral(fileName))
                    campaignTrackList[XMLEnums.ThemeId.BackgroundGeneral].Add(files[i]);
                // Only faction tracks reach the switch; IsNeutral is case-sensitive, so
                // "vlandia_x.ogg" stays a general track and "Vlandia_x.ogg" reaches the 'v' case.
                else switch (fileName.ToLower()[0])
                {
                    case 'a':
                        campaignTrackList[XMLEnums.ThemeId.AseraiLowMorale].Add(files[i]);
                        break;
                    case 'b':
                        campaignTrackList[XMLEnums.ThemeId.BattaniaLowMorale].Add(files[i]);
                        break;
                    case 'e':
                        campaignTrackList[XMLEnums.ThemeId.EmpireLowMorale].Add(files[i]);
                        break;
                    case 'k':
                        campaignTrackList[XMLEnums.ThemeId.KuzaitLowMorale].Add(files[i]);
                        break;
                    case 's':
                        campaignTrackList[XMLEnums.ThemeId.SturgiaLowMorale].Add(files[i]);
                        break;
                    case 'v':
                        campaignTrackList[XMLEnums.ThemeId.VlandiaLowMorale].Add(files[i]);
                        break;
                }
            }
        }

        private void ReadCombatTracks()
        {
            
        }

        private void ReadMenuTracks()
        {

        }

    }
}
