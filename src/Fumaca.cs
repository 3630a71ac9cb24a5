using UnityEngine;

/// <summary>
/// Configura a fumaça que o gongo solta ao colidir com uma bala
/// </summary>
public class Fumaca : MonoBehaviour
{
    // Sistema de partículas
    private ParticleSystem fumaca;

    /// <summary>
    /// Playing is triggered from outside, so fumaca must be set here before the first hit.
    /// </summary>
    private void Start()
    {
        // seleciona o componente
        fumaca = GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Chamado no evento de colidir com uma bala (podendo executar varias vezes). Toca o sistema de particulas
    /// </summary>
    public void MostrarFumaca()
    {
        // Play on a system that is already playing does not restart it, so repeated hits during an
        // emission do not reset the smoke.
        fumaca.Play();
    }
}
