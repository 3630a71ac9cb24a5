using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.U2D.Animation;

/// <summary>
/// One half of a shot: moves, pulses when still, reports contacts to its director and returns to
/// the owner when picked up.
/// </summary>
public class GerenciarDisparo : GerenciarDano
{
    TrailRenderer rastro;
    public GameObject dono;
    Rigidbody corpo;
    Rigidbody cabeca;

    bool destruindo = false;

    [HideInInspector]
    public DiretorDisparos diretor;

    [Header("Pulsação")]
    public float intervalo = 1f;
    public Transform pulsar;
    public float tamanhoMaximo = 3f;
    private float tempoAtual = 0f;
    private float passo;
    private bool inflando = true;
    private Rigidbody corpoCenario;
    private Vector3 velocidadeDisparo;
    private float velocidadeY;
    public ParticleSystem faiscas;

    void Awake()//Acontece antes do start é executado (ele é executado sempre que a o objeto é e o componente está ativo em uma cena)
    {
        // Takes the first Rigidbody found, searching this object first, then children.
        cabeca = GetComponentInChildren<Rigidbody>();
        corpo = transform.GetChild(1).GetComponent<Rigidbody>();
        // Same per-step fraction as the ship: e.g. 0.02 / 1 gives 50 steps per half pulse.
        passo = Time.fixedDeltaTime / intervalo;
        rastro = GetComponentInChildren<TrailRenderer>();//Acessa o rastro interno desse objeto

        GameObject plataformasAnimadas = GameObject.FindGameObjectWithTag("Plataformas");

        //Se este cenário não for referenciado, isto é, se for um disparo vindo de um personagem na cena reserva, ignora e continua
        if(plataformasAnimadas != null){
            // When a tag Plataformas object exists, its vertical speed is discounted in
            // EstaParado.
            corpoCenario = plataformasAnimadas.GetComponent<Rigidbody>();

        }
    }

    public void DefinirCor(string cor){
        SpriteResolver resolvedorCabeca = transform.GetChild(0).GetComponent<SpriteResolver>();
        resolvedorCabeca.SetCategoryAndLabel(resolvedorCabeca.GetCategory(), cor);
        SpriteResolver resolvedorCorpo = transform.GetChild(1).GetComponent<SpriteResolver>();
        if(resolvedorCorpo != null){
            resolvedorCorpo.SetCategoryAndLabel(resolvedorCorpo.GetCategory(), cor);
        }
        // The trail must carry a SpriteResolver; only the body's resolver and the pulse are
        // null-checked.
        SpriteResolver resolvedorRastro = rastro.GetComponent<SpriteResolver>();

        resolvedorRastro.SetCategoryAndLabel(resolvedorRastro.GetCategory(), cor);

        if(pulsar != null){
            SpriteResolver resolvedorPulsar = pulsar.GetComponent<SpriteResolver>();
            resolvedorPulsar.SetCategoryAndLabel(resolvedorPulsar.GetCategory(), cor);
        }
    }

    /// <summary>
    /// The z of the offset sets the local depth; x and y move both rigidbodies.
    /// </summary>
    public void Deslocar(Vector3 deslocamento){
        
        // Time set to 0 and cleared so the jump does not draw a streak; LimparRastro restores it a
        // frame later.
        rastro.Clear();
        rastro.time = 0;

        Vector3 zAtual = transform.localPosition;
        zAtual.z = deslocamento.z;
        transform.localPosition = zAtual;

        deslocamento.z = 0;

        transform.GetChild(0).GetComponent<Rigidbody>().position += deslocamento;
        transform.GetChild(1).GetComponent<Rigidbody>().position += deslocamento;

        StartCoroutine("LimparRastro");
        

    }

    IEnumerator  LimparRastro (){

        yield return null;
        rastro.time = 0.3f;//Originalmente 1, mas passei a observar algumas intercorrências durante as mudanças de golpe...
        rastro.Clear();

    }

    public void IniciarCamada(int camada){
        
        gameObject.layer = camada;
        transform.GetChild(0).gameObject.layer = camada;
        transform.GetChild(1).gameObject.layer = camada;
    }

    private bool EstaParado(){
        velocidadeDisparo.x = Mathf.Abs(corpo.velocity.x) + Mathf.Abs(cabeca.velocity.x);
        velocidadeDisparo.y = Mathf.Abs(corpo.velocity.y) + Mathf.Abs(cabeca.velocity.y);
        velocidadeDisparo.z = Mathf.Abs(corpo.velocity.z) + Mathf.Abs(cabeca.velocity.z);

        if(corpoCenario != null){
            // Platform speed is doubled because velocidadeDisparo.y sums two bodies riding on it.
            velocidadeY = velocidadeDisparo.y - Mathf.Abs(corpoCenario.velocity.y * 2);
            if(Mathf.Abs(velocidadeY) <= 0.01){
                velocidadeDisparo.y = velocidadeY;//Está aproximando um número muito pequeno de 0
            }
        }
        //Esta checagem em 'x' e 'y' serve pra projéteis que não estiverem na parte fixa pois tem o movimento do elevador independente
        //O 'z' impede colisões entre os dois projéteis, por conta da duplicação...
        if(velocidadeDisparo.x < 0.02f && velocidadeDisparo.y < 0.02f && velocidadeDisparo.z < 0.02f){
            return true;
        }
        return false;
    }

