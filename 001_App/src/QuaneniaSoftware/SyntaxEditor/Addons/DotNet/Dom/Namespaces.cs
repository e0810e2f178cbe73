// Namespaces that the resolver files import (DotNetProjectResolver.6.cs, DotNetProjectResolver.NetFramework.cs) and that hold no type used there.

namespace Reflection {
}

namespace Project {
}

namespace QuaneniaSoftware.Shared {
}

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Resources {
}
