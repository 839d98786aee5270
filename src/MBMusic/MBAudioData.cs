/*
 * Wraps one audio entry of the soundtrack XML. It keeps the path and sample length in fields and
 * writes every property change straight back into the wrapped XML element, so edits last once that
 * document is saved.
 */
using System.Xml.Linq;

namespace TunesOfCalradia.MBMusic
{
	public class MBAudioData
	{
		private string path = string.Empty;
		private MBMusicFile fileRef;
		private XElement xmlNodeReference;

		private ulong totalLengthInSamples = 0;

		public static int oneSecondSampleCount = 44305;
		
		public string Path
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
				xmlNodeReference.SetElementValue("Path", value);
			}
		}

		public ulong TotalLengthInSamples
		{
			get
			{
				return totalLengthInSamples;
			}
			set
			{
				totalLengthInSamples = value;
				xmlNodeReference.SetElementValue("TotalLengthInSamples", value);
			}
		}

		public MBAudioData(XElement xmlRef, MBMusicFile fileRef)
		{
			this.fileRef = fileRef;
			xmlNodeReference = xmlRef;

			this.path = xmlRef.Element("Path").Value;
			// A length that fails to parse leaves the field at 0.
			ulong.TryParse(xmlRef.Element("TotalLengthInSamples").Value, out this.totalLengthInSamples);
		}
	}
}
