// Stand-ins for packages that no registry here serves: each file in this folder says what it stands in for.
namespace Stubs {
	internal static class Placeholder { }
}
