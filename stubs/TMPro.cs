// Stand-in for TextMesh Pro (TMPro): text components holding their text and colour.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshPro : TMP_Text { }
}
