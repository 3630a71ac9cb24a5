/*
 * Keeps the latest localized text of proximo and em through change handlers registered while
 * enabled. AtualizarTimer joins them with the remaining seconds, and IniciarContagem hides every
 * sibling so only this label shows.
 */
using UnityEngine;
using UnityEngine.Localization;
using TMPro;

public class TextoProximoTutorial : MonoBehaviour
{
    private TextMeshProUGUI exibicaoTexto;
    public LocalizedString proximo, em;
    public string proximoTraduzido, emTraduzido;
    [HideInInspector] public float tempoProximo;
    
    // Start is called before the first frame update
    void Start()
    {
        exibicaoTexto = GetComponent<TextMeshProUGUI>();
    }
    
    private void OnEnable()
    {
        proximo.RegisterChangeHandler(AtualizarProximo);
        em.RegisterChangeHandler(AtualizarEm);
    }
    private void OnDisable()
    {
        proximo.ClearChangeHandler();
        em.ClearChangeHandler();
    }
    private void AtualizarProximo(string texto)
    {
        proximoTraduzido = texto;
    }
    private void AtualizarEm(string texto)
    {
        emTraduzido = texto;
    }

    public void AtualizarTimer(int tempo)
    {
        tempoProximo = tempo;
        // Skips the label update until Start has cached the component, or while the label is
        // inactive, but still records the time.
        if (exibicaoTexto != null && exibicaoTexto.isActiveAndEnabled)
        {
            // With tempo 3 the text is proximoTraduzido, a space, emTraduzido, a colon, a space
            // and 3.
            string frase = proximoTraduzido + " " + emTraduzido + ": " + tempoProximo;
            exibicaoTexto.text = frase;
        }
    }

    public void IniciarContagem()
    {
        int i = transform.GetSiblingIndex();
        Transform pai = transform.parent;
        for (int s = 0; s < pai.childCount; s++)
        {
            if (s != i)
            {
                pai.GetChild(s).gameObject.SetActive(false);
            }
        }
        // Turns the text component on; the countdown text appears on the next AtualizarTimer call.
        exibicaoTexto.enabled = true;
    }
}
