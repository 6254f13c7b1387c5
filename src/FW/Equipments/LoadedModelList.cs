using System.Collections.Generic;

namespace Lorvolin.Bus.Asx.FW.Equipments
{
    /// <summary>A model list of ModelList.xml that its holder reads with Load and hands out as read.</summary>
    public abstract class LoadedModelList
    {
        private readonly object _lock = new object();
        private readonly string _listName;
        private List<string> _names = new List<string>();

        protected LoadedModelList(string listName)
        {
            _listName = listName;
        }

        /// <summary>Reads the list.</summary>
        public void Load()
        {
            List<string> names = ModelList.Get(_listName);
            lock (_lock)
            {
                _names = names;
            }
        }

        /// <summary>The names that Load read.</summary>
        protected IEnumerable<string> Names()
        {
            lock (_lock)
            {
                return _names.ToArray();
            }
        }
    }
}
