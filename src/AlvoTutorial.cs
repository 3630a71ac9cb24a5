/*
 * Trigger target that hands each entering body's holder object to the tutorial controller found
 * above it, and advances the tutorial when the controller reports success.
 */
using UnityEngine;

public class AlvoTutorial : MonoBehaviour
{
    // Start is called before the first frame update
    private ControlarTutorial gerenteTutorial;
    void Start()
    {
        Transform raiz = transform;
        // Checks this object first, then each ancestor in turn.
        while (gerenteTutorial == null)
        {
            gerenteTutorial = raiz.GetComponent<ControlarTutorial>();
            raiz = raiz.parent;
        }
    }

    void OnTriggerEnter (Collider outro)

    {
        if (gerenteTutorial.DestruirObjeto(outro
                        .attachedRigidbody.transform.parent.gameObject))
        {
            gerenteTutorial.IniciarProximo();
        }
    }
}
