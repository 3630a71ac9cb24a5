using UnityEngine;

/// <summary>
/// Moves the body between alturaMinima and alturaMaxima with eased motion, taking about intervalo
/// seconds per half swing.
/// </summary>
public class BalancarNavio : MonoBehaviour
{
    public float alturaMaxima;
    public float alturaMinima;

    float tempoAtual = 1f;
    float passo;

    private Vector3 posicaoAtual;

    Rigidbody corpo;
    public float intervalo;
    bool subindo = false;

    // Start is called before the first frame update
    private void Start()
    {
        // Fraction of the swing covered per physics step, e.g. 0.02 / 2 = 0.01, so 100 steps from
        // bottom to top; intervalo of zero makes this infinite.
        passo = Time.fixedDeltaTime/intervalo;

        corpo = GetComponent<Rigidbody>();
        posicaoAtual = corpo.position;
    }

    private void FixedUpdate()
    {
        // Only y is written; x and z keep the body's place from Start.
        posicaoAtual.y = Mathf.SmoothStep(alturaMinima, alturaMaxima, tempoAtual);

        if (subindo){
            tempoAtual += passo;
        }
        else{
            tempoAtual -= passo;
        }

        if (tempoAtual > 1){ //Chegou no topo 
            tempoAtual = 1;
            subindo = false;

        }
        if (tempoAtual < 0){ //Chegou no fundo
            tempoAtual = 0;
            subindo = true;
        }

        // MovePosition expects a Rigidbody on this object; Start fetches it without a check.
        corpo.MovePosition(posicaoAtual);

    }

}
