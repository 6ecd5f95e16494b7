// Namespaces the code imports without using any type from them.
namespace Core.Enumerations { }
namespace Core.Util.Constantes { }
namespace Core.ApplicationServices { }
namespace Core.Repository.Entities { }
namespace Core.Resources { }
