using UnityEngine;

public class ManejarProjetil : MonoBehaviour
{
    GerenciarDisparo gerente;
    bool sumirAposTempo = false;
    public float tempoDeVida;

    void Awake()
    {
        // A zero lifetime means the half never expires by time.
        if(!Mathf.Approximately(tempoDeVida, 0)){
            sumirAposTempo = true;
        }

        // Expects this collider two levels below the GerenciarDisparo.
        gerente = transform.parent.parent.GetComponent<GerenciarDisparo>();
    }

    void OnTriggerEnter(Collider outro){
        gerente.Entrou(outro);

    }

    void OnTriggerExit(Collider outro){
        gerente.Saiu(outro);
    }


    void FixedUpdate()
    {
        if(sumirAposTempo){
            if(tempoDeVida > 0){
                tempoDeVida -= Time.fixedDeltaTime;//Chamar primeiro, para evitar problemas de sincronização com o RecuperarProjetil()...
                return;
            }
            // Runs every physics step after expiry; the director's flag prevents repeated
            // destruction.
            gerente.diretor.Destruir();//Agora ele manda o Diretor para destruir, pois ele pode fazer as verificações de uma vez...
        }
    }
}
