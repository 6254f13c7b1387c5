using System;

namespace Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel.ScheduleInformaiton
{
    /// <summary>A time range of a schedule (only the hours and minutes count).</summary>
    public class TimeRangeDataModel
    {
        public DateTime StTime { get; set; }
        public DateTime EdTime { get; set; }

        /// <summary>The hour as the recorder's settings file keeps it (0 to 23).</summary>
        public static int ToIntHour(int hour)
        {
            return hour;
        }

        /// <summary>The minute as the recorder's settings file keeps it (0 to 59).</summary>
        public static int ToIntMinute(int minute)
        {
            return minute;
        }
    }
}
