/*
 * Extends TagValueModel with an alarm state and its own SQL value list, which writes the message
 * as one field instead of the base class's five.
 */
namespace LORBEREX.Model
{
    class AlarmValueModel : TagValueModel
    {
        public int AlarmState;

        public AlarmValueModel()
        {
            AlarmState = 0;
        }

        /// <summary>
        /// The float-value base constructor stores the number in Value and its text in Msg; st then
        /// becomes AlarmState.
        /// </summary>
        public AlarmValueModel(string groupName, string tagName, float msg, System.DateTime timeX, System.DateTime startDate,int st)
            :base(groupName,tagName,msg,timeX,startDate)
        {
            AlarmState = st;
        }

        /// <summary>
        /// AlarmState keeps its default of 0 on this path.
        /// </summary>
        public AlarmValueModel(string groupName,string DeviceName, string tagName, string msg, System.DateTime timeX, System.DateTime startDate, string phoneNo)
            :base(groupName,DeviceName,tagName,msg,timeX,startDate,phoneNo)
        {

        }

        /// <summary>
        /// Builds seven quoted, comma-separated values: date, time, group, tag, phone, message and
        /// start date, each string passed through SqlEscape; AlarmState and DeviceID are not
        /// written.
        /// </summary>
        public override string ToSQLString()
        {
            string x = string.Empty;

            x = x + "'" + SqlEscape(Update_Date);
            x = x + "', '" + SqlEscape(Update_Time);
            x = x + "', '" + SqlEscape(GroupName);
            x = x + "', '" + SqlEscape(TagName);
            x = x + "', '" + SqlEscape(PhoneNo);
            x = x + "', '" + SqlEscape(Msg);
            x = x + "', '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";

            return x;
        }
    }
}
