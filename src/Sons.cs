using System.Collections.Generic;
using UnityEngine;

public class BibliotecaSons : MonoBehaviour
{
    public string nomeBiblioteca;
    public List<AudioClip> sons = new List<AudioClip>();

    public AudioClip BuscarSomAleatorio()
    {
        // Picks any clip with the max excluded; an empty list throws.
        return sons[Random.Range(0, sons.Count)];
    }
}

public class PlayList : MonoBehaviour
{
    // Referência as listas de músicas
    public List<AudioClip> acquaria = new List<AudioClip>();
    public List<AudioClip> felinitron = new List<AudioClip>();
    public List<AudioClip> introducao = new List<AudioClip>();
    public List<AudioClip> menus = new List<AudioClip>();
    public List<AudioClip> mushland = new List<AudioClip>();
    public List<AudioClip> sylvan = new List<AudioClip>();

    /// <summary>
    /// Keeps one persistent playlist across scenes; a later copy destroys itself.
    /// </summary>
    private void Start()
    {
        // Teste pra ver se a playlist ja existe
        GameObject[] playLists = GameObject.FindGameObjectsWithTag("PlayList");
        if (playLists.Length > 1)
        {
            DestroyImmediate(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Unknown scene names, including menus, fall back to the menu list.
    /// </summary>
    public List<AudioClip> BuscarMusicas(string cena)
    {
        if (cena.Equals("Acquaria"))
        {
            return acquaria;
        }
        else if (cena.Equals("Felinitron"))
        {
            return felinitron;
        }
        else if (cena.Equals("Introducao"))
        {
            return introducao;
        }
        else if (cena.Equals("Mushland"))
        {
            return mushland;
        }
        else if (cena.Equals("Sylvan"))
        {
            return sylvan;
        }
        return menus;
    }
}

/// <summary>
/// Crossfades between two audio sources, shuffling tracks so none repeats until all have played.
/// </summary>
public class Radio : MonoBehaviour
{
    // Referência da referência
    public PlayList playList;
    // Reprodutor duplo
    private AudioSource[] reprodutor;
    private List<AudioClip> listaExecucao = new List<AudioClip>();
    private List<AudioClip> musicasDisponiveis;

    // Referências do Fading
    public float tempoDeFading = 1.0f;
    /// <summary>
    /// saidaAtual picks which source is fading in: true is index 0.
    /// </summary>
    private bool fade, parando, saidaAtual = true;
    private float duracaoAtual, momentoDoInicio;

    // Função auxiliar para alimentar a lista de execução
    private void PreencheListaExecucao(AudioClip naoAdicionar)
    {
        for (int i = 0; i < musicasDisponiveis.Count; i++)
        {
            if (musicasDisponiveis[i] != naoAdicionar)
            {
                listaExecucao.Add(musicasDisponiveis[i]);
            }
        }
    }

    private AudioClip PegarMusica()
    {
        AudioClip musica = null;
        if (musicasDisponiveis.Count > 0)
        {
            // Called only when lists are non-empty; the pick comes from the remaining shuffle
            // list.
            int indice = Random.Range(0, listaExecucao.Count);
            // A área da fita é o valor da duração da música em segundos como no cassete
            // Quando essa área termina o agente faz o fade
            musica = listaExecucao[indice];
            duracaoAtual = musica.length;
            // Isso é para ter mais precisão na hora de trocar de faixa
            momentoDoInicio = Time.unscaledTime;
            // With one track the list is never emptied, so it loops; the refill skips the track
            // just played to avoid an immediate repeat.
            if (musicasDisponiveis.Count > 1)
            {
                listaExecucao.RemoveAt(indice);
                if (listaExecucao.Count == 0)
                {
                    PreencheListaExecucao(musica);
                }
            }
        }
        return musica;
    }

    private void TrocarMusica()
    {
        reprodutor[saidaAtual ? 0 : 1].clip = PegarMusica();
        reprodutor[saidaAtual ? 0 : 1].Play();
        reprodutor[saidaAtual ? 0 : 1].volume = 0;
        fade = true;
    }

    private void PararMusica()
    {
        fade = true;
    }

    // Essa função chama da cena do jogo onde tem um objeto prefab
    public void AtualizarCena(string novaCena)
    {
        List<AudioClip> musicas = playList.BuscarMusicas(novaCena);
        // Lists are compared by reference, so reloading the same scene keeps the current track.
        if (musicasDisponiveis != musicas)
        {
            musicasDisponiveis = musicas;
            if (musicas.Count > 0)
            {
                listaExecucao.Clear();
                PreencheListaExecucao(null);
                TrocarMusica();
            }
            else
            {
                // Fading without a new clip lowers the other source to silence.
                PararMusica();
            }
        }
    }

    private void Start()
    {
        GameObject[] radios = GameObject.FindGameObjectsWithTag("Radio");
        if (radios.Length > 1)
        {
            // A new radio from a freshly loaded scene forwards that scene's name to the surviving
            // one, then removes itself.
            radios[radios[0] == gameObject ? 1 : 0].GetComponent<Radio>().AtualizarCena(gameObject.scene.name);
            DestroyImmediate(gameObject);
            return;
        }

        reprodutor = GetComponents<AudioSource>();
        AtualizarCena(gameObject.scene.name);
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        // Se o volume está em fade
        if (fade)
        {
            // Volume está sendo aumentado no timer/tempo de fading
            reprodutor[saidaAtual ? 0 : 1].volume += 1 / (tempoDeFading / Time.unscaledDeltaTime);
            reprodutor[saidaAtual ? 1 : 0].volume -= 1 / (tempoDeFading / Time.unscaledDeltaTime);

            if (reprodutor[saidaAtual ? 0 : 1].volume > 1 || Mathf.Approximately(1, reprodutor[saidaAtual ? 0 : 1].volume))
            {
                reprodutor[saidaAtual ? 0 : 1].volume = 1f;

                reprodutor[saidaAtual ? 1 : 0].volume = 0f;
                reprodutor[saidaAtual ? 1 : 0].Stop();
                reprodutor[saidaAtual ? 1 : 0].clip = null;

                // Sources swap roles after each completed fade.
                saidaAtual = !saidaAtual;
                fade = false;
            }
        }
        // While the playlist has tracks, a new track starts when both sources are silent or
        // tempoDeFading seconds before the current one ends, so the fade overlaps its end.
        if (musicasDisponiveis.Count > 0 && (
            (!reprodutor[0].isPlaying && !reprodutor[1].isPlaying)
            || Time.unscaledTime > momentoDoInicio + duracaoAtual - tempoDeFading
            || Mathf.Approximately(momentoDoInicio + duracaoAtual - tempoDeFading, Time.unscaledTime)))
        {
            TrocarMusica();
        }
    }
}
