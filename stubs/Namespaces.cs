// Stand-in for the host CAD program's API: namespaces that the plug-in names in its using lines
// but calls nothing in. A namespace is only seen in another assembly when it holds a type.
namespace Autodesk.AutoCAD.Geometry { internal class Namespace { } }
namespace Autodesk.AutoCAD.Windows { internal class Namespace { } }
namespace Autodesk.AutoCAD.Colors { internal class Namespace { } }
namespace Autodesk.AutoCAD.GraphicsInterface { internal class Namespace { } }
