/*
 * Sets disparar on the Controle on the same object for every physics step between 9.55 and 11
 * seconds after Start, and does not clear it afterwards.
 */
using UnityEngine;

public class VideoP3 : MonoBehaviour
{
    private Controle controle;
    private float tempoInicial;
    private float tempo;
    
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

        if (tempoAtual() > 9.55f && tempoAtual() < 11.0f)
        {
            controle.disparar = true;
        }
    }
}
