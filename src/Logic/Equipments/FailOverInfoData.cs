namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>The answer of the failover CGI: the recorder's failover mode (T_MEQUIPMENT FAILOVER_MODE).</summary>
    public class FailOverInfoData
    {
        public FailOverInfoData(CatalogInfoCallCgiResult result, int failoverMode)
        {
            Result = result;
            FailoverMode = failoverMode;
        }

        public CatalogInfoCallCgiResult Result { get; set; }
        public int FailoverMode { get; private set; }
    }
}
