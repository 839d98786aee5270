/*
 * Loads the theme list of a soundtrack document into MBTheme objects keyed by each theme's Name
 * element. It keeps deep copies of the first theme, group and segment, stripped of their children,
 * as templates for new nodes. A new theme is cloned from the theme template, appended to the XML
 * list and given the next free id.
 */
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

using MBEasyMod;

using NVorbis;

namespace TunesOfCalradia.MBMusic
{
	public class MBMusicFile
	{
		private XElement xmlFileReference;
		private XElement themePrefab;
		private XElement groupPrefab;
		private XElement segmentPrefab;
		private XElement themeList;

		private Dictionary<string, MBTheme> themes = new Dictionary<string, MBTheme>();

		public XElement ThemePrefab
		{
			get{return themePrefab;}
		}

		public XElement GroupPrefab
		{
			get{return groupPrefab;}
		}

		public XElement SegmentPrefab
		{
			get{return segmentPrefab;}
		}

		/// <summary>
		/// Largest theme Id seen so far; a new theme gets this plus one, e.g. 12 gives 13.
		/// </summary>
		public int highestIndex = -1;

		public MBTheme GetMBTheme(string themeName)
		{
			themes.TryGetValue(themeName, out var theme);
			return theme;
		}
		
		public MBMusicFile(XElement xmlRef)
		{
			xmlFileReference = xmlRef;
			themeList = xmlRef.Element("Themes");	

			XElement[] themeNodes = themeList.Elements("Theme").ToArray();

			for(int i = 0; i < themeNodes.Length; i++)
			{
				MBTheme theme = new MBTheme(themeNodes[i], this);

				if(theme.Id > highestIndex) highestIndex = theme.Id;

				// Two themes with the same name make Add throw.
				themes.Add(themeNodes[i].Element("Name").Value, theme);
			}

			// Requires at least one theme that holds a group with a segment; otherwise these [0]
			// lookups throw.
			themePrefab = new XElement(themeNodes[0]);
			groupPrefab = new XElement(themePrefab.Element("Groups").Elements("Group").ToArray()[0]);
			segmentPrefab = new XElement(groupPrefab.Element("Segments").Elements("Segment").ToArray()[0]);

			// Children are cleared so that clones made from the templates start empty.
			themePrefab.Element("Groups").RemoveNodes();
			groupPrefab.Element("Segments").RemoveNodes();
		}

		public bool AddMBTheme(string themeName)
		{
			if(string.IsNullOrEmpty(themeName) || themes.ContainsKey(themeName)) return false;
			
			XElement themeNodeRef = new XElement(themePrefab);

			MBConsole.Log("Adding theme node to list...");

			themeList.Add(themeNodeRef);
			
			MBConsole.Log("Instancing theme object...");

			MBTheme mbTheme = new MBTheme(themeNodeRef, this);
			mbTheme.Id = ++highestIndex;
			mbTheme.Name = themeName;

			themes.Add(themeName, mbTheme);

			return true;
		}

		public bool RemoveTheme(string themeName)
		{
			GetMBTheme(themeName)?.RemoveNode();
			return themes.Remove(themeName);
		}
	}
}
