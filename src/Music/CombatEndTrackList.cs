/*
 * Holds a file list for each of eight battle-end theme ids, each starting empty. The indexer
 * returns the stored list itself, so adding to it changes the held list, and ids outside the eight
 * give null.
 */
using System.Collections.Generic;

using TunesOfCalradia.XML;

namespace TunesOfCalradia.Music
{
	public class CombatEndTrackList
	{
		private Dictionary<XMLEnums.ThemeId, List<string>> combatEndTracks = new Dictionary<XMLEnums.ThemeId, List<string>>();

		public List<string> this[XMLEnums.ThemeId themeId]
		{
			get
			{
				combatEndTracks.TryGetValue(themeId, out var list);
				return list;
			}
		}

		public CombatEndTrackList()
		{
			// Each key gets its own list instance, so filling one id never affects another.
			combatEndTracks.Add(XMLEnums.ThemeId.Victory, new List<string>());
			combatEndTracks.Add(XMLEnums.ThemeId.Defeat, new List<string>());
			combatEndTracks.Add(XMLEnums.ThemeId.AseraiVictory, new List<string>());
			combatEndTracks.Add(XMLEnums.ThemeId.BattaniaVictory, new List<string>());
			combatEndTracks.Add(XMLEnums.ThemeId.EmpireVictory, new List<string>());
			combatEndTracks.Add(XMLEnums.ThemeId.KuzaitVictory, new List<string>());
			combatEndTracks.Add(XMLEnums.ThemeId.SturgiaVictory, new List<string>());
			combatEndTracks.Add(XMLEnums.ThemeId.VlandiaVictory, new List<string>());
		}
	}
}
