/*
 * Maps a numeric RangeBar with a 0..100 scale onto a span of DateTimes and shows the selected
 * start and end as date and time labels. SetTimeRangeLimit stores the span, works out how many
 * ticks one bar unit covers, and resets the selection to the whole span. When the user drags the
 * bar, numRangeBar_RangeChanging turns the bar's positions back into times through deltaTick and
 * updates the labels.
 */
using System;
using System.Windows.Forms;

using LORBEREX.RangeBar;

namespace LORBEREX.Controls
{
    public partial class TimeRangeBar : UserControl
    {
        /// <summary>
        /// Both flags are public and checked by numRangeBar_RangeChanging; while either is true,
        /// moving the bar does not change the start and end times.
        /// </summary>
        public bool isInitialMode;
        public bool isAdjustRelated;

        DateTime _minDateTime;
        DateTime _maxDateTime;
        DateTime _startDateTime;
        DateTime _endDateTime;

        /// <summary>
        /// Ticks of time per bar unit, set by SetTimeRangeLimit.
        /// </summary>
        double deltaTick;

        int xMax, xMin;
        

        /// <summary>
        /// Sets the bar limits and selection to xMin and xMax (0 and 100) with 10 divisions. The
        /// initial span runs from 100 seconds ago to now, which makes one unit equal to one second.
        /// </summary>
        public TimeRangeBar()
        {
            InitializeComponent();

            InitializeLocalization();

            isAdjustRelated = false;
            isInitialMode = true;

            deltaTick = 0;
            xMax = 100;
            xMin = 0;

            numRangeBar.SetRangeLimit(xMin, xMax);
            numRangeBar.SelectRange(xMin, xMax);

           
            numRangeBar.DivisionNum = 10;

            DateTime dateTime = System.DateTime.Now;
            SetTimeRangeLimit(dateTime.AddSeconds(-100), dateTime);
        }

        void InitializeLocalization()
        {
            toLabel.Text = PluginCore.Localization.TextHelper.GetString("Label.TimeRangebar");
        }

        public DateTime StartDateTime
        {
            get
            {
                return _startDateTime;
            }
        }

        public DateTime EndDateTime
        {
            get
            {
                return _endDateTime;
            }
        }

        /// <summary>
        /// Resets the span and selects all of it. isInitialMode is raised first so the
        /// RangeChanging events fired by setting RangeMaximum and RangeMinimum are ignored. Only
        /// the minimum is cut to whole seconds, by the format-and-parse round trip.
        /// </summary>
        public void SetTimeRangeLimit(DateTime dateTime_min, DateTime dateTime_max)
        {
            isInitialMode = true;
            numRangeBar.Enabled = true;

            dateTime_min = DateTime.Parse(dateTime_min.ToString("yyyy/MM/dd HH:mm:ss"));
            setDisplayTime_Start(dateTime_min);
            setDisplayTime_End(dateTime_max);

            _minDateTime = dateTime_min;
            _maxDateTime = dateTime_max;
            _startDateTime = dateTime_min;
            _endDateTime = dateTime_max;

            // Example: a 100-second span is 1,000,000,000 ticks over 100 units, so deltaTick is
            // 10,000,000 ticks, one second per unit. A zero span gives 0, and the bar is then
            // disabled below.
            deltaTick = (double)(dateTime_max.Ticks - dateTime_min.Ticks) / (xMax - xMin);
           
            numRangeBar.RangeMaximum = xMax;
            numRangeBar.RangeMinimum = xMin;

            if (dateTime_max == dateTime_min)
            {
                numRangeBar.Enabled=false; 
            }

            isInitialMode = false;
        }

        void setDisplayTime_Start(DateTime dt)
        {
            startDateLabel.Text = dt.ToShortDateString();
            startTimeLabel.Text = dt.ToString("HH:mm:ss");
        }

        void setDisplayTime_End(DateTime dt)
        {
            endDateLabel.Text = dt.ToShortDateString();
            endTimeLabel.Text = dt.ToString("HH:mm:ss");
        }

        private void numRangeBar_RangeChanging(object sender,EventArgs e)
        {
            if ( isInitialMode || isAdjustRelated)
            {
                return;
            }
            else
            {
                // Blocks re-entry while the new times are computed and shown.
                isAdjustRelated = true;

                // Both ends are measured from _minDateTime. With one second per unit, RangeMinimum
                // 30 and RangeMaximum 70 give min + 30 s and min + 70 s.
                _startDateTime=_minDateTime.AddTicks((long)(deltaTick * numRangeBar.RangeMinimum));
                
                _endDateTime=_minDateTime.AddTicks((long)(deltaTick * numRangeBar.RangeMaximum));

                setDisplayTime_Start(_startDateTime);
                setDisplayTime_End(_endDateTime);

                isAdjustRelated = false;
            }
        }
    }
}
