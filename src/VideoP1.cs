/*
 * Scripted input playback. From the moment Start runs, each physics step compares the elapsed
 * fixed time against a timeline of windows and writes movement, jump and fire values into the
 * Controle component on the same object. Values persist between windows, so each window only sets
 * what changes. Around 10.2 seconds, it switches the camera to follow one of the objects tagged
 * Disparo.
 */
using UnityEngine;

public class VideoP1 : MonoBehaviour
{
    private Controle controle;
    /// <summary>
    /// Fixed time at Start; tempoAtual measures from here, so the timeline begins when this
    /// component starts.
    /// </summary>
    private float tempoInicial;
    private float tempo;
    public GameObject cameraAtual;
    
    // Start is called before the first frame update
    void Start()
    {
        controle = GetComponent<Controle>();
        tempoInicial = Time.fixedTime;
        tempo = tempoInicial;
    }

    float tempoAtual()
    {
        return tempo - tempoInicial;
    }

    void FixedUpdate()
    {
        tempo = Time.fixedTime;

        // Windows are open intervals checked in order; a step landing exactly on a boundary, or in
        // a gap such as 0.6 to 2 seconds, changes nothing.
        if (tempoAtual() < 0.5f)
        {
            controle.horizontal = 0.1f;
        }
        else if (tempoAtual() > 0.5f && tempoAtual() < 0.6f)
        {
            controle.horizontal = 0.0f;
        }
        else if (tempoAtual() > 2f && tempoAtual() < 6.0f)
        {
            // Held from 2 to 6 seconds; since nothing resets it, horizontal stays 0.3 until 7
            // seconds.
            controle.horizontal = 0.3f;
        }
        else if (tempoAtual() > 6f && tempoAtual() < 6.1f)
        {
            // Each jump pulse lasts one 0.1-second window, for example true from 6.0 to 6.1 and
            // false from 6.1 to 6.2.
            controle.pular = true;
        }
        else if (tempoAtual() > 6.1f && tempoAtual() < 6.2f)
        {
            controle.pular = false;
        }
        else if (tempoAtual() > 6.75f && tempoAtual() < 6.85f)
        {
            controle.pular = true;
        }
        else if (tempoAtual() > 6.85f && tempoAtual() < 6.95f)
        {
            controle.pular = false;
        }
        else if (tempoAtual() > 7f && tempoAtual() < 7.1f)
        {
            controle.horizontal = -1.0f;
        }
        else if (tempoAtual() > 7.4f && tempoAtual() < 7.5f)
        {
            controle.pular = true;
        }
        else if (tempoAtual() > 7.5f && tempoAtual() < 7.55f)
        {
            controle.pular = false;
        }
        else if (tempoAtual() > 7.55f && tempoAtual() < 7.65f)
        {
            controle.horizontal = 1.0f;
        }
        else if (tempoAtual() > 8f && tempoAtual() < 8.1f)
        {
            controle.pular = true;
        }
        else if (tempoAtual() > 8.15f && tempoAtual() < 8.2f)
        {
            controle.pular = false;
        }
        else if (tempoAtual() > 8.2f && tempoAtual() < 8.3f)
        {
            controle.horizontal = -1.0f;
        }
        else if (tempoAtual() > 8.7f && tempoAtual() < 8.8f)
        {
            controle.pular = true;
        }
        else if (tempoAtual() > 8.8f && tempoAtual() < 8.9f)
        {
            controle.pular = false;
            controle.horizontal = 0.3f;
        }
        else if (tempoAtual() > 9.1f && tempoAtual() < 9.6f)
        {
            controle.vertical = 0.333f;
            controle.horizontal = 0.0f;
        }
        else if (tempoAtual() > 10f && tempoAtual() < 10.1f)
        {
            controle.pular = true;
        }
        else if (tempoAtual() > 10.1f && tempoAtual() < 10.2f)
        {
            controle.pular = false;
            controle.disparar = true;
        }
        else if (tempoAtual() > 10.2f && tempoAtual() < 10.3f)
        {
            GameObject disparoJogador =
                    GameObject.FindGameObjectsWithTag("Disparo")[4];
            cameraAtual.GetComponent<Segue>().Troca(disparoJogador);
            controle.horizontal = -0.01f;
            controle.vertical = 0.0f;
        }
        else if (tempoAtual() > 10.3f && tempoAtual() < 10.4)
        {
            controle.horizontal = 0.0f;
            controle.vertical = -0.333f;
        }
        else if (tempoAtual() > 10.4f && tempoAtual() < 10.5)
        {
            controle.vertical = -0.666f;
        }
    }
}
