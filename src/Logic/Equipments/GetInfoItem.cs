namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>What a device reports about itself: its MAC address, model names and versions.</summary>
    public class GetInfoItem
    {
        /// <summary>
        /// The catalog name is the one the equipment type definitions give the display name
        /// (EquipmentManager); a device that reports its own catalog name sets it afterwards.
        /// </summary>
        public GetInfoItem(string macAddress, string dispCatalogName, string version, string version2)
        {
            MacAddress = macAddress;
            DispCatalogName = dispCatalogName;
            CatalogName = EquipmentManager.Instance.GetCatalogName(dispCatalogName);
            Version = version;
            Version2 = version2;
        }

        public string MacAddress { get; set; }

        /// <summary>The model key of the equipment type definitions (for example "NX400" or "IND_CAPABILITY_CAMERA").</summary>
        public string CatalogName { get; set; }

        /// <summary>The model name that is shown (for example "WV-NX400").</summary>
        public string DispCatalogName { get; set; }

        /// <summary>The firmware version.</summary>
        public string Version { get; set; }

        /// <summary>The second version the device reports (its hardware version).</summary>
        public string Version2 { get; set; }
    }
}
