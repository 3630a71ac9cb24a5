/*
 * Trigger volume that finds the tutorial controller on itself or its ancestors and passes each
 * entering body's holder object to DestruirObjeto, ignoring the returned value.
 */
using UnityEngine;

public class DestruidorTutorial : MonoBehaviour
{
    private ControlarTutorial gerenteTutorial;
    
    // Start is called before the first frame update
    void Start()
    {
        Transform raiz = transform;
        while (gerenteTutorial == null)
        {
            gerenteTutorial = raiz.GetComponent<ControlarTutorial>();
            raiz = raiz.parent;
        }
    }

    void OnTriggerEnter(Collider outro)

    {
        gerenteTutorial.DestruirObjeto(outro
                        .attachedRigidbody.transform.parent.gameObject);
    }
}
