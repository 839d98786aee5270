/*
 * Wraps one Theme XML element and its Groups child, holding an MBGroup for each Group element
 * keyed by name. Building each group also loads its segments and raises the file-wide segment Id
 * counter. Setters write their values into the element as they change. Groups are added by cloning
 * the file's group prefab, and removed by detaching the node before dropping the dictionary entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TunesOfCalradia.XML;

namespace TunesOfCalradia.MBMusic
{
    public class MBTheme
    {
        private MBMusicFile fileRef;
        private XElement xmlNodeReference;

        private XElement groupList;
        private XMLEnums.ThemeType themeType;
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
        public XMLEnums.ThemeType ThemeType
        {
            get
            {
                return themeType;
            }
            set
            {
                themeType = value;
                // The value is stored under ThemeTypeInt as a number, and the constructor's
                // Enum.TryParse reads the numeric text back.
                xmlNodeReference.SetElementValue("ThemeTypeInt", (int)value);
            }
        }

        private string name = string.Empty;
        private int id = -1;
        private Dictionary<string, MBGroup> groups = new Dictionary<string, MBGroup>();

        public MBTheme(XElement xmlRef, MBMusicFile fileRef)
        {
            this.fileRef = fileRef;

            xmlNodeReference = xmlRef;

            groupList = xmlRef.Element("Groups");
            foreach (XElement element in groupList.Elements("Group").ToArray())
            {
                MBGroup mbGroup = new MBGroup(element, fileRef);
                // Group names must be unique within the theme, because Dictionary.Add throws on a
                // repeated key.
                groups.Add(element.Element("Name").Value, mbGroup);
            }

            name = xmlRef.Element("Name").Value;
            int.TryParse(xmlRef.Element("Id").Value, out id);
            // A failed parse leaves themeType at the enum's zero value.
            Enum.TryParse(xmlRef.Element("ThemeTypeInt").Value, out themeType);
        }
        /// <summary>
        /// Removes the node from the document; the file calls it when the theme is removed.
        /// </summary>
        internal void RemoveNode()
        {
            xmlNodeReference.Remove();
        }

        public MBGroup GetMBGroup(string groupName)
        {
            groups.TryGetValue(groupName, out MBGroup group);
            return group;
        }
        public bool AddMBGroup(string groupName)
        {
            // Unlike segment names, group names are refused when whitespace-only as well as when
            // null or empty.
            if (string.IsNullOrWhiteSpace(groupName) || groups.ContainsKey(groupName)) {
                return false;
            }

            // The clone leaves the prefab unchanged. Any Segment elements the prefab holds are
            // loaded by the MBGroup constructor and raise highestIndex.
            XElement newGroup = new XElement(fileRef.GroupPrefab);
            groupList.Add(newGroup);

            // Only Name is set here, so SerializationId keeps whatever value the prefab holds.
            var newGroupMB = new MBGroup(newGroup, fileRef)
            {
                Name = groupName,
            };

            groups.Add(groupName, newGroupMB);

            return true;
        }
        /// <summary>
        /// Drops the wrapper from the dictionary and its XML node from the document.
        /// </summary>
        public bool RemoveMBGroup(string groupName)
        {
            // This follows the same order as segment removal: detach the node while the wrapper
            // can still be found, then remove the key. An unknown name returns false.
            GetMBGroup(groupName)?.RemoveNode();
            return groups.Remove(groupName);
        }
    }
}
