// Replacement of the SmartFox client API (Sfs2X), written for this project. The project's files import
// Sfs2X.Logging but use nothing from it; this type only makes the namespace exist.
namespace Sfs2X.Logging
{
	internal static class NamespaceMarker { }
}
