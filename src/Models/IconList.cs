/*
 * Provides one shared table of named icons plus folder paths for movie, photo and music icons.
 * Instance builds the table on first access. GetIcon looks an entry up by name and returns an
 * empty IconData rather than null when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace Evravel.Models
{
    public class IconList
    {
        /// <summary>
        /// Created lazily by Instance and kept for the life of the app.
        /// </summary>
        private static IconList instance;
        public string Movie = "..\\Images\\icons\\Movie\\";
        public string Photo = "..\\Images\\icons\\Photo\\";
        public string Music = "..\\Images\\icons\\Music\\";

        public List<IconData> IconLists = new List<IconData>();

        /// <summary>
        /// Private, so Instance is the only way to get the table; entries are added in order, icon1
        /// to icon11.
        /// </summary>
        private IconList()
        {
            IconLists.Add(new IconData { Name = "icon1", Icon = "..\\Images\\icons\\icon_19x19_01.png", IconOver = "icon_19x19_01_over.png" });
            IconLists.Add(new IconData { Name = "icon2", Icon = "..\\Images\\icons\\icon_19x19_02.png", IconOver = "icon_19x19_02_over.png" });
            IconLists.Add(new IconData { Name = "icon3", Icon = "..\\Images\\icons\\icon_19x19_03.png", IconOver = "icon_19x19_03_over.png" });
            IconLists.Add(new IconData { Name = "icon4", Icon = "..\\Images\\icons\\icon_19x19_04.png", IconOver = "icon_19x19_04_over.png" });
            IconLists.Add(new IconData { Name = "icon5", Icon = "..\\Images\\icons\\icon_19x19_05.png", IconOver = "icon_19x19_05_over.png" });
            IconLists.Add(new IconData { Name = "icon6", Icon = "..\\Images\\icons\\icon_19x19_06.png", IconOver = "icon_19x19_06_over.png" });
            IconLists.Add(new IconData { Name = "icon7", Icon = "..\\Images\\icons\\icon_19x19_07.png", IconOver = "icon_19x19_07_over.png" });
            IconLists.Add(new IconData { Name = "icon8", Icon = "..\\Images\\icons\\icon_19x19_08.png", IconOver = "icon_19x19_08_over.png" });
            IconLists.Add(new IconData { Name = "icon9", Icon = "..\\Images\\icons\\icon_19x19_09.png", IconOver = "icon_19x19_09_over.png" });
            IconLists.Add(new IconData { Name = "icon10", Icon = "..\\Images\\icons\\icon_19x19_10.png", IconOver = "icon_19x19_10_over.png" });
            IconLists.Add(new IconData { Name = "icon11", Icon = "..\\Images\\icons\\icon_19x19_11.png", IconOver = "icon_19x19_11_over.png" });

        }

        public static IconList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new IconList();
                }
                return instance;
            }
        }

        /// <summary>
        /// Scans in list order and returns the first entry whose Name matches exactly, with case
        /// counted. For example, GetIcon("icon3") returns the third entry, while GetIcon("Icon3")
        /// or an unknown name returns a new IconData whose Name, Icon and IconOver are all null.
        /// </summary>
        public IconData GetIcon(string name)
        {
            foreach (IconData v in IconLists)
            {
                if (v.Name.Equals(name))
                {
                    return v;
                }
            }

            return new IconData();
        }
    }

    /// <summary>
    /// Plain data holder; callers that get the fallback from GetIcon must allow for null paths.
    /// </summary>
    public class IconData
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public string IconOver { get; set; }

        public IconData()
        {
        }
    }
}
