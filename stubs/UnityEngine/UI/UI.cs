// Stand-in for Unity: the UI namespace exists only so the scripts' using lines resolve.
namespace UnityEngine.UI
{
    internal class Placeholder { }
}
