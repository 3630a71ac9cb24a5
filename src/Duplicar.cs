/*
 * A trigger zone that counts how many colliders of each rigidbody are inside it. It tells the
 * owner to create or remove a mirrored copy, offset by the distance to this object's first child.
 * Plain bodies report to the GerenciarPersonagem on their parent on first entry and last exit.
 * Bodies held by a FixedJoint also track the joined body and report through the DiretorDisparos
 * two levels above it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Duplicar : MonoBehaviour
{
    /// <summary>
    /// A contact count per rigidbody, so a body with several colliders is reported once rather than
    /// once per collider.
    /// </summary>
    private Dictionary<GameObject, Contato> listaObjetos = new Dictionary<GameObject, Contato>();

    private Vector3 distanciaOutroLado;

    private void Start()
    {
        // The offset to the other side is the first child's world position minus this object's. It
        // is read once in Start, so moving the child later has no effect.
        distanciaOutroLado = transform.GetChild(0).transform.position - transform.position;
    }

    private void OnTriggerEnter(Collider outro)
    {
        if (outro.attachedRigidbody != null)
        {
            bool primeiraEntrada = false;
            GameObject obj = outro.attachedRigidbody.gameObject;
            if (!listaObjetos.ContainsKey(obj))
            {
                listaObjetos.Add(obj, new Contato());
                primeiraEntrada = true;
            }
            else
            {
                // The first entry creates the entry without counting, and each later collider of
                // the same body adds one.
                listaObjetos[obj].contatos++;
            }

            FixedJoint joint = outro.attachedRigidbody.GetComponent<FixedJoint>();
            if (joint != null)
            {
                obj = joint.connectedBody.gameObject;
                if (!listaObjetos.ContainsKey(obj))
                {
                    listaObjetos.Add(obj, new Contato());
                }
                else
                {
                    listaObjetos[obj].contatos++;
                    // For jointed bodies the copy is requested only when the joined body already
                    // had an entry, which means on a repeated contact and not on its first.
                    joint.connectedBody.transform.parent.parent.GetComponent<DiretorDisparos>().Duplicar(distanciaOutroLado);
                }
            }
            else
            {
                if (primeiraEntrada)
                {
                    // The component is looked for on the rigidbody's parent; if it is missing,
                    // nothing is called.
                    GerenciarPersonagem gerencia = outro.attachedRigidbody.transform.parent.GetComponent<GerenciarPersonagem>();
                    if (gerencia != null)
                    {
                        gerencia.Duplicar(distanciaOutroLado, gameObject);
                    }
                }
            }
        }
    }

    public void OnTriggerExit(Collider outro)
    {
        if (outro.attachedRigidbody != null)
        {
            bool ultimaSaida = false;
            GameObject obj = outro.attachedRigidbody.gameObject;
            if (listaObjetos.ContainsKey(obj))
            {
                listaObjetos[obj].contatos--;
                // The entry is dropped once the count goes negative. With a counter starting at
                // zero, a body whose two colliders entered (0, then 1) is removed on its second
                // exit.
                if (listaObjetos[obj].contatos < 0)
                {
                    listaObjetos.Remove(obj);
                    ultimaSaida = true;
                }
            }

            FixedJoint joint = outro.attachedRigidbody.GetComponent<FixedJoint>();
            if (joint != null)
            {
                obj = joint.connectedBody.gameObject;
                if (listaObjetos.ContainsKey(obj))
                {
                    listaObjetos[obj].contatos--;
                    if (listaObjetos[obj].contatos < 0)
                    {
                        listaObjetos.Remove(obj);
                        joint.connectedBody.transform.parent.parent.GetComponent<DiretorDisparos>().Unificar();
                    }
                }
            }
            else if (ultimaSaida)
            {
                // Only a plain body's final exit merges the copy back; the jointed branch instead
                // calls Unificar when the joined body's count goes negative.
                GerenciarPersonagem gerencia = outro.attachedRigidbody.transform.parent.GetComponent<GerenciarPersonagem>();
                if (gerencia != null)
                {
                    gerencia.Unificar();
                }
            }
        }
    }
}
