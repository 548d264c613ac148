/*
 * Plain data records for tag groups and alarm conditions. AlarmIO_Model extends the group record
 * with a list of ConditionExp entries. ConditionExp turns a comparison string such as ">= 12.5"
 * into an operator and a float threshold, with a lastState flag that starts false.
 */
using System;
using System.Collections.Generic;

using ICPDAS.OPC.NET;

namespace LORBEREX.Actions
{
    public class GroupIO_Model
    {
        public string groupName;
        public GroupIO_Synchronous groupIO;
        public int updateRate;

        public List<string> tagNameLists;
        public List<string> dataTypeLists;

        public GroupIO_Model()
        { }
        public GroupIO_Model(string grpName, GroupIO_Synchronous grpIO, int rate, List<string> tagList, List<string> typeLists)
        {
            groupName = grpName;
            groupIO = grpIO;
            updateRate = rate;
            tagNameLists = tagList;
            dataTypeLists = typeLists;
        }
    }

    public class AlarmIO_Model : GroupIO_Model
    {
        public List<ConditionExp> conditionList;
        /// <summary>
        /// The implicit base call runs the empty parameterless GroupIO_Model constructor, so every
        /// field is assigned here directly and must be kept in step with the base constructor's
        /// assignments.
        /// </summary>
        public AlarmIO_Model(string grpName, GroupIO_Synchronous grpIO, int rate, List<string> tagList, List<string> typeLists, List<ConditionExp> condList)
        {
            groupName = grpName;
            groupIO = grpIO;
            updateRate = rate;
            tagNameLists = tagList;
            conditionList = condList;
            dataTypeLists = typeLists;
        }
    }

    public class ConditionExp
    {
        public string Operator;
        public float cpValue;
        public bool lastState;
        public ConditionExp()
        { }
        public ConditionExp(string op, float value)
        {
            Operator = op;
            cpValue = value;
            lastState = false;
        }
        /// <summary>
        /// Accepts "op value", e.g. "&gt;= 12.5" or "&gt;=12.5" gives "&gt;=" and 12.5; a leading
        /// "=", "&gt;" or "&lt;" is required for this form.
        /// </summary>
        public ConditionExp(string conditionStr)
        {
            if (conditionStr.StartsWith("=") || conditionStr.StartsWith(">") || conditionStr.StartsWith("<"))
            {
                // An operator with no following space gets one after its last character.
                int index = conditionStr.IndexOf(' ');
                if (index < 0)
                {
                    // Worked example: in ">=12.5" the last operator character is at index 1, so
                    // index becomes 2, the string becomes ">= 12.5", Operator is ">=" and "12.5"
                    // is parsed from index 3.
                    index = conditionStr.LastIndexOfAny(new char[] { '=', '>', '<' }) + 1;
                    conditionStr = conditionStr.Insert(index, " ");
                }
                Operator = conditionStr.Substring(0, index);
                float value = 0;
                // float.TryParse uses the current culture, so the decimal separator follows
                // machine settings; with a space already present, "> =5" gives operator ">" and
                // fails here on "=5".
                if (float.TryParse(conditionStr.Substring(index + 1), out value))
                {
                    cpValue = value;
                }
                else
                {
                    // An unparsable number leaves an empty operator and -9999 as the threshold.
                    Operator = "";
                    cpValue = -9999.0f;
                }
            }
            else
            {
                // Strings not starting with "=", ">" or "<" are kept whole as the operator with a
                // threshold of 0; a null string throws at StartsWith.
                Operator = conditionStr;
                cpValue = 0;
            }
            lastState = false;
        }
    }
}
