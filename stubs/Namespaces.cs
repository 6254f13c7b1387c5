// Stand-in: namespaces of outside libraries that src/ imports and from which it uses nothing.
// They are declared empty; the library compiles this file too, so its using directives resolve.
namespace Fw { }
namespace Lorvolin.HcNet.VSM.FW { }
namespace Lorvolin.Bus.AdminConsole.AcCommon { }
