/*
 * Runs a tutorial scene. Each physics step it keeps every character's vida at 10 or more, ticks
 * the advance countdown once IniciarProximo has started it, and presses the advance button when
 * time runs out or no characters remain. Trigger scripts call DestruirObjeto, which picks its
 * reaction by the active scene's name. Submit and cancel events are mapped to the advance and back
 * buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ControlarTutorial : Selectable, ISubmitHandler, ICancelHandler
{
    public Transform personagens;
    /// <summary>
    /// Seconds left before auto-advance; it counts down only while avancando is set.
    /// </summary>
    public float tempoAvanco = 10.0f;
    public Button avancar, voltar;

    public TextoProximoTutorial textoProximo;
    
    private bool avancando;

    public void OnSubmit(BaseEventData eventData)
    {
        avancar.onClick.Invoke();
    }

    public void OnCancel(BaseEventData eventData)
    {
        voltar.onClick.Invoke();
    }

    private void FixedUpdate()
    {
        for (int p = 0; p < personagens.childCount; p++)
        {
            GerenciarPersonagem pAtual =
                    personagens.GetChild(p).GetComponent<GerenciarPersonagem>();
            if (pAtual.vida < 10.0f)
            {
                pAtual.vida = 10.0f;
            }
        }

        if (avancando)
        {
            tempoAvanco -= Time.fixedDeltaTime;
            // Shows whole seconds rounded up: 9.98 left displays as 10, and 0.4 left displays as
            // 1.
            textoProximo.AtualizarTimer((int)tempoAvanco + 1);
        }

        // Approximately catches a value that lands within float tolerance of zero instead of
        // crossing it.
        if (tempoAvanco < 0.0f || Mathf.Approximately(tempoAvanco, 0.0f) ||
                personagens.childCount == 0)
        {
            avancar.onClick.Invoke();
        }
    }

    public void IniciarProximo()
    {
        if (!avancando)
        {
            avancando = true;
            textoProximo.IniciarContagem();
        }
    }

    private void ResetarPersonagem(GameObject objeto)
    {
        Vector3 posIni = objeto
                        .GetComponent<GerenciarPersonagem>().posicaoPersonagemInicial;
        for (int i = 0; i < objeto.transform.childCount; i++)
        {
            Transform pFilhoAtual = objeto.transform.GetChild(i);
            // Every child gets the stored start position but keeps its own z.
            posIni.z = pFilhoAtual.localPosition.z;
            pFilhoAtual.localPosition = posIni;
        }
    }

    public bool DestruirObjeto(GameObject objeto)
    {
        // The return value tells the caller whether to advance; AlvoTutorial calls IniciarProximo
        // when this returns true.
        string nomeCena = SceneManager.GetActiveScene().name;
        if (nomeCena.Equals("1-Cair"))
        {
            ResetarPersonagem(objeto);
            IniciarProximo();
            return false;
        }
        if (nomeCena.Equals("2-Disparar"))
        {
            // Untagged objects are passed to the parent's DiretorDisparos; tagged ones are moved
            // back to their start position.
            if (objeto.CompareTag("Untagged"))
            {
                objeto.transform.parent.GetComponent<DiretorDisparos>().Destruir();
                return true;
            }
            else
            {
                ResetarPersonagem(objeto);
            }
            return false;
        }
        if (nomeCena.Equals("3-Saltar") || nomeCena.Equals("4-Dash"))
        {
            ResetarPersonagem(objeto);
            return true;
        }
        if (nomeCena.Equals("5-Escudo"))
        {
            Destroy(objeto.transform.parent.gameObject);
            return false;
        }
        if (nomeCena.Equals("6-Ricochetear"))
        {
            Transform tMover = objeto.transform;
            // Climbs to the nearest tagged ancestor; if none exists, the object goes to the
            // parent's DiretorDisparos instead.
            while (tMover != null && tMover.CompareTag("Untagged"))
            {
                tMover = tMover.parent;
            }

            if (tMover == null)
            {
                objeto.transform.parent.GetComponent<DiretorDisparos>().Destruir();
            }
            else
            {
                Destroy(tMover.gameObject);
            }
            return true;
        }
        return false;
    }
}
