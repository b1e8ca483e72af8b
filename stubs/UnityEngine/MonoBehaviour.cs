// Stand-in for the Unity engine (not rebuilt): only the MonoBehaviour base class that
// WebGlCanvasDevice derives from. It does nothing; a real Unity host drives components.
namespace UnityEngine
{
    public class MonoBehaviour
    {
    }
}
