using System.Collections.Generic;
using UnityEngine;

public class ControlarCabecaCobra : GerenciarDano
{
    [Header("Abertura da boca")]
    public Transform cabeca;
    private Transform mandibula;
    private Vector3 rotacaoInicialCabeca;
    private Vector3 rotacaoInicialMandibula;
    public float distanciaSegura;
    public float distanciaInsegura;
    public float anguloDeAbertura;

    private Transform personagens;
    public Dictionary<string, Contato> listaJogadores = new Dictionary<string, Contato>();

    void Start(){

        bool virar = Random.Range(0, 2) == 0;

        // Heads beyond x 6.1 always flip 180 degrees; heads between -6.1 and 6.1 flip only on a
        // random coin toss.
        if(transform.localPosition.x > 6.1f || transform.localPosition.x > -6.1f && transform.localPosition.x < 6.1f && virar){
            transform.Find("root").Rotate(Vector3.forward, 180); 

        }

        //Esse Transform é o que está no diretor de cobras
        Transform pai = transform;
        ControlarCobra diretorCobra = null;
        // Throws when no ancestor holds ControlarCobra.
        while (diretorCobra == null) { 
            diretorCobra = pai.GetComponent<ControlarCobra>();//Pega o diretor das cobras
            pai = pai.parent;//Sobe mais um no pai caso não tenha o diretor no pai
        }
        personagens = diretorCobra.personagens;
        //Reseta o ângulo de rotação da mandíbula da cobra e da cabeça para ser capaz de movê-la em relação as posições iniciais

        mandibula = cabeca.GetChild(0);
        rotacaoInicialCabeca = cabeca.localEulerAngles;
        rotacaoInicialMandibula = mandibula.localEulerAngles;
    }

    void FixedUpdate()
    {
        float? menorDistancia = null;
        Transform personagemMaisPerto = null;

        //Pega todos os player na cena, e pega o mais próximo da cobra
        for(int x = 0; x < personagens.childCount; x++){
            
            Transform personagemTransform = personagens.GetChild(x);

            if(personagemTransform.gameObject.activeSelf){
                // Distance is measured to the first child of each active player.
                personagemTransform = personagemTransform.GetChild(0);

                

                bool escolhido = false;
                float? distancia = null;

                if(personagemMaisPerto == null){//Caso seja o primeiro, manda direto...
                    escolhido = true;
                }
                else{//Caso não seja, faz a comparação necessária
                    distancia = Vector3.Distance(mandibula.position, personagemTransform.position); 
                    if(distancia < menorDistancia){
                        escolhido = true;
                    }
                }

                if(escolhido){
                    personagemMaisPerto = personagemTransform;
                    if(distancia != null){
                        menorDistancia = distancia;
                    }
                    else{
                        menorDistancia = Vector3.Distance(mandibula.position, personagemTransform.position);
                    }
                }
            }
        }

        //Faz o processamento para definir o cálculo que irá abrir ou fechar a boca da cobra com base na distância do jogador mais próximo (Menor Distância)

        Vector3 novaRotacao = rotacaoInicialCabeca;
        Vector3 novaRotacaoMandibula = rotacaoInicialMandibula;

        if(personagemMaisPerto != null){
            // Opens at or within distanciaSegura; full opening at or inside distanciaInsegura.
            if(menorDistancia < distanciaSegura || Mathf.Approximately((float)menorDistancia, distanciaSegura)){

                float multiplicador = 1;

                if(menorDistancia > distanciaInsegura){
                    // Linear ramp: safe 4, unsafe 2, distance 3 gives 1 - 0.5 = 0.5 opening.
                    multiplicador -= (((float)menorDistancia - distanciaInsegura) / (distanciaSegura - distanciaInsegura));

                }
                
                novaRotacao.x += anguloDeAbertura * multiplicador;

                // Jaw rotates twice the head angle in the opposite direction.
                novaRotacaoMandibula.x -= anguloDeAbertura * multiplicador * 2;

            }
        }

        cabeca.localEulerAngles = novaRotacao;
        mandibula.localEulerAngles = novaRotacaoMandibula;

        
    }

    public override void Colidir(GameObject contato, Vector3 velocidadeObjeto){

        // Entries here start at 0 and are never removed, so each contact name is hit once only.
        if(!listaInimigos.ContainsKey(contato.name)){//Verificar se os personagens estão sendo adicionados...

            listaInimigos.Add(contato.name, new Contato());
        }

        foreach (KeyValuePair<string, Contato> contatoAtual in listaInimigos)
        {
            if(contatoAtual.Key == contato.name && !contatoAtual.Value.desativado){
                
                contatoAtual.Value.desativado = true;
 
                Danificar(contato.transform.parent.gameObject, velocidadeObjeto * forcaImpacto);
            }
        }


    }


    private void Danificar(GameObject contato, Vector3 forcaEmpurrao){

        if(!listaJogadores.ContainsKey(contato.name)){//Verificar se os personagens estão sendo adicionados...

            // Keyed by the parent's name; entries start at -1 and, never removed, allow one hit
            // per player.
            listaJogadores.Add(contato.name, new Contato(-1));
        }

        foreach (KeyValuePair<string, Contato> contatoAtual in listaJogadores)
        {
            if(contatoAtual.Key == contato.name && !contatoAtual.Value.desativado){
                

                contatoAtual.Value.desativado = true;
                GerenciarPersonagem penalizador = contato.GetComponent<GerenciarPersonagem>();
                if(penalizador != null){
                    penalizador.Danificar(dano);//Dispara o método para tirar hp dele
                    penalizador.Empurrar(forcaEmpurrao);
                }
                
            }
        }


    }
}
