/*
 * Tracks one snake segment against the level area and reports when it has crossed it. The
 * constructor caches the segment's Rigidbody, HingeJoint and the renderers on it and its direct
 * children, and derives the area's edges from the background. Saiu calls EstaDentro, which
 * re-measures the segment on each call. Saiu turns true only once the segment has overlapped the
 * area and then stops overlapping, and it stays true after that.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Controla o segmento do corpo da cobra
/// </summary>
public class SegmentoCorpo {
    public Transform transform;
    public GameObject gameObject;
    public Rigidbody corpoRigido;
    public HingeJoint junta;

    private Vector3 tamanho, centro;

    /// <summary>
    /// The edges are fixed at construction from the background's local position plus or minus half
    /// its scale. For example, x 0 with scale 20 gives left -10 and right 10.
    /// </summary>
    private readonly float limiteEsquerda, limiteDireita, limiteCima, limiteBaixo;
    private readonly List<Renderer> renderizadores;
    private bool entrou;
    private bool saiu;
    /// <summary>
    /// Inicializa as propriedades do segmento
    /// </summary>
    /// <param name="referencia">Transform do segmento</param>
    /// <param name="fundo">Fundo do nível</param>
    public SegmentoCorpo(Transform referencia, Transform fundo) {
        limiteEsquerda = fundo.localPosition.x - (fundo.localScale.x / 2f);
        limiteDireita = fundo.localPosition.x + (fundo.localScale.x / 2f);
        limiteCima = fundo.localPosition.y + (fundo.localScale.y / 2f);
        limiteBaixo = fundo.localPosition.y - (fundo.localScale.y / 2f);

        transform = referencia;
        gameObject = referencia.gameObject;
        corpoRigido = referencia.GetComponent<Rigidbody>();
        junta = referencia.GetComponent<HingeJoint>();
        renderizadores = new List<Renderer>();
        Renderer renderizador = referencia.GetComponent<Renderer>();
        if (renderizador != null) {
            renderizadores.Add(renderizador);
        }
        // Only direct children are scanned, so renderers nested deeper are not counted.
        for (int i = 0; i < referencia.childCount; i++) {
            renderizador = referencia.GetChild(i).GetComponent<Renderer>();
            if (renderizador != null) {
                renderizadores.Add(renderizador);
            }
        }
        tamanho = new Vector3();
        centro = tamanho;
        CalcularTamanho();
        entrou = false;
    }
    /// <summary>
    /// Checa se está dentro da área do cenário
    /// </summary>
    private bool EstaDentro() {
        // This is a box overlap test in which touching an edge counts as inside. With the left
        // edge at -10, a center x of -10.5 and an extent of 0.6 reach -9.9, so the segment counts
        // as inside.
        CalcularTamanho(); if ((centro.x + tamanho.x > limiteEsquerda || Mathf.Approximately(centro.x + tamanho.x, limiteEsquerda)) && (centro.x - tamanho.x < limiteDireita || Mathf.Approximately(centro.x - tamanho.x, limiteDireita))
            && (centro.y + tamanho.y > limiteBaixo || Mathf.Approximately(centro.y + tamanho.y, limiteBaixo)) && (centro.y - tamanho.y < limiteCima || Mathf.Approximately(centro.y - tamanho.y, limiteCima))) {
            return entrou = true;
        }

        return false;
    }
    /// <summary>
    /// Verifica se já está completamtne fora do cenário
    /// </summary>
    public bool Saiu() {
        // A segment that has not entered yet is not reported as gone. The saiu flag is never
        // cleared.
        if (!EstaDentro() && entrou) {
            saiu = true;
            foreach (Renderer rend in renderizadores) {
                foreach (Material mat in rend.materials) {
                    mat.SetColor("_BaseColor", new Color(0, 0, 0, 0));
                }
            }
        }
        return saiu;
    }
    /// <summary>
    /// Calcula o tamanho do segmento do corpo
    /// </summary>
    private void CalcularTamanho() {
        Vector3 limite = new Vector3();
        foreach (Renderer renderizador in renderizadores) {
            // The renderer with the largest y extent sets both centro and tamanho. If there are no
            // renderers, both stay zero.
            if (renderizador.bounds.extents.y > limite.y) {
                centro = renderizador.bounds.center;
                limite = renderizador.bounds.extents;
                tamanho = limite;
            }
        }
    }
}
