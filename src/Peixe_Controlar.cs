/*
 * Moves one fish up from below the tank, across it and out again. Start finds the Adicionar_Peixes
 * manager, derives the tank bounds from its fundo, and places the fish below them with a random
 * direction and speed. FixedUpdate waits a random time, launches the body once with an impulse and
 * gravity, and checks each step whether the fish has entered and then left the bounds. Once it
 * has, the manager is asked to replace it and this object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Peixe_Controlar : MonoBehaviour
{
    public Adicionar_Peixes gerente;
    private float anguloArremesso;
    [Range(1f, 10f)]
    public float velocidadeMaxima;
    [Range(1f, 10f)]
    public float velocidadeMinima;
    private float velocidadeArremesso;
    private Rigidbody corpoRigido;
    private bool arremessado;
    private Transform fundo;

    [Header("Arremesso")]
    public float angulo = 45f;


    //Controles de fora do aquário.
    [Header("Limites")]
    public float esquerda = -5f;
    public float direita = 5f;
    private float limiteEsquerda;
    private float limiteDireita;
    private float limiteCima;
    private float limiteBaixo;
    private Vector3 tamanho;
    private Vector3 centro;


    private List<Renderer> renderizadores;
    private bool entrou;
    private bool saiu;


    //Tempo para fora
    [Header("Tempo fora da tela")]
    public float tempoMinimo = 1f;
    public float tempoMaximo = 10f;
    private float tempoRestanteFora;


    void Start()
    {
        Transform pai = transform;

        // Climbs the parents only when gerente was not assigned in the inspector.
        while (gerente == null)
        {
            gerente = pai.GetComponent<Adicionar_Peixes>();
            pai = pai.parent;
        }

        fundo = gerente.fundo;
        // The bounds are fundo's local position plus or minus half its local scale, so x 0 with
        // scale 8 gives -4 to 4.
        limiteEsquerda = fundo.localPosition.x - fundo.localScale.x / 2;
        limiteDireita = fundo.localPosition.x + fundo.localScale.x / 2;
        limiteCima = fundo.localPosition.y + fundo.localScale.y / 2;
        limiteBaixo = fundo.localPosition.y - fundo.localScale.y / 2;

        Transform corpo = transform.Find("Corpo");
        corpoRigido = corpo.GetComponent<Rigidbody>();

        renderizadores = new List<Renderer>();

        // Only Corpo and its direct children are collected as renderers.
        Renderer novoRenderer = corpo.GetComponent<Renderer>();
        if (novoRenderer != null) renderizadores.Add(novoRenderer);

        for (int i = 0; i < corpo.childCount; i++)
        {
            novoRenderer = corpo.GetChild(i).GetComponent<Renderer>();
            if (novoRenderer != null) renderizadores.Add(novoRenderer);
        }

        tamanho = centro = new Vector3();
        CalcularTamanho();
        entrou = false;
        NovaPosicao();
        SorteiaDirecaoEVelocidade();
        tempoRestanteFora = Random.Range(tempoMinimo, tempoMaximo);
    }

    private void SorteiaDirecaoEVelocidade()
    {
        velocidadeArremesso = Random.Range(velocidadeMinima, velocidadeMaxima);
        anguloArremesso = Random.Range(0f, angulo);

        // Random.Range with ints excludes the maximum, so this is an even pick between the two
        // facings.
        if (Random.Range(0, 2) == 0)
            transform.localRotation = Quaternion.Euler(0f, 0f, anguloArremesso);
        else
            transform.localRotation = Quaternion.Euler(0f, 180f, anguloArremesso);
    }

    private void NovaPosicao()
    {
        Vector3 pos = transform.position;
        pos.x = Random.Range(esquerda, direita);
        // The fish starts below the tank's bottom by twice the tallest half-height, which is one
        // full height.
        pos.y = limiteBaixo - tamanho.y * 2.0f;
        pos.z = -0.3f;
        transform.position = pos;
    }

    private void CalcularTamanho()
    {
        // The renderer with the largest vertical extent defines both the size and the center.
        Vector3 fixado = new Vector3();
        foreach (Renderer renderizador in renderizadores)
        {
            if (renderizador.bounds.extents.y > fixado.y)
            {
                centro = renderizador.bounds.center;
                fixado = renderizador.bounds.extents;
                tamanho = fixado;
            }
        }
    }

    private bool EstaDentro()
    {
        CalcularTamanho();

        // An overlap test with a tolerance at each edge; the first overlap sets entrou, which then
        // stays true.
        if (centro.x + tamanho.x > limiteEsquerda || Mathf.Approximately(centro.x + tamanho.x, limiteEsquerda))
            if (centro.x - tamanho.x < limiteDireita || Mathf.Approximately(centro.x - tamanho.x, limiteDireita))
                if (centro.y + tamanho.y > limiteBaixo || Mathf.Approximately(centro.y + tamanho.y, limiteBaixo))
                    if (centro.y - tamanho.y < limiteCima || Mathf.Approximately(centro.y - tamanho.y, limiteCima))
                        return entrou = true;

        return false;
    }

    public bool Atravessou()
    {
        // Once the fish has been inside and no longer overlaps, saiu latches true and every
        // material is set to transparent black.
        if (!EstaDentro() && entrou)
        {
            saiu = true;

            foreach (Renderer renderizador in renderizadores)
            {
                foreach (Material material in renderizador.materials)
                    material.SetColor("_BaseColor", new Color(0f, 0f, 0f, 0f));
            }
        }

        return saiu;
    }

    void FixedUpdate()
    {
        if (tempoRestanteFora > 0f)
            tempoRestanteFora -= Time.fixedDeltaTime;

        else if (!arremessado)
        {
            // A single launch along the body's local up: speed 5 gives 600 + 450 = 1050.
            corpoRigido.AddRelativeForce(0.0f, 600.0f + 90.0f * velocidadeArremesso, 0.0f, ForceMode.Impulse);
            
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).GetComponent<Rigidbody>().useGravity = true;

            arremessado = true;
        }

        if (Atravessou())
        {
            gerente.ReporPeixe();
            Destroy(gameObject);
        }
    }
}
