// Stand-in for the Unity engine (time, input device, application, log, scene manager), not the engine.
// The input device is set by the host with Input.DefinirEixo/DefinirBotao/DefinirTecla.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Length of a frame in unscaled seconds: the stand-in runs one fixed step per frame.</summary>
        internal const float passo = 0.02f;

        public static float fixedDeltaTime => passo;
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad { get; internal set; }
        public static float unscaledDeltaTime => passo;
        public static float fixedTime { get; private set; }

        /// <summary>Scaled time since the engine was emptied.</summary>
        internal static float tempo;

        /// <summary>Unscaled time since the engine was emptied.</summary>
        public static float unscaledTime { get; private set; }

        internal static void Avancar()
        {
            float delta = passo * timeScale;
            tempo += delta;
            timeSinceLevelLoad += delta;
            fixedTime = tempo;
            unscaledTime += passo;
        }

        internal static void Reiniciar()
        {
            timeScale = 1f;
            timeSinceLevelLoad = fixedTime = tempo = unscaledTime = 0f;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> eixos = new Dictionary<string, float>();
        private static readonly HashSet<string> botoes = new HashSet<string>();
        private static readonly HashSet<KeyCode> teclas = new HashSet<KeyCode>();

        public static bool GetButton(string buttonName) => botoes.Contains(buttonName);
        /// <summary>An axis of the Input Manager: the stick's value, or 1 while its positive button is held.</summary>
        public static float GetAxis(string axisName) => eixos.TryGetValue(axisName, out float v) ? v : botoes.Contains(axisName) ? 1f : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetKey(KeyCode key) => teclas.Contains(key);
        public static bool anyKey => teclas.Count > 0 || botoes.Count > 0 || eixos.Values.Any(v => v != 0f);

        /// <summary>Sets an axis of the input device (a stick, or the keys bound to it), -1 to 1.</summary>
        public static void DefinirEixo(string nome, float valor)
        {
            if (valor == 0f) eixos.Remove(nome);
            else eixos[nome] = Math.Clamp(valor, -1f, 1f);
        }

        /// <summary>Holds (true) or lets go of (false) a button of the input device.</summary>
        public static void DefinirBotao(string nome, bool pressionado)
        {
            if (pressionado) botoes.Add(nome);
            else botoes.Remove(nome);
        }

        /// <summary>Holds (true) or lets go of (false) a key of the keyboard.</summary>
        public static void DefinirTecla(KeyCode tecla, bool pressionada)
        {
            if (pressionada) teclas.Add(tecla);
            else teclas.Remove(tecla);
        }

        internal static void Reiniciar()
        {
            eixos.Clear();
            botoes.Clear();
            teclas.Clear();
        }
    }

    public static class Application
    {
        public static void Quit() => Motor.Encerrar();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string nome;
        internal Scene(string nome) { this.nome = nome; }
        public string name => nome ?? "";
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Motor.CenaAtiva);

        /// <summary>Loads the scene at the end of the frame; a name the build does not know loads nothing.</summary>
        public static void LoadScene(string sceneName) => Motor.PedirCarga(sceneName);
    }
}
