// Stand-in for TextMesh Pro (the package), not the package: a UI text that keeps its string, its colour and the
// material it is drawn with; nothing is drawn. Written from the package's public docs.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        // The text's own material, made on first use; Instantiate leaves the copy to make its own.
        [System.NonSerialized] private Material materialTexto;

        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;

        public Material materialForRendering
        {
            get
            {
                if (materialTexto == null)
                {
                    materialTexto = new Material();
                    materialTexto.name = name + " (TMP material)";
                }
                return materialTexto;
            }
        }
    }
}
