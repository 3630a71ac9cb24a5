using UnityEngine;
/// <summary>
/// Controla o som de ricochetiar da ricochete gongo
/// </summary>
public class Ricochetear : MonoBehaviour
{
    // indica que o script já foi inicializado
    private bool inicializado;
    // Caixa de som do gongo ricochete
    private AudioSource caixaSom;
    // Diretor dos disparos, que fornece o pitch do som
    private DiretorDisparos diretor;
    /// <summary>
    /// Seleciona os componentes do script e inicializa as variáveis privadas dele 
    /// </summary>
    private void Inicializar()
    {
        // Set-up is lazy, on the first collision rather than in Start, and is guarded so the
        // search up the parents runs only once.
        if (!inicializado)
        {
            Transform pai = transform;
            while (diretor == null)
            {
                // The ?. lets parents without a GerenciarDisparo be skipped. If no parent has one,
                // pai ends up null and the loop throws.
                diretor = pai.GetComponent<GerenciarDisparo>()?.diretor;
                pai = pai.parent;
            }
            caixaSom = GetComponent<AudioSource>();
            inicializado = true;
        }
    }
    /// <summary>
    /// Chamada quando o gongo colide com algo, emite um som com o pitch dado pelo diretor
    /// </summary>
    /// <param name="outro">Colisão ocorrida</param>
    void OnCollisionEnter(Collision outro)
    {
        // Verifica se já foi inicializado, se não inicializa os componentes
        if (!inicializado) {
            Inicializar();
        }

            // The pitch comes from the shared DiretorDisparos each hit, so consecutive ricochets
            // can sound different.
            caixaSom.pitch = diretor.PegarPitch();
            caixaSom.Play();
    }
}
