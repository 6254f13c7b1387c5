using System;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>The answer of the summer time CGI.</summary>
    public class SummerInfoData
    {
        public SummerInfoData(CatalogInfoCallCgiResult result, SummerInfoItem item)
        {
            Result = result;
            Item = item;
        }

        public CatalogInfoCallCgiResult Result { get; set; }
        public SummerInfoItem Item { get; private set; }
    }

    /// <summary>The summer time periods of a device (T_MEQUIPMENT SUMMER_ON/OFF_DATETIME1 to 10); null where none is set.</summary>
    public class SummerInfoItem
    {
        public const int PeriodCount = 10;

        public SummerInfoItem()
        {
            OnDateTime = new DateTime?[PeriodCount];
            OffDateTime = new DateTime?[PeriodCount];
        }

        /// <summary>The starts of the periods 1 to 10 (index 0 to 9).</summary>
        public DateTime?[] OnDateTime { get; private set; }

        /// <summary>The ends of the periods 1 to 10 (index 0 to 9).</summary>
        public DateTime?[] OffDateTime { get; private set; }
    }
}
