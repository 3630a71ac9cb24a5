/*
 * Lets the player skip the intro video. Any key shows a hint text that fades in and out over
 * tempoAlerta seconds. Holding the Iniciar axis fills a progress sprite over tempoTransicao
 * seconds and then loads the Menu scene. The Menu scene is also loaded when a prepared video stops
 * playing, after the video object is marked to persist.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Video;

public class PularVideo : MonoBehaviour
{
    private float tempoAlerta = 2;

    private float tempo = -1;

    public GameObject logo;

    public TextMeshProUGUI texto;

    public GameObject mostradorVida;

    public VideoPlayer video;

    [Range(0f, 5f)]
    public float tempoTransicao;

    private float pulando;

    private float tempoTexto;

    private bool encerrar;

    private void Update()
    {
        if (Input.anyKey)
        {
            // A positive time serves as the "key seen" flag, and FixedUpdate resets it to 0 once
            // the hint has run its course.
            tempo = Time.fixedTime;
        }
        if (Input.GetAxis("Iniciar") > 0)
        {
            encerrar = true;
            return;
        }
        encerrar = false;
    }

    private void FixedUpdate()
    {
        if (tempo > 0)
        {
            tempoTexto += Time.fixedDeltaTime;
        }
        if (tempoTexto > tempoAlerta)
        {
            tempo = 0;
            tempoTexto = 0;
        }

        if (encerrar)
        {
            pulando += Time.fixedDeltaTime;
            // While the skip is held, the hint timer stays at zero, so the hint is hidden.
            tempoTexto = 0;
            if (!Mathf.Approximately(tempoTransicao, 0f))
            {
                mostradorVida.SetActive(true);
                // Progress is pulando/tempoTransicao capped at 1, so holding for 0.5 s of a 1 s
                // transition gives 0.5.
                mostradorVida.GetComponent<SpriteRenderer>().material.SetFloat("_Progresso", pulando / tempoTransicao > 1 ? 1 : (pulando / tempoTransicao));
            }
            if (pulando >= tempoTransicao)
            {
                GetComponent<GerenciarJogo>().TrocarCena("Menu");
            }
        }
        else
        {
            mostradorVida.SetActive(false);
            pulando = 0;
        }

        // Alpha rises with tempoTexto for the first half and falls after it. With tempoAlerta 2,
        // both 0.5 and 1.5 give 0.5.
        if (tempoTexto > tempoAlerta / 2)
        {
            Color cor = texto.color;
            cor.a = (tempoAlerta - tempoTexto);
            texto.color = cor;
        }
        else
        {
            Color cor = texto.color;
            cor.a = (tempoTexto);
            texto.color = cor;
        }

        if (video.isPrepared && !video.isPlaying)
        {
            Debug.Log("Trocando de cena");
            video.transform.parent.GetComponent<ControlarVideo>().TransitarCena();
            GetComponent<GerenciarJogo>().TrocarCena("Menu");
        }
    }
}
