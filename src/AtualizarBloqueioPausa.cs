/*
 * Shows a pause-lock message made of three localized fragments, the name of whoever holds the lock
 * and the seconds left, and hides its own object once that time reaches zero. Change handlers keep
 * the translated fragments current while the component is enabled. Callers pass each new name and
 * time to AtualizarMensagem.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class AtualizarBloqueioPausa : MonoBehaviour
{
    public LocalizedString somente;
    public LocalizedString despausa;
    public LocalizedString segundo;

    public string somenteTraduzido;
    public string despausaTraduzido;
    public string segundoTraduzido;

    [HideInInspector] public string bloqueador;
    [HideInInspector] public float tempoBloqueado;

    private TextMeshProUGUI exibicaoTexto;
    private void Start()
    {
        exibicaoTexto = GetComponent<TextMeshProUGUI>();
    }

    private void OnEnable()
    {
        // Handlers are registered here and cleared in OnDisable, so the stored fragments are
        // refreshed only while the object is active.
        somente.RegisterChangeHandler(AtualizarSomente);
        despausa.RegisterChangeHandler(AtualizarDespausa);
        segundo.RegisterChangeHandler(AtualizarSegundo);
    }

    private void OnDisable()
    {
        somente.ClearChangeHandler();
        despausa.ClearChangeHandler();
        segundo.ClearChangeHandler();
    }

    private void AtualizarSomente(string texto)
    {
        somenteTraduzido = texto;
    }

    private void AtualizarDespausa(string texto)
    {
        despausaTraduzido = texto;
    }

    private void AtualizarSegundo(string texto)
    {
        segundoTraduzido = texto;
    }

    public void AtualizarMensagem(string nome, int tempo)
    {
        bloqueador = nome;
        tempoBloqueado = tempo;
        if (exibicaoTexto != null && exibicaoTexto.isActiveAndEnabled)
        {
            // The plural "s" is added only when the time is above one. A time of 3 gives "... 3
            // <segundo>s", and a time of 1 gives no suffix.
            string mensagem = $"{somenteTraduzido} {bloqueador} {despausaTraduzido} {tempoBloqueado} {segundoTraduzido}{(tempoBloqueado > 1f ? "s" : "")}";
            exibicaoTexto.text = mensagem;
        }
        // Hiding runs after the text update, so a zero or negative time deactivates the object,
        // and that also clears the handlers through OnDisable.
        if(tempo <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
