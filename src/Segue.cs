/*
 * Camera follow: each physics step it sits 0.35 above the tracked object at a fixed z of -10;
 * Troca switches the target.
 */
using UnityEngine;

public class Segue : MonoBehaviour
{
    public GameObject jogador;
    float distancia = -10f;

    void FixedUpdate()
    {
        Vector3 posicaoJogador = jogador.transform.position;
        posicaoJogador.y += 0.35f;
        posicaoJogador.z = distancia;
        transform.position = posicaoJogador;
    }

    public void Troca(GameObject novo)
    {
        jogador = novo;
    }
}
