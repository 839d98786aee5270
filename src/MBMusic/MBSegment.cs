/*
 * Wraps one Segment XML element, caching its Name, Id, Intensity and ThemeId and writing each
 * setter's new value back into the matching child element. The constructor builds an MBAudioData
 * from the AudioData child and parses the other children. RemoveNode lets the owning group detach
 * the element when the segment is removed.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using TunesOfCalradia.XML;

namespace TunesOfCalradia.MBMusic
{
    public class MBSegment
    {
        private MBMusicFile fileRef;
        private XElement xmlNodeReference;

        private MBAudioData audioData;
        private XMLEnums.ThemeId themeId;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                xmlNodeReference.SetElementValue("Name", value);
            }
        }
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                xmlNodeReference.SetElementValue("Id", value);
            }
        }
        public float Intensity
        {
            get
            {
                return intensity;
            }
            set
            {
                intensity = value;
                xmlNodeReference.SetElementValue("Intensity", value);
            }
        }
        public MBAudioData AudioData
        {
            get
            {
                return audioData;
            }
        }
        public XMLEnums.ThemeId ThemeId
        {
            get
            {
                return themeId;
            }
            set
            {
                themeId = value;
                // The enum is stored as its integer value, and Enum.TryParse in the constructor
                // accepts that numeric text and reads it back.
                xmlNodeReference.SetElementValue("ThemeId", (int)value);
            }
        }

        private string name = string.Empty;
        /// <summary>
        /// The constructor replaces these defaults, and a failed parse leaves 0 rather than -1 or
        /// 0.5.
        /// </summary>
        private int id = -1;
        private float intensity = 0.5f;

        public MBSegment(XElement xmlRef, MBMusicFile fileRef)
        {
            this.fileRef = fileRef;

            xmlNodeReference = xmlRef;

            // AudioData has only a getter, so the wrapper made here is the only one this segment
            // holds.
            audioData = new MBAudioData(xmlRef.Element("AudioData"), fileRef);

            name = xmlRef.Element("Name").Value;
            int.TryParse(xmlRef.Element("Id").Value, out id);
            // Invariant culture makes the decimal point the separator, so text like 0.75 reads the
            // same under any machine locale.
            float.TryParse(xmlRef.Element("Intensity").Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out intensity);
            // A failed parse leaves themeId at the enum's zero value.
            Enum.TryParse(xmlRef.Element("ThemeId").Value, out themeId);
        }
        /// <summary>
        /// Detaches this node from the document; the group calls it when the segment is removed.
        /// </summary>
        internal void RemoveNode()
        {
            xmlNodeReference.Remove();
        }
    }
}
