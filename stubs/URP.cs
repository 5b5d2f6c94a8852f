// Stand-in for the Universal Render Pipeline's post-processing Volume (UnityEngine.Rendering).
namespace UnityEngine.Rendering
{
    public class Volume : MonoBehaviour
    {
        public float weight = 1;
    }
}
