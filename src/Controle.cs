/*
 * Public fields hold one player's virtual input, which Dash, Disparar and Escudo merge with real
 * buttons; Bloquear zeroes them once and leaves pausar as it is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Controle : MonoBehaviour
{
    [Range(-1f, 1f)]
    public float vertical;
    public bool pular;
    public bool dash;
    public bool escudo;
    [Range(-1f, 1f)]
    public float horizontal;
    public bool disparar;
    public bool pausar;
    private bool ativo = true;

    /// <summary>
    /// This runs only once, because nothing here sets ativo back to true.
    /// </summary>
    public void Bloquear()
    {
        if (ativo)
        {
            horizontal = 0f;
            pular = false;
            dash = false;
            escudo = false;
            vertical = 0f;
            disparar = false;
            ativo = false;
        }
    }
}
