using Lorvolin.Bus.Asx.FW.Equipments;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>The NX series recorders (model list "NxSeries" of ModelList.xml).</summary>
    public static class NxSeriesCommon
    {
        /// <summary>True when the catalog or model name contains a name of the NX series; false for null.</summary>
        public static bool IsNxSeries(string name)
        {
            return ModelList.ContainsAny("NxSeries", name);
        }
    }
}
