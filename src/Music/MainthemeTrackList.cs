/*
 * Collects, at construction, the full paths of all .ogg files in the menu music folder, resolved
 * against the working directory.
 */
using System.Collections.Generic;
using System.IO;

namespace TunesOfCalradia.Music
{
	public class MainthemeTrackList
	{
		private List<string> mainthemeTracks = new List<string>();
		public List<string> Mainthemes {get {return this.mainthemeTracks;}}

		public MainthemeTrackList()
		{
			mainthemeTracks.AddRange(Directory.GetFiles("../../Modules/TunesOfCalradia/ModuleData/music/Menu", "*.ogg"));
		}
	}
}
