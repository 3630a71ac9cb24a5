using UnityEngine;

/// <summary>
/// Spawns one fish per interval as a child of this object; stops repeating once the count reaches
/// numeroPeixes.
/// </summary>
public class Adicionar_Peixes : MonoBehaviour
{
    
    public float tempoIntervalo;
    public GameObject peixe;
    public int numeroPeixes;
    public Transform personagens;
    public Transform fundo;

    /// <summary>
    /// Starts at 1, so the repeat is cancelled on the call where this already equals numeroPeixes;
    /// that call still instantiates a fish, giving numeroPeixes fish in all.
    /// </summary>
    int peixesEmCena = 1;

    private Vector3 posicaoInicialPeixes = new Vector3(0f, -20f);
    private bool cheio = false;

    // Start is called before the first frame update
    public void Start()
    {
        // With zero or negative numeroPeixes nothing is ever scheduled.
        if(numeroPeixes > 0){

            InvokeRepeating("AdicionarPeixe", tempoIntervalo, tempoIntervalo);//Executa o método de x em x segundos

        }
    }

    public void AdicionarPeixe(){
        
        ReporPeixe();
        if(!cheio){
            if(peixesEmCena < numeroPeixes){
                peixesEmCena ++;
            }
            else{
                cheio = true;
                CancelInvoke("AdicionarPeixe");
            }
        }
    }

    // A fish that crossed is replaced here, without counting toward numeroPeixes.
    public void ReporPeixe(){
        GameObject peixeInstanciado = Instantiate(peixe, posicaoInicialPeixes, Quaternion.identity);//cria o peixe que vai ser adicionado
        peixeInstanciado.transform.SetParent(this.transform);//Mete o novo peixe como filho desse nadador
    }

}
