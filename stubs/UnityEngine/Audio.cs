// Stand-in for the Unity engine (sound and video), not the engine: clips with a length, sources that
// play for that length in real time, a mixer that keeps its exposed parameters, and a video player
// whose time runs while it plays. No sound or picture is produced.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        int amostras;
        int frequencia;

        AudioClip() { }

        // Only the name and the length are kept: no sound is produced.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, amostras = lengthSamples, frequencia = frequency };

        // In seconds.
        public float length => (float)amostras / frequencia;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        float volumeAtual = 1f;

        [NonSerialized] bool tocando;
        [NonSerialized] float inicio;

        // Kept within 0..1, as Unity does.
        public float volume { get => volumeAtual; set => volumeAtual = Math.Clamp(value, 0f, 1f); }

        // From Play until Stop or until the clip's length has passed in real time.
        public bool isPlaying => tocando && clip != null && Time.unscaledTime - inicio < clip.length;

        public void Play()
        {
            tocando = clip != null;
            inicio = Time.unscaledTime;
        }

        public void Stop() => tocando = false;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parametros = new Dictionary<string, float>();

        // Stand-in: declares an exposed parameter with its starting value, as the mixer asset would.
        public void ExporParametro(string nome, float valor) => parametros[nome] = valor;

        public bool SetFloat(string name, float value)
        {
            if (!parametros.ContainsKey(name)) return false;
            parametros[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parametros.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        // Stand-in: the clip's length in seconds, given by the host.
        public double duracao;

        [NonSerialized] bool tocando;
        [NonSerialized] bool preparado;
        [NonSerialized] double acumulado;
        [NonSerialized] float marco;

        // Playback seconds: runs in real time while playing, up to the clip's length.
        public double time => tocando ? Math.Min(duracao, acumulado + (Time.unscaledTime - marco)) : acumulado;

        public bool isPrepared => preparado;
        public bool isPlaying => tocando && time < duracao;

        // Resumes from where it was paused; a finished clip starts again from 0.
        public void Play()
        {
            double agora = time;
            acumulado = agora >= duracao ? 0 : agora;
            marco = Time.unscaledTime;
            tocando = true;
            preparado = true;
        }

        public void Pause()
        {
            acumulado = time;
            tocando = false;
        }
    }
}
