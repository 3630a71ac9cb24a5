/*
 * Spawns a copy of the garca prefab at a fixed point every tempoIntervalo seconds. Each copy is
 * given the scene references its Garca_Olhar and Garca_Voar components need, and is parented under
 * this object.
 */
using UnityEngine;

public class Adicionar_Garcas : MonoBehaviour
{
    private Vector3 posicaoInicialGarca = new Vector3(8, 0, 0);
    public float tempoIntervalo;
    public GameObject garca;
    public Transform personagens;
    public Transform cenarioEsquerda;
    public Transform cenarioDireita;
    public void Start() {
        // The first spawn also waits one full interval rather than happening at Start.
        InvokeRepeating("AdicionarGarca", tempoIntervalo, tempoIntervalo);
    }

    private void AdicionarGarca() {
        GameObject novaGarca = Instantiate(garca, posicaoInicialGarca, Quaternion.identity);
        novaGarca.GetComponent<Garca_Olhar>().personagens = personagens;
        novaGarca.GetComponent<Garca_Voar>().cenarioEsquerda = cenarioEsquerda;
        novaGarca.GetComponent<Garca_Voar>().cenarioDireita = cenarioDireita;
        novaGarca.transform.SetParent(transform);
    }
}
