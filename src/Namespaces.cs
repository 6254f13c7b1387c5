// Namespaces that the src/ files only import; no type used anywhere lives in them.
namespace Lorvolin.Bus.Asx.Gui.Lib { }
namespace Lorvolin.Bus.Asx.Logic.Lib { }
namespace Lorvolin.Bus.Asx.Data { }
namespace Lorvolin.Bus.Asx.Data.Collections { }
namespace Lorvolin.Bus.Asx.Data.Collections.Generic { }
namespace Lorvolin.Bus.Asx.EquipmentManager { }
namespace Lorvolin.Bus.Asx.Framework { }
namespace Lorvolin.Bus.Asx.Logic.DeviceInfo { }
namespace Lorvolin.Bus.Asx.Logic.Equipments.Interface { }
namespace Lorvolin.Bus.Asx.FW.Equipments.ArgumentData { }
