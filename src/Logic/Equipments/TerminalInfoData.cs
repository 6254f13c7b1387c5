namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>
    /// The answer of the alarm terminal CGI: per terminal 1 to 32 (index 0 to 31) the cameras it
    /// triggers, as bits (bit 0 = camera 1); null for a terminal the device does not have.
    /// </summary>
    public class TerminalInfoData
    {
        public const int TerminalCount = 32;

        public TerminalInfoData(CatalogInfoCallCgiResult result)
        {
            Result = result;
            Items = new long?[TerminalCount];
            ItemsOver64 = new long?[TerminalCount];
        }

        public CatalogInfoCallCgiResult Result { get; set; }

        /// <summary>Cameras 1 to 64 (T_MEQUIPMENT TERMINALn_CAM1_64).</summary>
        public long?[] Items { get; private set; }

        /// <summary>Cameras 65 to 128 (T_MEQUIPMENT TERMINALn_CAM65_128).</summary>
        public long?[] ItemsOver64 { get; private set; }
    }
}
