namespace Lorvolin.Bus.Asx.Logic.AsDB
{
    /// <summary>The numberings of T_MUNIQUE_ID (TABLE_NUM). Equip numbers devices and cameras alike.</summary>
    public enum UniqueIdNumberingTable
    {
        Equip = 1,
    }
}
