// Namespaces that the screens import but from which nothing is used. A namespace of another assembly
// resolves only through a type, so they are declared in this compilation for the imports to resolve.
namespace Fabric.Base.Utils { }
namespace Fabric.Services.JobClock { }
namespace Fabric.Utils { }
namespace Fabric.ViewModels.Interfaces { }
namespace Fabric.ViewModels.Messages { }
namespace Mobile.AndroidOS.Adapters { }
namespace Mobile.AndroidOS.App.Services { }
namespace Mobile.AndroidOS.Decorator { }
namespace Mobile.AndroidOS.Utils.Interfaces { }
namespace Mobile.AndroidOS.ValueConverters.Interfaces { }
namespace Mobile.Shared.Utils { }
