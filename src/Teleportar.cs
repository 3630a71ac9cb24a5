/*
 * A trigger zone that moves entering bodies to the other side, offset by the distance from this
 * object to its parent's first child. It counts colliders per rigidbody so that each body
 * teleports once per visit. Plain bodies call GerenciarPersonagem.Teleportar on their first entry.
 * Bodies held by a FixedJoint pass their joined body's parent to DiretorDisparos.Teleportar the
 * first time that joined body is seen.
 */
using System.Collections.Generic;
using UnityEngine;

public class Teleportar : MonoBehaviour
{
    private Dictionary<GameObject, Contato> listaObjetos = new Dictionary<GameObject, Contato>();

    private Vector3 distanciaOutroLado;

    private void Start()
    {
        // The offset is read once in Start; if this object is itself the parent's child 0, the
        // offset is zero.
        distanciaOutroLado = transform.parent.GetChild(0).transform.position - transform.position;
    }

    private void OnTriggerEnter(Collider outro)
    {
        bool primeiraEntrada = false;
        if (outro.attachedRigidbody != null)
        {
            GameObject obj = outro.attachedRigidbody.gameObject;
            if (!listaObjetos.ContainsKey(obj))
            {
                listaObjetos.Add(obj, new Contato());
                primeiraEntrada = true;
            }
            else
            {
                // Extra colliders of a body that is already inside only raise its count, so they
                // do not teleport it again.
                listaObjetos[obj].contatos++;
            }

            FixedJoint joint = outro.attachedRigidbody.GetComponent<FixedJoint>();
            if (joint != null)
            {
                obj = joint.connectedBody.gameObject;
                if (!listaObjetos.ContainsKey(obj))
                {
                    listaObjetos.Add(obj, new Contato());
                    // Unlike the plain-body branch, this fires whenever the joined body is new,
                    // even if the jointed body itself was already counted.
                    joint.connectedBody.transform.parent.parent.GetComponent<DiretorDisparos>().Teleportar(joint.connectedBody.transform.parent);
                }
                else
                {
                    listaObjetos[obj].contatos++;
                }
            }
            else
            {
                if (primeiraEntrada)
                {
                    GerenciarPersonagem gerencia = outro.attachedRigidbody.transform.parent.GetComponent<GerenciarPersonagem>();
                    if (gerencia != null)
                    {
                        gerencia.Teleportar();
                    }
                }
            }
        }
    }

    public void OnTriggerExit(Collider outro)
    {
        if (outro.attachedRigidbody != null)
        {
            GameObject obj = outro.attachedRigidbody.gameObject;
            if (listaObjetos.ContainsKey(obj))
            {
                // Exits only lower the counts, and the entry is removed once the count goes
                // negative. The next entry then counts as a first one again and can teleport anew;
                // nothing is called on exit.
                listaObjetos[obj].contatos--;
                if (listaObjetos[obj].contatos < 0)
                {
                    listaObjetos.Remove(obj);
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
                    }
                }
            }
        }
    }
}
