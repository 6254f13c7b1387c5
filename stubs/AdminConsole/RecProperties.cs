// Replacement for the recorder settings document of the Lorvolin.Bus.AdminConsole libraries
// (Lorvolin.Bus.AdminConsole.AcDocument.RecProperties), written from the library's calls; it is not
// the maker's library. It holds the properties of a recorder's settings file, each named by its kind
// and one to three slot numbers; DataFileCtrl reads and writes them in a text format of its own.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Lorvolin.Bus.AdminConsole.AcDocument
{
    public class RecProperties
    {
        /// <summary>Result of GetValue and SetValue when it was done.</summary>
        public const int ResultOk = 0;

        /// <summary>Result of GetValue when the file holds no such property, or not one of that type.</summary>
        public const int ResultNoValue = -1;

        /// <summary>The kinds of property; a value's kind is passed as its number.</summary>
        public enum PropRecKind
        {
            PropCamType, PropCamDispType, PropCamTitle, PropCamIP, PropCamMAC, PropCamUser, PropCamPassword, PropCamPort,
            PropCamRecMethod, PropCamRecRate, PropCamRecQuality, PropCamRecAudio, PropCamMicAudLinkCamID, PropCamSmartCoding, PropCamPIR,
            PropScheWeek, PropScheEvtTime, PropSchePreTime,
            PropScheSTHour, PropScheSTMinute, PropScheEDHour, PropScheEDMinute,
            PropScheEvtSTHour, PropScheEvtSTMinute, PropScheEvtEDHour, PropScheEvtEDMinute,
            PropScheEnaDay, PropScheEvtRecTime, PropScheEvtRecPre,
            PropScheEvtHourS, PropScheEvtMinS, PropScheEvtHourE, PropScheEvtMinE,
            PropDayevtHourS, PropDayevtMinS, PropDayevtHourE, PropDayevtMinE,
            PropScheRecMode4, PropScheEvtRecMode4,
            PropLanguage, PropDateFormat, PropTimeFormat, PropTimeZone,
        }

        /// <summary>The text of each value by its key "Kind[slot,...]": numbers in decimal, bytes in hex with hyphens.</summary>
        internal SortedDictionary<string, string> Values { get; } = new SortedDictionary<string, string>(StringComparer.Ordinal);

        public int GetValue(int kind, int index, ref int value)
        {
            string text = null;
            int number;
            if (GetValue(kind, index, ref text) != ResultOk || !int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return ResultNoValue;
            }
            value = number;
            return ResultOk;
        }

        public int GetValue(int kind, int index, ref string value)
        {
            string text;
            if (!Values.TryGetValue(Key(kind, index), out text))
            {
                return ResultNoValue;
            }
            value = text;
            return ResultOk;
        }

        public int SetValue(int kind, int index, int value)
        {
            return Set(Key(kind, index), value);
        }

        public int SetValue(int kind, int index, string value)
        {
            Values[Key(kind, index)] = value ?? string.Empty;
            return ResultOk;
        }

        public int SetValue(int kind, int index, byte[] value)
        {
            Values[Key(kind, index)] = BitConverter.ToString(value);
            return ResultOk;
        }

        public int SetValue(int kind, int index1, int index2, int value)
        {
            return Set(Key(kind, index1, index2), value);
        }

        public int SetValue(int kind, int index1, int index2, int index3, int value)
        {
            return Set(Key(kind, index1, index2, index3), value);
        }

        private int Set(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
            return ResultOk;
        }

        private static string Key(int kind, params int[] slots)
        {
            return (PropRecKind)kind + "[" + string.Join(",", slots) + "]";
        }
    }
}
