using System.Collections.ObjectModel;

namespace Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel
{
    /// <summary>An operation level: the names of the permission categories it holds (T_MLEVEL_CATEGORY).</summary>
    public class LevelSettingModel
    {
        public LevelSettingModel()
        {
            CategoryCollection = new Collection<string>();
        }

        public Collection<string> CategoryCollection { get; private set; }
    }
}
