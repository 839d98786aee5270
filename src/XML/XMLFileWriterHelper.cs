/*
 * Saves an MBMusicFile by reading its private root element through reflection and writing that
 * element to the given path.
 */
using TunesOfCalradia.MBMusic;
using System.Xml.Linq;

namespace TunesOfCalradia.XML
{
	public class XMLFileWriterHelper
	{
		public static bool WriteFile(string path, MBMusicFile file)
		{
			XElement fieldRef = null;

			try
			{
				fieldRef = (XElement)file.GetType().GetField("xmlFileReference", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(file);
			} catch {return false;}
			
			if(fieldRef == null) return false;

			// Errors from Save are not caught and reach the caller.
			fieldRef.Save(path);

			return true;
		}
	}
}
