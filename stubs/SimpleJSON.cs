// Stand-in for the SimpleJSON library: two game files import its namespace and use nothing of it.
namespace SimpleJSON {
	// A namespace needs a type to exist in a compiled library.
	internal static class EmptyMarker {}
}
