/*
 * Parses a soundtrack XML file into an MBMusicFile; XElement.Load throws on a missing or malformed
 * file.
 */
using System.Xml.Linq;
using TunesOfCalradia.MBMusic;

namespace TunesOfCalradia.XML
{
	public class XMLFileReaderHelper
	{
		public static string defaultSoundtrackLocation = "../../music/soundtrack.xml";
		
		public static MBMusicFile ReadFile(string path)
		{
			return new MBMusicFile(XElement.Load(path));
		}
	}
}
