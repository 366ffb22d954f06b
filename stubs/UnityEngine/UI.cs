// Engine stand-in: the namespace of Unity's UI, which RaycasterFilerGuide imports and uses nothing of.
namespace UnityEngine.UI
{
    internal static class Namespace
    {
    }
}
