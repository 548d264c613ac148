/*
 * Holds one tag's descriptive fields and turns them into a SQL value list of eleven quoted
 * strings.
 */
using System;

namespace LORBEREX.Model
{
    class TagModel
    {
        public string GroupName;
        public string TagName;
        public string Nickname;
        public string IOType;
        public string PlantNo;
        public string ItemNo;
        public string Description;
        public string Description2;
        public string Description3;
        public string Description4;
        public DateTime StartDate;

        /// <summary>
        /// Leaves every other field null and StartDate at DateTime.MinValue; ToSQLString then
        /// writes '' for each null field and 0001-01-01 00:00:00 as the start date.
        /// </summary>
        public TagModel(string groupName, string tagname)
        {
            GroupName = groupName;
            TagName = tagname;
        }

        public TagModel(string groupName, string tagname, string nickname, string iotype, string plantno, string itemno,
                string description, string description2, string description3, string description4, DateTime timeX)
        {
            GroupName = groupName;
            TagName = tagname;
            Nickname = nickname;
            IOType = iotype;
            PlantNo = plantno;
            ItemNo = itemno;
            Description = description;
            Description2 = description2;
            Description3 = description3;
            Description4 = description4;
            StartDate = timeX;
        }

        /// <summary>
        /// Order is group, tag, nickname, IO type, plant, item, the four descriptions, then the
        /// start date; each string passes through SqlEscape and every value is quoted.
        /// </summary>
        public string ToSQLString()
        {
            string x = string.Empty;

            x = x + "'" + SqlEscape(GroupName);
            x = x + "', '" + SqlEscape(TagName);
            x = x + "', '" + SqlEscape(Nickname);
            x = x + "', '" + SqlEscape(IOType);
            x = x + "', '" + SqlEscape(PlantNo);
            x = x + "', '" + SqlEscape(ItemNo);
            x = x + "', '" + SqlEscape(Description);
            x = x + "', '" + SqlEscape(Description2);
            x = x + "', '" + SqlEscape(Description3);
            x = x + "', '" + SqlEscape(Description4);
            x = x + "', '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss")+"'";

            return x;
        }

        /// <summary>
        /// Doubles single quotes so a value like it's stays one literal; null passes through and
        /// concatenates as empty.
        /// </summary>
        private static string SqlEscape(string s)
        {
            return s == null ? s : s.Replace("'", "''");
        }
    }
}
