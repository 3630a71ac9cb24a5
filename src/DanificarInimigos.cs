using UnityEngine;

/// <summary>
/// Forwards trigger hits to the nearest GerenciarDano found on this object or its ancestors.
/// </summary>
public class DanificarInimigos : MonoBehaviour
{
    private GerenciarDano gerenteDano;

    void Awake()
    {
        Transform pai = transform;

        // Walks up the hierarchy; if no ancestor has a GerenciarDano, pai becomes null and the
        // loop throws.
        while (gerenteDano == null) { 
            gerenteDano = pai.GetComponent<GerenciarDano>();//Pega o gereDano
            pai = pai.parent;//Soma mais um no pai caso não tenha o gereDano no pai
        }

    }

    void OnTriggerEnter(Collider outro){
        if(outro.attachedRigidbody != null){//Verificar se o outro tem um Rigidbody
           if(!outro.attachedRigidbody.isKinematic){//Verifica se o outro não está com ativado o modo cinematico
                // Passes this collider's own body velocity, which the manager scales into the
                // push.
                gerenteDano.Colidir(outro.attachedRigidbody.gameObject, GetComponent<Collider>().attachedRigidbody.velocity);
            } 
        }
    }
}
