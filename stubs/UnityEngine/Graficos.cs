// Stand-in for the Unity engine (rendering), not the engine: materials that keep their values, textures
// that keep their pixels, sprites, renderers with bounds and their own material copy, trails, cameras,
// canvases, particle systems and animator parameters. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> numeros = new Dictionary<string, float>();
        readonly Dictionary<string, Color> cores = new Dictionary<string, Color>();

        internal Material() { }

        // A renderer's own copy of a shared material, with the same values.
        internal Material(Material original)
        {
            name = original.name + " (Instance)";
            numeros = new Dictionary<string, float>(original.numeros);
            cores = new Dictionary<string, Color>(original.cores);
        }

        public void SetFloat(string name, float value) => numeros[name] = value;
        public void SetColor(string name, Color value) => cores[name] = value;
        public float GetFloat(string name) => numeros.TryGetValue(name, out float valor) ? valor : 0f;
        public Color GetColor(string name) => cores.TryGetValue(name, out Color valor) ? valor : default;
    }

    public class Texture2D : Object
    {
        internal readonly int largura, altura;
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("a texture needs a positive width and height");
            largura = width;
            altura = height;
            pixels = new Color[width * height];
        }

        // Coordinates outside the texture repeat it, as with the default wrap mode.
        int Indice(int x, int y) => ((y % altura + altura) % altura) * largura + (x % largura + largura) % largura;

        public void SetPixel(int x, int y, Color color) => pixels[Indice(x, y)] = color;
        public Color GetPixel(int x, int y) => pixels[Indice(x, y)];
    }

    public class Sprite : Object
    {
        Texture2D textura;
        Rect retangulo;
        internal Vector2 pivo;

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { textura = texture, retangulo = rect, pivo = pivot };

        public Texture2D texture => textura;
        public Rect textureRect => retangulo;
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        // The material shared with the original (copied by Instantiate) until the first `material`
        // get, which puts this renderer's own copy in its place.
        internal Material materialCompartilhado;
        [NonSerialized] bool materialProprio;

        // A unit box at the transform's position, scaled by its world scale.
        public Bounds bounds
        {
            get
            {
                Vector3 escala = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(escala.x), Mathf.Abs(escala.y), Mathf.Abs(escala.z)));
            }
        }

        public Material material
        {
            get
            {
                if (!materialProprio)
                {
                    materialCompartilhado = materialCompartilhado == null ? new Material() : new Material(materialCompartilhado);
                    materialProprio = true;
                }
                return materialCompartilhado;
            }
        }

        public Material[] materials => new[] { material };
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public float time = 5f;

        // The trail's points: where the transform was, and when (Time.tempo).
        [NonSerialized] readonly List<(Vector3 posicao, float instante)> pontos = new List<(Vector3, float)>();

        public void Clear() => pontos.Clear();

        // Called each physics step: adds the current position and drops the points older than `time`.
        internal void Anotar()
        {
            pontos.Add((transform.position, Time.tempo));
            pontos.RemoveAll(p => Time.tempo - p.instante > time);
        }
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class ParticleSystem : Component
    {
        // Stand-in: how long one emission lasts, in scaled seconds.
        public float duracao = 1f;

        [NonSerialized] bool tocou;
        [NonSerialized] float inicio;

        public bool isPlaying => tocou && Time.tempo - inicio < duracao;

        // Playing again while playing does not restart the emission.
        public void Play()
        {
            if (isPlaying) return;
            tocou = true;
            inicio = Time.tempo;
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> booleanos = new Dictionary<string, bool>();
        [NonSerialized] readonly Dictionary<string, float> numeros = new Dictionary<string, float>();

        public void SetBool(string name, bool value) => booleanos[name] = value;
        public void SetFloat(string name, float value) => numeros[name] = value;
        public bool GetBool(string name) => booleanos.TryGetValue(name, out bool valor) && valor;
        public float GetFloat(string name) => numeros.TryGetValue(name, out float valor) ? valor : 0f;
    }
}
