using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overlays a shot recoil on the visible arm, easing from the firing pose back to the animated pose
/// over tempoDisparo seconds.
/// </summary>
public class MoverBraco : MonoBehaviour
{
    public Transform bracoAnimacao, bracoReal, bracoDisparo;
    private Transform anteBracoAnimacao, anteBracoReal, anteBracoDisparo;

    private List<SpriteRenderer> armasReais = new List<SpriteRenderer>();
    private List<GameObject> armasDisparo = new List<GameObject>();

    public float tempoDisparo = 0.5f;
    /// <summary>
    /// Negative means idle, so the visible arm just copies the animated arm.
    /// </summary>
    private float tempoAtual = -1.0f;

    private float rotacaoInicialBraco, rotacaoInicialAnteBraco, rotacaoAtualBraco, rotacaoAtualAnteBraco;

    public void Disparar()
    {
        tempoAtual = tempoDisparo;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Each arm's first child is taken as its forearm.
        anteBracoAnimacao = bracoAnimacao.GetChild(0);
        anteBracoReal = bracoReal.GetChild(0);
        anteBracoDisparo = bracoDisparo.GetChild(0);

        for (int i = 0; i < anteBracoReal.childCount; i++)
        {
            armasReais.Add(anteBracoReal.GetChild(i).GetComponent<SpriteRenderer>());
        }
        for (int i = 0; i < anteBracoDisparo.childCount; i++)
        {
            armasDisparo.Add(anteBracoDisparo.GetChild(i).gameObject);
        }
    }

    private void FixedUpdate()
    {
        if (tempoAtual > 0)
        {
            // Ele seta os valores atuais da rotação para mover ele para a rotação do braço do personagem
            bracoReal.localRotation = Quaternion.Euler(0f, 0f, rotacaoAtualBraco);
            anteBracoReal.localRotation = Quaternion.Euler(0f, 0f, rotacaoAtualAnteBraco);

            // Pega os valores novos da animação em Z para ele poder interpolar conforme elese mexe com a inclinação da animação
            float novaRotacaoBraco = bracoAnimacao.localRotation.eulerAngles.z;
            // Unwraps Euler angles near 0/360: a start of 10 and a new 350 would give 340, so it
            // becomes -10 (a start of 350 and a new 10, 370) and the blend takes the short way.
            if (novaRotacaoBraco - rotacaoInicialBraco > 180f)
            {
                novaRotacaoBraco -= 360;
            }
            else if (novaRotacaoBraco - rotacaoInicialBraco < -180f)
            {
                novaRotacaoBraco += 360;
            }
            float novaRotacaoAnteBraco = anteBracoAnimacao.localRotation.eulerAngles.z;
            if (novaRotacaoAnteBraco - rotacaoInicialAnteBraco > 180f)
            {
                novaRotacaoAnteBraco -= 360;
            }
            else if (novaRotacaoAnteBraco - rotacaoInicialAnteBraco < -180f)
            {
                novaRotacaoAnteBraco += 360;
            }

            // É como essa função funciona, ela pega os angulos iniciais e finais do braço respectivo e aplica SmoothStep entre os dois
            // É como se  ele atualizasse a cada tick do cliente o movimento da animação em relação ao disparo
            rotacaoAtualBraco = Mathf.SmoothStep(novaRotacaoBraco, rotacaoInicialBraco, tempoAtual / tempoDisparo);
            rotacaoAtualAnteBraco = Mathf.SmoothStep(novaRotacaoAnteBraco, rotacaoInicialAnteBraco, tempoAtual / tempoDisparo);

            // Se debita o tempo depois de atualizar a direção verdadeira do braço
            tempoAtual -= Time.fixedDeltaTime;
        }
        else
        {
            // Antes de atualizar o braço real dele a gente pega o último giro do braço do disparo e seta
            rotacaoInicialBraco = rotacaoAtualBraco = bracoDisparo.localRotation.eulerAngles.z;
            rotacaoInicialAnteBraco = rotacaoAtualAnteBraco = anteBracoDisparo.localRotation.eulerAngles.z;

            bracoReal.localRotation = bracoAnimacao.localRotation;
            anteBracoReal.localRotation = anteBracoAnimacao.localRotation;
        }

        // Alterando os braços das armas conforme os estados das armas de disparo
        for (int i = 0; i < armasReais.Count; i++)
        {
            // Weapons pair by child index, so both forearms must list their weapons in the same
            // order and the firing forearm needs at least as many.
            if (armasDisparo[i].activeSelf)
            {
                armasReais[i].color = Color.white;
            }
            else
            {
                armasReais[i].color = new Color(1, 1, 1, 0);
            }
        }
    }
}
