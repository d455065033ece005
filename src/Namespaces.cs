// Namespaces the files name in a `using` whose own types are not written yet.
namespace CyleBex.Logging { }
namespace CyleBex.Accounts { }
namespace SimpleTraits { }
namespace Extensions { }
namespace DeviceInfo { }
namespace P31 { }
namespace P31.Extensions.Collections { }
namespace Zenmetor.Plugins.AUnityGameServices { }
