/*
 * Converts between linear slider values and the decibel values of exposed mixer parameters named
 * Volume plus a suffix, using 20·log10 and its inverse; for example, 0.1 maps to -20 dB.
 */
using UnityEngine;
using UnityEngine.Audio;

public class GerenciarVolume : MonoBehaviour
{
    public AudioMixer mixer;
    public void AlterarVolume(float volume, string nome)
    {
        mixer.SetFloat("Volume"+nome, Mathf.Log10(volume)*20);
    }
    public float PegarVolume(string nome)
    {
        float resposta;
        mixer.GetFloat("Volume"+nome, out resposta);
        resposta = Mathf.Pow(10, resposta/20);
        return resposta;
    }
}
