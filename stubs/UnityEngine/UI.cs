// Stand-in for Unity's UI package (not rebuilt here).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
