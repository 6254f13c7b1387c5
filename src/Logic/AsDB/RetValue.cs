namespace Lorvolin.Bus.Asx.Logic.AsDB
{
    /// <summary>Result of a database call. NORMAL and OK both mean success.</summary>
    public enum RetValue
    {
        NORMAL = 0,
        OK = NORMAL,
        BadCommonF = 1,
    }
}
