/*
 * Base for damaging components: subclasses get damage, impact force and a per-name contact map,
 * and must implement Colidir.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GerenciarDano : MonoBehaviour
{
    protected Dictionary<string, Contato> listaInimigos = new Dictionary<string, Contato>();

    [Header("Impacto")]
    public float dano;
    public float forcaImpacto;

    public abstract void Colidir (GameObject contato, Vector3 velocidadeObjeto);
}