    public void Entrou(Collider outro){

        // Picking up needs the shot to be still and the owner alive; execution continues below
        // because Destroy happens at frame end.
        if(outro.transform.IsChildOf(dono.transform) && !destruindo && EstaParado() && dono.transform.parent.GetComponent<GerenciarPersonagem>().vida > 0)
        {//Caso seja o dono, e a velocidade do disparo esteja 0...
            destruindo = true;
            Destroy(this.gameObject);
        }


        if(outro.attachedRigidbody != null){//Verificar se o outro tem um Rigidbody
           if(!outro.attachedRigidbody.isKinematic){//Verifica se o outro não está com ativado o modo cinematico

                if(!listaInimigos.ContainsKey(outro.attachedRigidbody.gameObject.name)){//Verificar se os personagens estão sendo adicionados...

                    listaInimigos.Add(outro.attachedRigidbody.gameObject.name, new Contato());

                    diretor.Entrou(outro.attachedRigidbody.transform.parent.name);//Caso seja a primeira vez...
                }
                else{//Como aqui eu não reseto para -1, ele não acusa colisão...

                    Contato contatoAtual = listaInimigos[outro.attachedRigidbody.gameObject.name];

                    contatoAtual.contatos++;
                    
                    // Entries created by Colidir start at -1, so this first overlap reaches 0 and
                    // is reported.
                    if(contatoAtual.contatos == 0){//Manda apenas se for o primeiro dele... Ou se o último contato foi 'desativado' pelo érro de colisão na hora que ele aparece
                        
                        diretor.Entrou(outro.attachedRigidbody.transform.parent.name);
                    }
                }
            } 
        }
    }

    public void Saiu(Collider outro){
        if(outro.attachedRigidbody != null){//Verificar se o outro tem um Rigidbody
           
            if(!outro.attachedRigidbody.isKinematic){//Verifica se o outro não está com ativado o modo cinematico

                // Throws if the collider had no entry from Entrou.
                Contato contatoAtual = listaInimigos[outro.attachedRigidbody.gameObject.name];

                contatoAtual.contatos--;
                            
                // Removing the entry also clears desativado, so the next contact can deal damage
                // again.
                if(contatoAtual.contatos < 0){//Chamar a varredura do dini caso tenha 0 contatos
                    listaInimigos.Remove(outro.attachedRigidbody.gameObject.name);
                    diretor.Saiu(outro.attachedRigidbody.transform.parent.name);//Avisar o dini que saí...

                }

            }

        }
    }

    public override void Colidir(GameObject contato, Vector3 velocidadeObjeto){//É chamado em DanificarInimigos

        Colidir(contato, false, velocidadeObjeto);

    }

    public void Colidir(GameObject contato, bool arremessando){

        Colidir(contato, arremessando, new Vector3());
    }

    public void Colidir(GameObject contato, bool arremessando, Vector3 velocidadeProjetil){

        if(!listaInimigos.ContainsKey(contato.name)){//Verificar se os personagens estão sendo adicionados...

            listaInimigos.Add(contato.name, new Contato(-1));

        }
        foreach (KeyValuePair<string, Contato> contatoAtual in listaInimigos)
        {
            if(contatoAtual.Key == contato.name && !contatoAtual.Value.desativado){
                
                contatoAtual.Value.desativado = true;

                // Damage is done only if the shot is moving and not thrown; otherwise it is marked
                // as thrown and only blocks.
                if(!arremessando && !EstaParado()){//Caso esteja em movimento e esteja empunhado na mão...
                    arremessando = false;//Caso esteja com velocidade maior que 0 e não esteja arremessado, faz dano
                }
                else{
                    arremessando = true;
                }
                
                // Velocity scaled by forcaImpacto / 10, e.g. speed 20 and force 5 push with 10.
                if(diretor.Colidir(contato.transform.parent.gameObject, arremessando, dano, velocidadeProjetil / 10 * forcaImpacto) && faiscas != null){
                    faiscas.Play();
                }// Pro cara ser empurrado com a força do disparo
                
            }
        }


    }

    void FixedUpdate()
    {
        // Pulses only while still; the phase holds where it stopped when moving.
        if(EstaParado() && pulsar != null){

            pulsar.localScale = new Vector3(Mathf.SmoothStep(1f, tamanhoMaximo, tempoAtual), Mathf.SmoothStep(1f, tamanhoMaximo, tempoAtual), 1f);

            if (inflando){
                tempoAtual += passo;
            }
            else{
                tempoAtual -= passo;
            }

            if (tempoAtual > 1){ //Chegou no topo 
                tempoAtual = 1;
                inflando = false;

            }
            if (tempoAtual < 0){ //Chegou no fundo
                tempoAtual = 0;
                inflando = true;
            }
        }
    }
}
