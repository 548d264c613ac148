/*
 * Holds one group's settings and turns them into a SQL value list of five fields.
 */
using System;

namespace LORBEREX.Model
{
    class GroupModel
    {
        public string GroupName;
        public int GroupType;
        public int UpdateRate;
        public string GroupDescription;
        public DateTime StartDate;

        public GroupModel()
        {
        }

        public GroupModel(string name, int type, int updaterate, string description, DateTime timeX)
        {
            GroupName = name;
            GroupType = type;
            UpdateRate = updaterate;
            GroupDescription = description;
            StartDate = timeX;
        }

        /// <summary>
        /// Yields 'name', type, rate, 'description', 'yyyy-MM-dd HH:mm:ss' with the two integers
        /// unquoted, e.g. 'G1', 2, 500, 'it''s', '…'.
        /// </summary>
        public string ToSQLString()
        {
            return "'"+SqlEscape(GroupName)+"', "
                + GroupType + ", "
                + UpdateRate + ", '"
                + SqlEscape(GroupDescription) + "', '"
                + StartDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
        }

        /// <summary>
        /// Doubles each single quote, so it's becomes it''s; null passes through and concatenates
        /// as empty text.
        /// </summary>
        private static string SqlEscape(string s)
        {
            return s == null ? s : s.Replace("'", "''");
        }
    }
}
