/*
 * Declares the numeric theme ids, used as track-list keys and set on segments, and a set of theme
 * types.
 */
namespace TunesOfCalradia.XML
{
	public class XMLEnums
	{
		/// <summary>
		/// Values are explicit and not consecutive, so adding or reordering members leaves existing
		/// numbers unchanged; changing a value changes the number behind that name.
		/// </summary>
		public enum ThemeId
		{
			BackgroundGeneral = 1,
			Victory = 2,
			AseraiLowMorale = 3,
			AseraiVictory = 4,
			MainTheme = 5,
			LowMorale = 7,
			LosingBattle = 9,
			BattleMedium = 10,
			WinningBattle = 11,
			BattleSmall = 12,
			BattleSiege = 13,
			SiegeShockNeg = 14,
			SiegeShockPOS = 15,
			BattaniaLowMorale = 16,
			BattaniaVictory = 17,
			SturgiaLowMorale = 18,
			SturgiaVictory = 19,
			KuzaitLowMorale = 20,
			KuzaitVictory = 21,
			EmpireLowMorale = 22,
			EmpireVictory = 23,
			VlandiaLowMorale = 24,
			VlandiaVictory = 25,
			Defeat = 26,
			AseraiMasterTheme = 28,
			BattaniaMasterTheme = 29,
			EmpireMasterTheme1 = 30,
			EmpireMasterTheme2 = 31,
			KuzaitMasterTheme = 32,
			SturgiaMasterTheme = 33,
			VlandiaMasterTheme = 34,
			CombatGeneral1 = 35,
			CombatGeneral2 = 36
		}
		
		public enum ThemeType
		{
			BackgroundMusic = 1,
			Battle = 3,
			BattleEnd = 5,
			MainTheme = 7
		}
	}
}
