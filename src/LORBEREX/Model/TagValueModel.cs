/*
 * Holds one received tag value with its date, time, group, tag and message, and renders it as an
 * eleven-value SQL list. The time format depends on the main form's data source type, and a
 * counter message is split into five columns. AlarmValueModel reuses the constructors and
 * SqlEscape.
 */
using System;
using System.Linq;
using LORBEREX.Actions;

namespace LORBEREX.Model
{
    class TagValueModel
    {
        /// <summary>
        /// 更新日期，格式：yyyyMMdd
        /// </summary>
        public string Update_Date;
        /// <summary>
        /// 更新時間，格式：HHmmss
        /// </summary>
        public string Update_Time;
        /// <summary>
        /// 群組名稱，ex: MyTestGroup
        /// </summary>
        public string GroupName;
        /// <summary>
        /// 標籤名稱，ex: DATA_GROUP_02
        /// </summary>
        public string TagName;
        /// <summary>
        /// Set only by the float constructor; the string constructor resets it to 0.
        /// </summary>
        public float  Value;                    //數值
        public string Msg;                      //訊息
        public DateTime StartDate;              //更新時間 yyyy-MM-dd HH:mm:ss

        public string PhoneNo;                  //設備電話號碼
        //reference
        public string DeviceID;                 //設備名稱         
        /// <summary>
        /// Keeps the raw timeX, including DateTime.MinValue, which the date and time strings leave
        /// empty.
        /// </summary>
        public DateTime TimeStamp;              //更新日期時間(timestem)
        public GroupIO_Model GrpIOModel;        // description for update cell


        public TagValueModel()
        {
        }

        /// <summary>
        /// Chains to the string constructor with msg's text as Msg and empty device and phone
        /// values.
        /// </summary>
        public TagValueModel(string groupName, string tagName, float msg,
                DateTime timeX, DateTime startDate)
            : this(groupName, string.Empty, tagName, msg.ToString(), timeX, startDate, string.Empty)
        {
            // Must follow the chained constructor, which sets Value to 0.
            Value = msg;
        }

        public TagValueModel(string groupName, string DeviceName, string tagName, string msg,
                DateTime timeX, DateTime startDate, string phoneNo)
        {
            GroupName = groupName;
            TagName = tagName;
            DeviceID = DeviceName;

            // DateTime.MinValue marks no time: both strings become empty rather than formatting
            // year 1.
            if (timeX != DateTime.MinValue)
            {
                Update_Date = timeX.ToString("yyyyMMdd");   //yyyyMMdd
                // With an MQ broker source, milliseconds are kept: 14:05:09.123 becomes
                // "140509123" instead of "140509".
                if (Globals.MainForm.RTSrcOpType == SrcOpType.MQ_BROKER)    //for HHmmssfff format string
                {
                    Update_Time = timeX.ToString("HHmmssfff");  
                }
                else
                {
                    Update_Time = timeX.ToString("HHmmss");                     //HHmmss
                }
                
            }
            else
            {
                Update_Date = string.Empty;
                Update_Time = string.Empty;
            }
            Value = 0;
            Msg = msg;
            StartDate = startDate;      //yyyy-MM-dd HH:mm:ss

            // Stored even when it is DateTime.MinValue, unlike the two strings.
            TimeStamp = timeX;          //avoid timeX is empty
            PhoneNo = phoneNo;
        }

        /// <summary>
        /// Always yields eleven values: date, time, group, tag, phone, five message fields and the
        /// start date. Msg must be non-null.
        /// </summary>
        public virtual string ToSQLString()
        {
            string x = string.Empty;
            string m = string.Empty;

            x = x + "'" + SqlEscape(Update_Date);
            x = x + "', '" + SqlEscape(Update_Time);
            x = x + "', '" + SqlEscape(GroupName);
            x = x + "', '" + SqlEscape(TagName);
            x = x + "', '" + SqlEscape(PhoneNo);

            //計數器PLC僅上傳『COUNT』一個字串，要自行拆解為 DI;DO;AI;AO;CT 共五項放在資料庫不同欄位
            //例如：DI,0000000000000001;DO,0000000000000010;AI,+00100.12;AO,-00500.25;CT,00000001
            if (Msg.Contains("DI"))
            {
                // Any Msg containing "DI" takes this path, and it needs at least five ';' parts.
                string[] arr = Msg.Split(';');
                // Trim strips the listed letters and commas from both ends of each part, so
                // "AI,+00100.12" becomes "+00100.12" and "CT,00000001" becomes "00000001".
                m = arr[0].Trim(new char[] { 'D', 'I', ',' }) + ';'
                    + arr[1].Trim(new char[] { 'D', 'O', ',' }) + ';'
                    + arr[2].Trim(new char[] { 'A', 'I', ',' }) + ';'
                    + arr[3].Trim(new char[] { 'A', 'O', ',' }) + ';'
                    + arr[4].Trim(new char[] { 'C', 'T', ',' });

                // Turning each ';' into a quote-comma-quote separator gives five quoted columns.
                x = x + "', '" + SqlEscape(m).Replace(";","', '");
            }
            else
            {
                // Writes four empty columns, then the whole message as the fifth, with ';' turned
                // into ',' so it cannot be read as a separator.
                x = x + "', '','','','','"+ SqlEscape(Msg).Replace(';', ',');
            }
            
            // The start date is formatted directly rather than through SqlEscape, since its format
            // has no quotes.
            x = x + "', '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";

            return x;
        }

        /// <summary>
        /// Protected so that AlarmValueModel can escape its own fields the same way.
        /// </summary>
        protected static string SqlEscape(string s)
        {
            return s == null ? s : s.Replace("'", "''");
        }
    }
}
