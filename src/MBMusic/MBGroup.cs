/*
 * Wraps one Group XML element and the Segment elements under its Segments child, keeping a
 * dictionary of MBSegment wrappers keyed by segment name in step with the document. Property
 * setters write straight through to the element, so edits land in the XML at once. Adding a
 * segment clones the file's segment prefab, appends it and numbers it from the file-wide
 * highestIndex counter that loading also raises. Removing a segment detaches its node and then
 * drops the dictionary entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TunesOfCalradia.MBMusic
{
    public class MBGroup
    {
        private MBMusicFile fileRef;
        private XElement xmlNodeReference;

        private XElement segmentList;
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
        public int SerializationId
        {
            get
            {
                return serializationId;
            }
            set
            {
                serializationId = value;
                xmlNodeReference.SetElementValue("Serialization_Id", value);
            }
        }

        private string name = string.Empty;
        private Dictionary<string, MBSegment> segments = new Dictionary<string, MBSegment>();
        private int serializationId = -1;

        public MBGroup(XElement xmlRef, MBMusicFile fileRef)
        {
            this.fileRef = fileRef;

            xmlNodeReference = xmlRef;

            segmentList = xmlRef.Element("Segments");
            foreach (XElement element in segmentList.Elements("Segment").ToArray())
            {
                MBSegment mbSeg = new MBSegment(element, fileRef);
                // Loading keeps fileRef.highestIndex at the largest Id seen, so Ids later handed
                // out by AddMBSegment come after every loaded one.
                if (mbSeg.Id > fileRef.highestIndex)
                {
                    fileRef.highestIndex = mbSeg.Id;
                }
                // Keys come from each Segment's Name child, and Dictionary.Add throws if two
                // segments in the group share a name.
                segments.Add(element.Element("Name").Value, mbSeg);
            }

            name = xmlRef.Element("Name").Value;
            // If the parse fails, TryParse writes 0, so the -1 default does not survive a
            // malformed value.
            int.TryParse(xmlRef.Element("Serialization_Id").Value, out serializationId);
        }
        /// <summary>
        /// Removes the node from the document; the theme calls it when the group is removed.
        /// </summary>
        internal void RemoveNode()
        {
            xmlNodeReference.Remove();
        }

        public MBSegment GetMBSegment(string segmentName)
        {
            segments.TryGetValue(segmentName, out MBSegment segment);
            return segment;
        }
        public bool AddMBSegment(string segmentName)
        {
            // Only null or empty names are refused here, so a whitespace-only name is accepted.
            if (string.IsNullOrEmpty(segmentName) || segments.ContainsKey(segmentName))
            {
                return false;
            }

            // The XElement copy constructor clones the prefab, so each segment gets its own node
            // and the prefab stays unchanged.
            XElement newSegment = new XElement(fileRef.SegmentPrefab);
            segmentList.Add(newSegment);

            // The counter is pre-incremented: with highestIndex at 7 the new segment gets Id 8 and
            // the counter stays at 8. The initializer's setters also write Id and Name into the
            // cloned node.
            var newSegmentMB = new MBSegment(newSegment, fileRef)
            {
                Id = ++fileRef.highestIndex,
                Name = segmentName,
            };

            segments.Add(segmentName, newSegmentMB);
            return true;
        }
        /// <summary>
        /// Drops the wrapper from the dictionary and its XML node from the document.
        /// </summary>
        public bool RemoveMBSegment(string segmentName)
        {
            // The lookup must come before Remove, because in the other order the wrapper would be
            // gone and its node left in the document. A missing name skips the node step and
            // returns false.
            GetMBSegment(segmentName)?.RemoveNode();
            return segments.Remove(segmentName);
        }
    }
}
