using System;
using System.Collections.Generic;

namespace Lorvolin.Bus.Asx.Logic.Equipments.Common
{
    /// <summary>
    /// One equipment type of EquipmentType.xml: a model of a kind ("Recorder", "Camera"...), from
    /// which firmware version it is supported, its information values and its commands (classes
    /// that do a job for the type, such as "CatalogInfo").
    /// </summary>
    public class EquipmentType
    {
        private readonly Dictionary<string, string> _infos;
        private readonly Dictionary<string, string> _commands;

        public EquipmentType(string kind, string catalogName, string dispCatalogName, double minVersion,
            Dictionary<string, string> infos, Dictionary<string, string> commands)
        {
            Kind = kind;
            CatalogName = catalogName;
            DispCatalogName = dispCatalogName;
            MinVersion = minVersion;
            _infos = infos;
            _commands = commands;
        }

        public string Kind { get; private set; }
        public string CatalogName { get; private set; }
        public string DispCatalogName { get; private set; }

        /// <summary>The oldest firmware version that is supported.</summary>
        public double MinVersion { get; private set; }

        public bool ContainsTypeCommandName(string commandName)
        {
            return _commands.ContainsKey(commandName);
        }

        /// <summary>A new object of the command's class.</summary>
        public object NewTypeCommand(string commandName)
        {
            return Activator.CreateInstance(Type.GetType(_commands[commandName], true));
        }

        /// <summary>The information value of that key (for example "MaxCameraConnection"); null when the type has none.</summary>
        public string GetInfo(string key)
        {
            string value;
            return _infos.TryGetValue(key, out value) ? value : null;
        }
    }
}
