// Stand-in of the game's base class of a module: only the members that ToCModule overrides.
// The game (here the example program) creates the module and calls them.
namespace TaleWorlds.MountAndBlade
{
	public abstract class MBSubModuleBase
	{
		protected internal virtual void OnSubModuleLoad()
		{
		}

		protected internal virtual void OnBeforeInitialModuleScreenSetAsRoot()
		{
		}

		public virtual void OnInitialState()
		{
		}
	}
}
