/*
 * Reads time ranges, groups, machine IDs and records from a database through one DBActor, which is
 * always created as an MSAccessDBActor. OpenExhibition is the only method that takes a file path:
 * it connects, logs any DbException to the main form's output list, and then disconnects. Each
 * query method calls ResumeConnectDatabase, delegates to the actor, and calls DisconnectDatabase,
 * so no connection is left open between calls. Dispose passes disposal on to the actor.
 */
namespace LORBEREX.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using LORBEREX.Actions;
    using PluginCore.Localization;

    public class DataExhibitor : IDisposable
    {
        /// <summary>
        /// Owned for the lifetime of this object and released in Dispose; OpenExhibition casts it
        /// back to MSAccessDBActor to reach ConnectDatabase(string).
        /// </summary>
        private LORBEREX.Actions.DBActor dbactor;

        public DataExhibitor()
        {
            this.dbactor = new LORBEREX.Actions.MSAccessDBActor();
        }

        public void CancelExhibition()
        {
            this.dbactor.CancleExecuteSQLCommand();
        }

        public void CloseExhibition()
        {
            this.dbactor.DisconnectDatabase();
        }

        public void Dispose()
        {
            this.dbactor.Dispose();
        }

        /// <summary>
        /// Returns DateTime.MinValue whenever the actor's result is not a boxed DateTime, for
        /// example null or DBNull.
        /// </summary>
        public DateTime GetMaxDateTime(string tablename)
        {
            this.dbactor.ResumeConnectDatabase();
            DateTime maxValue = DateTime.MinValue;
            object maxDateTime = this.dbactor.GetMaxDateTime(tablename, false);
            if (maxDateTime is DateTime)
            {
                maxValue = (DateTime) maxDateTime;
            }
            this.dbactor.DisconnectDatabase();
            return maxValue;
        }

        /// <summary>
        /// Returns null when the actor returns no rows; otherwise returns [max, min] taken from the
        /// first row's first two cells.
        /// </summary>
        public DateTime[] GetMaxMinDateTime(string tablename)
        {
            DateTime[] timeArray = null;
            this.dbactor.ResumeConnectDatabase();
            List<object[]> maxMinDateTime = this.dbactor.GetMaxMinDateTime(tablename);
            // The start time is read while the connection is still open because it is needed after
            // the disconnect, as the fallback when the max cell is empty.
            object startDateTime = this.dbactor.GetStartDateTime(TableName.GroupDef);
            this.dbactor.DisconnectDatabase();
            if (maxMinDateTime.Count > 0)
            {
                timeArray = new DateTime[2];
                if (((maxMinDateTime != null) && (maxMinDateTime[0] != null)) && !string.IsNullOrEmpty(maxMinDateTime[0][0].ToString()))
                {
                    IFormatProvider provider = System.Globalization.CultureInfo.CurrentCulture;
                    string maxText = (string) maxMinDateTime[0][0];
                    string minText = (string) maxMinDateTime[0][1];
                    // The pattern is chosen by length: a 17-character value uses the millisecond
                    // pattern, and a 14-character value uses the seconds-only pattern.
                    if (maxText.Length > 14)
                    {
                        timeArray[0] = DateTime.ParseExact(maxText, "yyyyMMddHHmmssfff", provider);
                        timeArray[1] = DateTime.ParseExact(minText, "yyyyMMddHHmmssfff", provider);
                        return timeArray;
                    }
                    timeArray[0] = DateTime.ParseExact(maxText, "yyyyMMddHHmmss", provider);
                    timeArray[1] = DateTime.ParseExact(minText, "yyyyMMddHHmmss", provider);
                    return timeArray;
                }
                // Both entries receive the same start time. If the conversion throws, both stay at
                // their default of DateTime.MinValue.
                try
                {
                    timeArray[0] = System.Convert.ToDateTime(startDateTime);
                    timeArray[1] = timeArray[0];
                }
                catch (Exception)
                {
                }
            }
            return timeArray;
        }

        public DateTime GetMinDateTime(string tablename)
        {
            this.dbactor.ResumeConnectDatabase();
            DateTime minValue = DateTime.MinValue;
            object minDateTime = this.dbactor.GetMinDateTime(tablename, false);
            if (minDateTime is DateTime)
            {
                minValue = (DateTime) minDateTime;
            }
            this.dbactor.DisconnectDatabase();
            return minValue;
        }

        /// <summary>
        /// The connection is closed straight after opening, whether or not it failed. Only
        /// DbException is caught here, so other exceptions reach the caller.
        /// </summary>
        public void OpenExhibition(string fullpath)
        {
            try
            {
                (this.dbactor as LORBEREX.Actions.MSAccessDBActor).ConnectDatabase(fullpath);
            }
            catch (DbException ex)
            {
                string message = string.Format(TextHelper.GetString("Info.DbConnFailed"), this.dbactor.ToString());
                Globals.MainForm.OutputMsgList.AddMsgByTime(message + "\r\nmessage: " + ex.Message);
            }
            this.dbactor.DisconnectDatabase();
        }

        /// <summary>
        /// The table is passed by ref, so the actor may fill it or replace the caller's reference.
        /// </summary>
        public void ShowGroups(ref DataTable datatable)
        {
            this.dbactor.ResumeConnectDatabase();
            this.dbactor.ShowGroups(ref datatable);
            this.dbactor.DisconnectDatabase();
        }

        public void ShowMachineID(ref DataTable datatable, string groupname, string tablename)
        {
            this.dbactor.ResumeConnectDatabase();
            this.dbactor.ShowDistMachineID(ref datatable, groupname, tablename);
            this.dbactor.DisconnectDatabase();
        }

        /// <summary>
        /// The checked ID and phone pairs and the date range are passed to the actor unchanged.
        /// </summary>
        public void ShowRecordsByGroup(ref DataTable datatable, string groupname, string tablename, List<IdPhoneElement> checkedlist, DateTime startdate, DateTime enddate)
        {
            this.dbactor.ResumeConnectDatabase();
            this.dbactor.ShowTagsValuesByGroup(ref datatable, groupname, tablename, checkedlist, startdate, enddate);
            this.dbactor.DisconnectDatabase();
        }
    }
}
