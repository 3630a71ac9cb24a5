// Stand-in for 2D Animation (the package, its older UnityEngine.Experimental.U2D.Animation namespace), not the
// package: a sprite library asset known by its name, the library that holds one, and a resolver that keeps the
// category and label it shows; no sprite is drawn. Written from the package's public docs.
namespace UnityEngine.Experimental.U2D.Animation
{
    public class SpriteLibraryAsset : Object
    {
        // Stand-in: an asset made by the host (a project asset in Unity), known by its name.
        public SpriteLibraryAsset(string nome)
        {
            name = nome;
        }
    }

    public class SpriteLibrary : Behaviour
    {
        public SpriteLibraryAsset spriteLibraryAsset { get; set; }
    }

    public class SpriteResolver : Behaviour
    {
        private string categoria;
        private string rotulo;

        // Keeps both; a missing category or label is refused and changes nothing.
        public bool SetCategoryAndLabel(string category, string label)
        {
            if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(label))
            {
                return false;
            }
            categoria = category;
            rotulo = label;
            return true;
        }

        public string GetCategory() => categoria;

        public string GetLabel() => rotulo;
    }
}
