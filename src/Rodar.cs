/*
 * Spins its object about a local axis chosen by eixoRotacao, turning by velocidadeRotacao degrees
 * on each physics step rather than per second, so the speed depends on the fixed timestep.
 */
using UnityEngine;

public class Rodar : MonoBehaviour
{
    public Eixo eixoRotacao = Eixo.eixoY;

    public Sentido sentidoRotacao;

    public float velocidadeRotacao;

    public enum Eixo
    {
        eixoX,
        eixoY,
        eixoZ
    }
    public enum Sentido
    {
        Horario,
        AntiHorario
    }

    public void FixedUpdate()
    {
        // Horario uses the positive axis and AntiHorario the negative one, which matches negating
        // the angle; any value other than X or Y falls through to Z.
        if(eixoRotacao == Eixo.eixoX)
        {
            if(sentidoRotacao == Sentido.Horario)
            {
                transform.Rotate(Vector3.right, velocidadeRotacao);
            }
            else
            {
                transform.Rotate(Vector3.left, velocidadeRotacao);
            }
        }
        else if(eixoRotacao == Eixo.eixoY)
        {
            if(sentidoRotacao == Sentido.Horario)
            {
                transform.Rotate(Vector3.up, velocidadeRotacao);
            }
            else
            {
                transform.Rotate(Vector3.down, velocidadeRotacao);
            }
        }
        else
        {
            if(sentidoRotacao == Sentido.Horario)
            {
                transform.Rotate(Vector3.forward, velocidadeRotacao);
            }
            else
            {
                transform.Rotate(Vector3.back, velocidadeRotacao);
            }
        }
    }
}
