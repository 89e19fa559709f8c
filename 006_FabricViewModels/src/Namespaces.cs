// Namespaces that files import but from which nothing is used: 006 imports the first two, the
// screens (002, 007) the rest. They are declared here so the imports resolve.
namespace Fabric.Services.Data.Employees { }
namespace Fabric.Model.CloudFunction.Policy { }
namespace Fabric.ViewModels.Interfaces { }
namespace Fabric.ViewModels.Messages { }
namespace Fabric.ViewModels.Period { }
namespace Fabric.ViewModels.TimeOff { }
namespace Fabric.ViewModels.Events.Args { }
