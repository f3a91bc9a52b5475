// Stand-in for TextMeshPro (TMPro): the on-screen text component holds its text; nothing is drawn.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
