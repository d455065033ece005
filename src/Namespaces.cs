// The namespaces that files of src/ name in a `using` but take no type from: each is declared empty so that the using compiles.
namespace CyleBex.Logging { }
namespace CyleBex.Accounts { }
namespace SimpleTraits { }
namespace Extensions { }
namespace DeviceInfo { }
namespace P31 { }
namespace P31.Extensions.Collections { }
namespace Zenmetor.Plugins.AUnityGameServices { }
namespace GooglePlayGames.BasicApi.SavedGame { }
