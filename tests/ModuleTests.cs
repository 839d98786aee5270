/*
 * Drives ToCModule's load and initial-state hooks in a fresh GameFolder and checks what they leave
 * in the stub menu and the popup queue.
 */
using System.IO;
using System.Linq;

using MBEasyMod.Menu;
using MBEasyMod.Notification;
using TaleWorlds.MountAndBlade;
using Xunit;

namespace TunesOfCalradia.Tests
{
	public class ModuleTests
	{
		[Fact]
		public void OnSubModuleLoad_RegistersBothMenuOptions()
		{
			using(new GameFolder())
			{
				MBSubModuleBase module = new ToCModule();
				module.OnSubModuleLoad();

				Assert.Equal(new[] { "Verify music tracks", "Delete music tracks" }, MBMainMenu.Options.Select(option => option.Text));
			}
		}

		[Fact]
		public void OnInitialState_ShowsPatchNotesOnce()
		{
			using(GameFolder game = new GameFolder())
			{
				string notes = game.Combine("Modules/TunesOfCalradia/ToCPatchNotes.txt");
				MBSubModuleBase module = new ToCModule();

				module.OnInitialState();
				MBPopup popup = GameFolder.NextPopup();
				Assert.Equal(File.ReadAllText(notes), popup.Text);
				// Pressing the popup's only button is what removes the notes file, and with the
				// file gone the second OnInitialState raises nothing.
				popup.Buttons.Single().Action();
				Assert.False(File.Exists(notes));

				module.OnInitialState();
				Assert.Empty(MBPopup.Waiting);
			}
		}
	}
}
