// Stand-in for the Unity engine (the engine's own part), not the engine: it runs the frames, loads the
// scenes that the host registers, copies objects for Instantiate and calls the scripts' messages by name.
// Motor is this stand-in's own class; the host (the example, the tests) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Plays the engine's part of a run: the host registers scene builders, calls Reiniciar and
    /// IniciarCena, then advances time with Quadro, Quadros or Segundos. Objects and components are
    /// kept in static lists, and the order number given in RegistrarComponente sets the order in
    /// which Sincronizar sends Awake, OnEnable and OnDisable. While a scene builder or Instantiate
    /// runs, suspensao holds those messages back until the whole hierarchy exists. Messages, Invoke
    /// schedules and coroutines are all called by reflection through Chamar or MoveNext, and a
    /// script's exception is logged into Excecoes while the run goes on. Destroys and scene loads
    /// asked for during a frame are carried out at that frame's end.
    /// </summary>
    public static class Motor
    {
        internal const string CenaPersistente = "DontDestroyOnLoad";
        internal static string CenaAtiva = "Cena";

        private static readonly List<GameObject> objetos = new List<GameObject>();
        private static readonly List<Component> componentes = new List<Component>();
        private static readonly Dictionary<string, Action> cenas = new Dictionary<string, Action>();
        private static readonly List<Object> destruicoes = new List<Object>();
        private static readonly List<Agendamento> agenda = new List<Agendamento>();
        private static readonly List<Corrotina> corrotinas = new List<Corrotina>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> metodos = new Dictionary<(Type, string, bool), MethodInfo>();
        private static long contador, quadro;
        private static int suspensao;
        private static string cargaPendente;

        private class Agendamento { public MonoBehaviour dono; public string metodo; public float quando, intervalo; }
        private class Corrotina { public MonoBehaviour dono; public IEnumerator rotina; public long quadro; }

        /// <summary>True once Application.Quit was called: later frames do nothing.</summary>
        public static bool Encerrado { get; private set; }

        /// <summary>Exceptions thrown by the scripts' messages; the engine logs them and goes on.</summary>
        public static readonly List<Exception> Excecoes = new List<Exception>();

        /// <summary>Empties everything: objects, scenes, time, input, the random seed and the settings' state.</summary>
        public static void Reiniciar(int semente = 0)
        {
            foreach (GameObject g in objetos) g.destruido = true;
            foreach (Component c in componentes) c.destruido = true;
            objetos.Clear();
            componentes.Clear();
            cenas.Clear();
            destruicoes.Clear();
            agenda.Clear();
            corrotinas.Clear();
            Excecoes.Clear();
            contador = quadro = 0;
            suspensao = 0;
            cargaPendente = null;
            Encerrado = false;
            CenaAtiva = "Cena";
            Time.Reiniciar();
            Input.Reiniciar();
            Random.Reiniciar(semente);
            Physics.Reiniciar();
            Localization.Settings.LocalizationSettings.Reiniciar();
        }

        /// <summary>Registers the builder of a scene: what its scene file would hold, made in code.</summary>
        public static void RegistrarCena(string nome, Action construir) => cenas[nome] = construir;

        /// <summary>Loads a registered scene now, as the first scene of a run.</summary>
        public static void IniciarCena(string nome)
        {
            if (!cenas.ContainsKey(nome)) throw new ArgumentException("scene not registered: " + nome);
            Carregar(nome);
        }

        /// <summary>A GameObject outside every scene: no messages, not found by Find; Instantiate makes live copies.</summary>
        public static GameObject CriarPrefab(string nome)
        {
            GameObject g = new GameObject(nome);
            g.prefab = true;
            g.cena = null;
            return g;
        }

        /// <summary>Creates a GameObject directly under a parent (a RectTransform one for UI when asked).</summary>
        public static GameObject Criar(string nome, Transform pai, bool retangular = false)
            => new GameObject(pai, nome, retangular ? typeof(RectTransform) : typeof(Transform));

        public static void Quadros(int n)
        {
            for (int i = 0; i < n; i++) Quadro();
        }

        /// <summary>Runs the frames that make up that many seconds of unscaled time.</summary>
        public static void Segundos(float segundos) => Quadros((int)Math.Round(segundos / Time.fixedDeltaTime));

        /// <summary>One frame: Start, one fixed step (FixedUpdate then physics), Update, invokes, coroutines,
        /// the time advance, the deferred destroys and a pending scene load.</summary>
        public static void Quadro()
        {
            if (Encerrado) return;
            quadro++;
            foreach (MonoBehaviour m in Comportamentos())
            {
                if (!Pronto(m) || m.iniciado) continue;
                m.iniciado = true;
                if (Chamar(m, "Start") is IEnumerator rotina) IniciarCorrotina(m, rotina);
            }
            // Exactly one FixedUpdate round and physics step run per frame here, unlike Unity,
            // which runs zero, one or several fixed steps in a frame depending on the time
            // elapsed.
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour m in Comportamentos())
                    if (Pronto(m) && m.iniciado) Chamar(m, "FixedUpdate");
                Physics.Passo(Time.fixedDeltaTime);
            }
            // No LateUpdate round follows Update in this stub, unlike Unity, which calls
            // LateUpdate after every frame's Update.
            foreach (MonoBehaviour m in Comportamentos())
                if (Pronto(m) && m.iniciado) Chamar(m, "Update");
            RodarAgenda();
            RodarCorrotinas();
            Time.Avancar();
            Object[] pendentes = destruicoes.ToArray();
            destruicoes.Clear();
            foreach (Object o in pendentes) Destruir(o);
            if (cargaPendente != null)
            {
                string nome = cargaPendente;
                cargaPendente = null;
                Carregar(nome);
            }
        }

        internal static void Encerrar()
        {
            Encerrado = true;
            Console.WriteLine("Application.Quit: the game ends here; later frames do nothing.");
        }

        internal static void PedirCarga(string nome)
        {
            if (!cenas.ContainsKey(nome))
            {
                Console.Error.WriteLine($"Scene '{nome}' couldn't be loaded because it has not been added to the build.");
                return;
            }
            cargaPendente = nome;
        }

        private static void Carregar(string nome)
        {
            foreach (GameObject g in objetos.ToArray())
                if (!g.destruido && g.transform.pai is null && !g.prefab && g.cena != CenaPersistente) Destruir(g);
            CenaAtiva = nome;
            Time.timeSinceLevelLoad = 0f;
            long inicio = contador;
            suspensao++;
            try { cenas[nome](); }
            finally { suspensao--; }
            Sincronizar(componentes.Where(c => c.ordem >= inicio).ToArray());
        }

        internal static IEnumerable<GameObject> Ativos() => objetos.Where(g => g.Vivo && g.activeInHierarchy).ToArray();

        internal static IEnumerable<T> Vivos<T>() where T : Component
            => componentes.OfType<T>().Where(c => !c.destruido && c.objeto.Vivo && c.objeto.activeInHierarchy).ToArray();

        private static MonoBehaviour[] Comportamentos() => componentes.OfType<MonoBehaviour>().ToArray();

        private static bool Pronto(MonoBehaviour m)
            => !m.destruido && m.acordado && m.enabled && m.objeto.Vivo && m.objeto.activeInHierarchy;

        internal static void RegistrarObjeto(GameObject g) => objetos.Add(g);

        internal static void RegistrarComponente(Component c)
        {
            c.ordem = contador++;
            componentes.Add(c);
        }

        internal static int IndiceRaiz(GameObject g)
            => objetos.Where(o => !o.destruido && o.transform.pai is null && o.cena == g.cena).ToList().IndexOf(g);

        internal static Component CriarComponente(GameObject g, Type tipo)
        {
            Component c = (Component)Activator.CreateInstance(tipo, true);
            c.objeto = g;
            g.componentes.Add(c);
            RegistrarComponente(c);
            return c;
        }

        internal static List<Component> ComponentesDaHierarquia(GameObject g)
        {
            List<Component> lista = new List<Component>(g.componentes);
            foreach (Transform filho in g.transform.filhos) lista.AddRange(ComponentesDaHierarquia(filho.objeto));
            return lista;
        }

        /// <summary>Brings Awake, OnEnable and OnDisable up to date with the objects' active and enabled state.</summary>
        internal static void Sincronizar(IEnumerable<Component> lista)
        {
            if (suspensao > 0) return;
            foreach (MonoBehaviour m in lista.OfType<MonoBehaviour>().OrderBy(c => c.ordem).ToArray())
            {
                if (m.destruido || !m.objeto.Vivo) continue;
                if (!m.acordado && m.objeto.activeInHierarchy)
                {
                    m.acordado = true;
                    Chamar(m, "Awake");
                }
                if (m.destruido) continue;
                bool deve = m.acordado && m.enabled && m.objeto.Vivo && m.objeto.activeInHierarchy;
                if (deve && !m.notificado)
                {
                    m.notificado = true;
                    Chamar(m, "OnEnable");
                }
                else if (!deve && m.notificado)
                {
                    m.notificado = false;
                    Chamar(m, "OnDisable");
                }
            }
        }

        internal static void AdiarDestruicao(Object o)
        {
            if (!destruicoes.Contains(o)) destruicoes.Add(o);
        }

        /// <summary>
        /// Behaviours get OnDisable here but never OnDestroy, unlike Unity, which sends OnDestroy
        /// to each destroyed behaviour.
        /// </summary>
        internal static void Destruir(Object o)
        {
            if (o.destruido) return;
            if (o is GameObject g)
            {
                List<Component> lista = ComponentesDaHierarquia(g);
                foreach (MonoBehaviour m in lista.OfType<MonoBehaviour>())
                    if (m.notificado && !m.destruido)
                    {
                        m.notificado = false;
                        Chamar(m, "OnDisable");
                    }
                if (g.destruido) return;
                if (!(g.transform.pai is null)) g.transform.pai.filhos.Remove(g.transform);
                foreach (Component c in lista)
                {
                    c.destruido = true;
                    c.objeto.destruido = true;
                    componentes.Remove(c);
                    objetos.Remove(c.objeto);
                }
            }
            else if (o is Component c)
            {
                if (c is Transform) throw new InvalidOperationException("a Transform can't be destroyed on its own");
                if (c is MonoBehaviour m && m.notificado)
                {
                    m.notificado = false;
                    Chamar(m, "OnDisable");
                }
                c.destruido = true;
                c.objeto.componentes.Remove(c);
                componentes.Remove(c);
            }
            else o.destruido = true;
        }

        internal static Transform TransformDe(Object o) => o is Component c ? c.transform : ((GameObject)o).transform;

        /// <summary>Copies a whole hierarchy with its components, remapping references inside it.</summary>
        internal static T Instanciar<T>(T original, Vector3 posicao, Quaternion rotacao, Transform pai) where T : Object
        {
            GameObject origem = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            Dictionary<object, object> mapa = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copia;
            suspensao++;
            try
            {
                copia = CopiarObjeto(origem, pai, mapa);
                copia.nomeProprio = origem.nomeProprio + "(Clone)";
                foreach (KeyValuePair<object, object> par in mapa.ToArray())
                    if (par.Key is Component c) CopiarCampos(c, (Component)par.Value, mapa);
                if (pai is null)
                {
                    copia.cena = CenaAtiva;
                    copia.prefab = false;
                }
                copia.transform.position = posicao;
                copia.transform.rotation = rotacao;
            }
            finally { suspensao--; }
            Sincronizar(ComponentesDaHierarquia(copia));
            return (T)mapa[original];
        }

        private static GameObject CopiarObjeto(GameObject o, Transform pai, Dictionary<object, object> mapa)
        {
            GameObject g = new GameObject(pai, o.nomeProprio, o.transform.GetType());
            g.tag = o.tag;
            g.layer = o.layer;
            if (!o.activeSelf) g.SetActive(false);
            mapa[o] = g;
            mapa[o.transform] = g.transform;
            foreach (Component c in o.componentes)
                if (!(c is Transform)) mapa[c] = CriarComponente(g, c.GetType());
            foreach (Transform filho in o.transform.filhos) CopiarObjeto(filho.objeto, g.transform, mapa);
            return g;
        }

        private static readonly Assembly motor = typeof(Motor).Assembly;

        private static void CopiarCampos(object origem, object copia, Dictionary<object, object> mapa)
        {
            for (Type t = origem.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool projeto = t.Assembly != motor;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (projeto && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (!Serializavel(f.FieldType, projeto)) continue;
                    f.SetValue(copia, CopiarValor(f.GetValue(origem), mapa));
                }
            }
        }

        private static bool Serializavel(Type t, bool projeto)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface) return false;
            if (t.IsArray) return Serializavel(t.GetElementType(), projeto);
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializavel(t.GetGenericArguments()[0], projeto);
            return t.IsDefined(typeof(SerializableAttribute), false) || !projeto;
        }

        private static object CopiarValor(object valor, Dictionary<object, object> mapa)
        {
            switch (valor)
            {
                case null:
                    return null;
                case Object o:
                    return mapa.TryGetValue(o, out object copia) ? copia : o;
                case Array a:
                    Array nova = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) nova.SetValue(CopiarValor(a.GetValue(i), mapa), i);
                    return nova;
                case IList lista when valor.GetType().IsGenericType:
                    IList novaLista = (IList)Activator.CreateInstance(valor.GetType());
                    foreach (object item in lista) novaLista.Add(CopiarValor(item, mapa));
                    return novaLista;
            }
            Type t = valor.GetType();
            if (t.IsValueType || t == typeof(string) || !t.IsDefined(typeof(SerializableAttribute), false)) return valor;
            object novo = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopiarCampos(valor, novo, mapa);
            return novo;
        }

        /// <summary>Calls a message method by name (private ones too) on a behaviour; exceptions are logged.</summary>
        internal static object Chamar(MonoBehaviour m, string nome, object argumento = null, bool comArgumento = false)
        {
            MethodInfo metodo = Metodo(m.GetType(), nome, comArgumento);
            if (metodo == null) return null;
            try
            {
                return metodo.Invoke(m, metodo.GetParameters().Length == 1 ? new[] { argumento } : null);
            }
            catch (TargetInvocationException e)
            {
                Excecoes.Add(e.InnerException);
                Console.Error.WriteLine($"{m.GetType().Name}.{nome}: {e.InnerException}");
                return null;
            }
        }

        private static MethodInfo Metodo(Type tipo, string nome, bool comArgumento)
        {
            if (metodos.TryGetValue((tipo, nome, comArgumento), out MethodInfo achado)) return achado;
            MethodInfo semArgumento = null, umArgumento = null;
            for (Type t = tipo; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (mi.Name != nome) continue;
                    int n = mi.GetParameters().Length;
                    if (n == 0 && semArgumento == null) semArgumento = mi;
                    if (n == 1 && umArgumento == null) umArgumento = mi;
                }
            achado = comArgumento ? umArgumento ?? semArgumento : semArgumento;
            metodos[(tipo, nome, comArgumento)] = achado;
            return achado;
        }

        internal static void Agendar(MonoBehaviour m, string metodo, float tempo, float intervalo)
            => agenda.Add(new Agendamento { dono = m, metodo = metodo, quando = Time.tempo + tempo, intervalo = intervalo });

        internal static void Desagendar(MonoBehaviour m, string metodo)
            => agenda.RemoveAll(a => ReferenceEquals(a.dono, m) && a.metodo == metodo);

        private static void RodarAgenda()
        {
            foreach (Agendamento a in agenda.ToArray())
            {
                if (!agenda.Contains(a)) continue;
                if (a.dono.destruido)
                {
                    agenda.Remove(a);
                    continue;
                }
                if (Time.tempo < a.quando - 1e-4f) continue;
                Chamar(a.dono, a.metodo);
                if (a.intervalo > 0f && agenda.Contains(a)) a.quando += a.intervalo;
                else agenda.Remove(a);
            }
        }

        internal static void IniciarCorrotina(MonoBehaviour m, IEnumerator rotina)
        {
            if (Avancar(m, rotina)) corrotinas.Add(new Corrotina { dono = m, rotina = rotina, quadro = quadro });
        }

        private static void RodarCorrotinas()
        {
            foreach (Corrotina c in corrotinas.ToArray())
            {
                if (c.quadro == quadro) continue;
                if (c.dono.destruido || !c.dono.objeto.activeInHierarchy || !Avancar(c.dono, c.rotina)) corrotinas.Remove(c);
            }
        }

        /// <summary>
        /// Whatever the routine yields, it is resumed on the next frame: a yielded WaitForSeconds
        /// or other yield instruction is not waited on, unlike Unity, which honours it.
        /// </summary>
        private static bool Avancar(MonoBehaviour m, IEnumerator rotina)
        {
            try { return rotina.MoveNext(); }
            catch (Exception e)
            {
                Excecoes.Add(e);
                Console.Error.WriteLine($"{m.GetType().Name} (coroutine): {e}");
                return false;
            }
        }
    }
}
