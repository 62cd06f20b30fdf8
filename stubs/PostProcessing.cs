// Replacement for the one member of Unity's Post Processing stack (UnityEngine.PostProcessing.
// GraphicsUtils) that src/ calls: Destroy, as MaterialFactory.Dispose uses it.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj != null) Object.Destroy(obj);
        }
    }
}
