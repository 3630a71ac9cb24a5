/*
 * Fades in a text logo once the video passes tempoAparecimento seconds, raising the alpha of its
 * glow and face colors from 0 to 1 over duracaoFadeIn seconds.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Video;

public class MostrarLogo : MonoBehaviour
{
    public float tempoAparecimento = 61.375f;

    public float duracaoFadeIn = 2;

    public TextMeshProUGUI logo;

    public VideoPlayer video;

    private Color cor = Color.white;

    private bool logoAtivo = false;

    private float tempoAtual;

    private void FixedUpdate()
    {
        if (video.time > tempoAparecimento)
        {
            if (!logoAtivo)
            {
                logo.enabled = true;
                logoAtivo = true;
            }
            if (tempoAtual < duracaoFadeIn)
            {
                // With duracaoFadeIn 2 and 0.02 s steps, alpha rises by 0.01 per step and is held
                // at 1 after about 100 steps.
                cor.a = tempoAtual / duracaoFadeIn;
                tempoAtual +=  Time.fixedDeltaTime;
            }
            else
            {
                cor.a = 1;
            }

            logo.materialForRendering.SetColor("_GlowColor", cor);
            logo.materialForRendering.SetColor("_FaceColor", cor);
        }
    }
}
