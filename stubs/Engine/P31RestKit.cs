// Stand-in of the P31RestKit plug-in namespace: two game files import it and call nothing in it.
// Not the real library.
namespace P31RestKit
{
	internal static class NamespaceMarker { }
}
