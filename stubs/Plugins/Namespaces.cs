// Stand-ins for two plug-ins whose namespaces the game imports but does not use (not their code):
// TeamUtility.IO and MalbersAnimations only have to exist.
namespace TeamUtility.IO
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace MalbersAnimations
{
	internal static class NamespacePlaceholder
	{
	}
}
