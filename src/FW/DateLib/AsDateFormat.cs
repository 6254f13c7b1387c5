namespace Lorvolin.Bus.Asx.FW.DateLib
{
    /// <summary>The date format of the user interface; the values are those of the setting DateFormatSetting.</summary>
    public enum AsDateFormat
    {
    }
}
