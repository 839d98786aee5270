/*
 * Maps eight combat theme ids to their own initially empty file lists. The indexer hands back the
 * stored list by reference and returns null for any other id.
 */
using System.Collections.Generic;

using TunesOfCalradia.XML;

namespace TunesOfCalradia.Music
{
	public class CombatTrackList
	{
		private Dictionary<XMLEnums.ThemeId, List<string>> combatTracks = new Dictionary<XMLEnums.ThemeId, List<string>>();
		
		public List<string> this[XMLEnums.ThemeId themeId]
		{
			get
			{
				combatTracks.TryGetValue(themeId, out var list);
				return list;
			}
		}

		public CombatTrackList()
		{
			// CombatGeneral2 is not added, so looking it up yields null rather than an empty list.
			combatTracks.Add(XMLEnums.ThemeId.CombatGeneral1, new List<string>());
			combatTracks.Add(XMLEnums.ThemeId.BattleSmall, new List<string>());
			combatTracks.Add(XMLEnums.ThemeId.BattleMedium, new List<string>());
			combatTracks.Add(XMLEnums.ThemeId.BattleSiege, new List<string>());
			combatTracks.Add(XMLEnums.ThemeId.LosingBattle, new List<string>());
			combatTracks.Add(XMLEnums.ThemeId.WinningBattle, new List<string>());
			combatTracks.Add(XMLEnums.ThemeId.SiegeShockNeg, new List<string>());
			combatTracks.Add(XMLEnums.ThemeId.SiegeShockPOS, new List<string>());
		}
	}
}
