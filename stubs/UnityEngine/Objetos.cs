// Stand-in for the Unity engine (objects, components, behaviours), not the engine: it keeps the
// objects of the scenes, their components and their lifecycle so that the game's scripts can run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string nomeProprio = "";
        [NonSerialized] internal bool destruido;

        public string name
        {
            get => this is Component c ? c.gameObject.nomeProprio : nomeProprio;
            set { if (this is Component c) c.gameObject.nomeProprio = value; else nomeProprio = value; }
        }

        internal static bool Nulo(Object o) => o is null || o.destruido;

        public static bool operator ==(Object a, Object b)
        {
            if (Nulo(a) || Nulo(b)) return Nulo(a) && Nulo(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object outro) => outro is Object o ? this == o : outro is null && Nulo(this);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Gives the bare name here, unlike Unity, whose ToString also names the object's type in
        /// parentheses.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = Motor.TransformDe(original);
            return Motor.Instanciar(original, t.position, t.rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Motor.Instanciar(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Motor.Instanciar(original, position, rotation, parent);

        public static void Destroy(Object obj)
        {
            if (!Nulo(obj)) Motor.AdiarDestruicao(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!Nulo(obj)) Motor.Destruir(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target is Component c ? c.gameObject : target as GameObject;
            if (Nulo(g)) return;
            if (!ReferenceEquals(g.transform.pai, null))
            {
                Console.WriteLine("DontDestroyOnLoad only works for root GameObjects: " + g.name);
                return;
            }
            g.cena = Motor.CenaPersistente;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject objeto;
        [NonSerialized] internal long ordem;

        public GameObject gameObject => objeto;
        public Transform transform => objeto.transform;

        public string tag
        {
            get => objeto.tag;
            set => objeto.tag = value;
        }

        public bool CompareTag(string tag) => objeto.CompareTag(tag);
        public T GetComponent<T>() => objeto.GetComponent<T>();
        public T[] GetComponents<T>() => objeto.GetComponents<T>();
        public T GetComponentInChildren<T>() => objeto.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => objeto.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool habilitado = true;

        public bool enabled
        {
            get => habilitado;
            set
            {
                if (habilitado == value) return;
                habilitado = value;
                if (this is MonoBehaviour m) Motor.Sincronizar(new Component[] { m });
            }
        }

        public bool isActiveAndEnabled => habilitado && !Nulo(objeto) && objeto.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool acordado, iniciado, notificado;

        public void InvokeRepeating(string methodName, float time, float repeatRate)
            => Motor.Agendar(this, methodName, time, repeatRate);

        public void CancelInvoke(string methodName) => Motor.Desagendar(this, methodName);

        /// <summary>
        /// Returns nothing here, unlike Unity, whose StartCoroutine gives back a Coroutine; only a
        /// method whose result is an IEnumerator is started.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            if (Motor.Chamar(this, methodName) is System.Collections.IEnumerator rotina) Motor.IniciarCorrotina(this, rotina);
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> componentes = new List<Component>();
        [NonSerialized] internal string cena;
        [NonSerialized] internal bool prefab;
        [NonSerialized] private bool ativo = true;
        private readonly Transform transformProprio;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(null, name, typeof(Transform)) { }

        public GameObject(string name, params Type[] components)
            : this(null, name, components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform))
        {
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(Transform pai, string nome, Type tipoTransform)
        {
            nomeProprio = nome;
            transformProprio = (Transform)Activator.CreateInstance(tipoTransform, true);
            transformProprio.objeto = this;
            componentes.Add(transformProprio);
            Motor.RegistrarObjeto(this);
            Motor.RegistrarComponente(transformProprio);
            if (ReferenceEquals(pai, null)) cena = Motor.CenaAtiva;
            else
            {
                transformProprio.pai = pai;
                pai.filhos.Add(transformProprio);
            }
        }

        public GameObject gameObject => this;
        public Transform transform => transformProprio;
        /// <summary>
        /// Any string is taken as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the project; likewise the layer takes any int, where Unity accepts only 0 to
        /// 31.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => ativo;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformProprio; !ReferenceEquals(t, null); t = t.pai)
                    if (!t.objeto.ativo) return false;
                return true;
            }
        }

        internal GameObject Raiz
        {
            get
            {
                Transform t = transformProprio;
                while (!ReferenceEquals(t.pai, null)) t = t.pai;
                return t.objeto;
            }
        }

        /// <summary>True for an object of a scene that is still there: not destroyed and not part of a prefab.</summary>
        internal bool Vivo => !destruido && !Raiz.prefab;

        public SceneManagement.Scene scene => new SceneManagement.Scene(Raiz.cena);

        public void SetActive(bool value)
        {
            if (ativo == value) return;
            ativo = value;
            Motor.Sincronizar(Motor.ComponentesDaHierarquia(this));
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>()
        {
            foreach (Component c in componentes)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>() => componentes.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            T[] todos = GetComponentsInChildren<T>();
            return todos.Length > 0 ? todos[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> lista = new List<T>();
            Juntar(transformProprio, lista);
            return lista.ToArray();
        }

        private static void Juntar<T>(Transform t, List<T> lista)
        {
            lista.AddRange(t.objeto.componentes.OfType<T>());
            foreach (Transform filho in t.filhos)
                if (filho.objeto.ativo) Juntar(filho, lista);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component c = Motor.CriarComponente(this, componentType);
            Motor.Sincronizar(new[] { c });
            return c;
        }

        /// <summary>Calls the method with that name, private ones too, on every behaviour of the object.</summary>
        public void SendMessage(string methodName, object value)
        {
            if (destruido) return;
            foreach (MonoBehaviour m in componentes.OfType<MonoBehaviour>().ToArray())
                if (!m.destruido) Motor.Chamar(m, methodName, value, true);
        }

        public void SendMessage(string methodName)
        {
            if (destruido) return;
            foreach (MonoBehaviour m in componentes.OfType<MonoBehaviour>().ToArray())
                if (!m.destruido) Motor.Chamar(m, methodName);
        }

        /// <summary>
        /// A name with slashes is compared whole here, unlike Unity, which walks it as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Motor.Ativos().FirstOrDefault(g => g.nomeProprio == name);

        /// <summary>
        /// A tag that is not defined just finds nothing here (null, or an empty array below),
        /// unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Motor.Ativos().FirstOrDefault(g => g.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Motor.Ativos().Where(g => g.tag == tag).ToArray();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
