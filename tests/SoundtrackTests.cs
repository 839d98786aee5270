using System.Globalization;
using System.IO;

using TunesOfCalradia.MBMusic;
using TunesOfCalradia.XML;
using Xunit;

namespace TunesOfCalradia.Tests
{
	public class SoundtrackTests
	{
		private static MBMusicFile ReadStandInSoundtrack()
		{
			return XMLFileReaderHelper.ReadFile(Path.Combine(GameFolder.Root, "stubs/game/music/soundtrack.xml"));
		}

		[Fact]
		public void NewSegmentsAndThemes_GetIdsAboveTheHighestInTheWholeFile()
		{
			MBMusicFile file = ReadStandInSoundtrack();

			// The highest Id, 4, is a segment of the other theme.
			Assert.True(file.GetMBTheme("Main Theme").GetMBGroup("default group").AddMBSegment("New.ogg"));
			Assert.Equal(5, file.GetMBTheme("Main Theme").GetMBGroup("default group").GetMBSegment("New.ogg").Id);

			Assert.True(file.AddMBTheme("New Theme"));
			MBTheme theme = file.GetMBTheme("New Theme");
			// The theme gets 6, right after the segment's 5, so segments and themes draw their Ids
			// from one count over the whole file.
			Assert.Equal(6, theme.Id);
			// The new theme is expected to share Main Theme's ThemeType and to start without a
			// default group.
			Assert.Equal(file.GetMBTheme("Main Theme").ThemeType, theme.ThemeType);
			Assert.Null(theme.GetMBGroup("default group"));
		}

		[Fact]
		public void Intensity_IsReadTheSameWhateverTheCulture()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// de-DE writes decimals with a comma, so reading the file's Intensity with the current
			// culture would give a wrong value or fail.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Assert.Equal(0.5f, ReadStandInSoundtrack().GetMBTheme("Main Theme").GetMBGroup("default group").GetMBSegment("main_theme.ogg").Intensity);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void DuplicateAndBlankNames_AreRefused()
		{
			MBMusicFile file = ReadStandInSoundtrack();
			MBTheme theme = file.GetMBTheme("Campaign Standard");

			Assert.False(theme.GetMBGroup("default group").AddMBSegment("campaign_background.ogg"));
			Assert.False(theme.AddMBGroup("default group"));
			// A name made only of whitespace counts as blank.
			Assert.False(theme.AddMBGroup(" "));
			Assert.False(file.AddMBTheme("Main Theme"));
		}
	}
}
