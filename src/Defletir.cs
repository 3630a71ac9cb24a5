/*
 * Reflects incoming shots: a trigger entry whose rigidbody's parent carries GerenciarDano has its
 * velocity negated, so (3, -1, 0) becomes (-3, 1, 0), and a sound plays at the character's pitch.
 */
using UnityEngine;

public class Defletir : MonoBehaviour
{
    private GerenciarPersonagem personagem;
    private AudioSource somDefletor;
    bool iniciou = false;


    private void Start()
    {
        // iniciou lets TocarDefletor rerun Start to find a missing sound without repeating the
        // parent search.
        if (!iniciou)
        {
            Transform pai = transform;

            // Walks up from this object to the nearest ancestor that has a GerenciarPersonagem.
            while (personagem == null)
            {
                personagem = pai.GetComponent<GerenciarPersonagem>();
                pai = pai.parent;
            }

            if (somDefletor == null) somDefletor = GetComponent<AudioSource>();
            iniciou = true;
        }
    }

    private void OnTriggerEnter(Collider outro)
    {
        Rigidbody objeto = outro.attachedRigidbody;
       
        if (objeto != null)
            if (objeto.transform.parent.GetComponent<GerenciarDano>() != null)
            {
                objeto.velocity = -objeto.velocity;
                TocarDefletor();
            }
    }

    private void TocarDefletor()
    {
        if (somDefletor == null) Start();
        if (somDefletor != null)
        {
            somDefletor.pitch = personagem.PegarPitch();
            somDefletor.Play();
        }
    }
}
