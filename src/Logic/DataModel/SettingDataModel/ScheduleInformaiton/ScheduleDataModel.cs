using System.Collections.Generic;

namespace Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel.ScheduleInformaiton
{
    /// <summary>The recording schedule to write into a recorder's settings file.</summary>
    public class ScheduleDataModel
    {
        /// <summary>False when no schedule was entered; nothing is written then.</summary>
        public bool IsScheInput { get; set; }

        /// <summary>Whether each day records, by day number 1 to 7.</summary>
        public Dictionary<int, bool> RecordingDay { get; set; }

        public int EventRecordingTime { get; set; }
        public int PreRecordingTime { get; set; }

        /// <summary>The three time ranges of schedule recording.</summary>
        public TimeRangeDataModel[] ScheduleRecordRange { get; set; }

        /// <summary>The three time ranges of event recording.</summary>
        public TimeRangeDataModel[] EventRecordRange { get; set; }

        /// <summary>The recording mode of each of the six ranges.</summary>
        public int[] ScheduleRecordingFlag { get; set; }

        public int[] EventRecordingFlag { get; set; }
    }
}
