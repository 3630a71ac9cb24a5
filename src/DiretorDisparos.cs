/*
 * Coordinates a shot made of two projectile halves, which are the first two children of this
 * object, each run by a GerenciarDisparo. Both halves report trigger entries, exits and hits here,
 * so contact counts and the single hit per character share one dictionary. FixedUpdate rebuilds a
 * half that leaves the screen from a copy of the surviving one, or ends the shot when both leave.
 * Duplicar, Unificar and Teleportar shift halves through Deslocar. Update ends the shot once fewer
 * than two halves remain, but only after DisparoConcluido has seen both.
 */
using System.Collections.Generic;
using UnityEngine;

public class DiretorDisparos : MonoBehaviour
{
    /// <summary>
    /// Keyed by character name: contatos counts open overlaps, with 0 meaning one, and desativado
    /// marks a hit already applied; both reset only when Saiu removes the entry.
    /// </summary>
    private Dictionary<string, Contato> listaJogadores = new Dictionary<string, Contato>();
    public GameObject dono;
    private bool disparoPreenchido;
    private bool destruindo;

    private bool clone;
    private float pitch = 1f;

    /// <summary>
    /// Replaces destruir with a copy of destino that takes destruir's name, layers and owner but
    /// destino's velocities. The copy is placed first among the children so indexes 0 and 1 still
    /// hold the pair. A non-null remover that is not a Teleportar is cast to Duplicar.
    /// </summary>
    private void Juntar(Transform destruir, Transform destino, Object remover){

        Transform clone = Instantiate(destino.gameObject).transform;//Isso não é mágica...
        clone.name = destruir.name;
        clone.SetParent(this.transform);
        clone.SetSiblingIndex(0);
        clone.gameObject.layer=destruir.gameObject.layer;
        clone.GetChild(0).gameObject.layer = destruir.GetChild(0).gameObject.layer;
        clone.GetChild(1).gameObject.layer = destruir.GetChild(1).gameObject.layer;
        clone.GetChild(0).GetComponent<Rigidbody>().velocity = destino.GetChild(0).GetComponent<Rigidbody>().velocity;
        clone.GetChild(1).GetComponent<Rigidbody>().velocity = destino.GetChild(1).GetComponent<Rigidbody>().velocity;
        clone.GetChild(0).GetComponent<Rigidbody>().angularVelocity = destino.GetChild(0).GetComponent<Rigidbody>().angularVelocity;
        clone.GetChild(1).GetComponent<Rigidbody>().angularVelocity = destino.GetChild(1).GetComponent<Rigidbody>().angularVelocity;
        
        clone.GetComponent<GerenciarDisparo>().dono = destruir.GetComponent<GerenciarDisparo>().dono;

        Collider colider1 = destruir.GetChild(0).GetChild(0).GetComponent<Collider>();//O objeto do filho de filho que é responsável pelas colisões
        Collider colider2 = destruir.GetChild(1).GetChild(0).GetComponent<Collider>();//O objeto do filho de filho que é responsável pelas colisões

        if(remover != null){//Para remover o pitch pq ele diminui

            if(remover is Teleportar){
                ((Teleportar)remover).OnTriggerExit(colider1);
                ((Teleportar)remover).OnTriggerExit(colider2);

            }
            else{
                ((Duplicar)remover).OnTriggerExit(colider1);
                ((Duplicar)remover).OnTriggerExit(colider2);
            }
            

        }
        // DestroyImmediate detaches the old half at once, so this object's children are just the
        // copy and destino right away rather than three until the end of the frame.
        DestroyImmediate(destruir.gameObject);//Mata o clone

        // Pushes whichever half is on the clone layer to z 0.5 and the other to 0 so the two copies
        // sit on separate depths.
        if(destino.GetChild(0).gameObject.layer == LayerMask.NameToLayer("Armas-Fisica-Clone")){//Caso desses tiro velho
            Debug.Log("Enviando para trás o filho 0");
            destino.GetComponent<GerenciarDisparo>().Deslocar(new Vector3(0, 0, 0.5f));
            clone.GetComponent<GerenciarDisparo>().Deslocar(Vector3.zero);
        }
        else{//Caso não seja oo layer que foi guardado, significa que é o filho que está guardado(Outro pedaço do tiro)
            Debug.Log("Enviando para trás o filho 1");
            clone.GetComponent<GerenciarDisparo>().Deslocar(new Vector3(0, 0, 0.5f));
        }

    }

    /// <summary>
    /// The bounds are ±8 on x and ±5 on y and are strict: x = 8 is still on screen, while 8.01 is
    /// out; z is ignored.
    /// </summary>
    private bool EstaForaDaTela(Vector3 posicaoProjetil){

        Vector2 limiteMapa = new Vector2(8f, 5f);

        if(posicaoProjetil.x < -limiteMapa.x || posicaoProjetil.x > limiteMapa.x || posicaoProjetil.y < -limiteMapa.y || posicaoProjetil.y > limiteMapa.y){
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Only each half's first grandchild is tested. If one half is out, it is replaced by a copy of
    /// the other; if both are out, the shot ends.
    /// </summary>
    public void FixedUpdate()
    {
        
        if(transform.childCount > 1){
            Transform projetilVerde = transform.GetChild(0);
            Transform projetilRoxo = transform.GetChild(1);

            if(projetilVerde.childCount > 0 && projetilRoxo.childCount > 0){
                if(EstaForaDaTela(projetilVerde.GetChild(0).position)){
                    if(!EstaForaDaTela(projetilRoxo.GetChild(0).position)){
                        Debug.Log("Proteção do Projétil - principal fora!");
                        Juntar(projetilVerde, projetilRoxo, null);
                    }
                    else{
                        Debug.Log("Proteção do Projétil - Totalmente Fora!");
                        Destruir();

                    }

                }
                else if(EstaForaDaTela(projetilRoxo.GetChild(0).position)){
                    Debug.Log("Proteção do Projétil - clone fora!");
                    Juntar(projetilRoxo, projetilVerde, null);
                }
            }
        }
    }

    /// <summary>
    /// dono must carry a GerenciarPersonagem; the destruindo flag makes later calls do nothing, so
    /// the projectile is returned only once.
    /// </summary>
    public void Destruir(){
        if(!destruindo){
            destruindo=true;
            dono.GetComponent<GerenciarPersonagem>().RecuperarProjetil();
            Destroy(this.gameObject);
        }

    }

    // Update is called once per frame
    void Update()
    {

        if(transform.childCount < 2 && disparoPreenchido){//Caso haja menos de 2 projéteis neste objeto Diretor...
            Destruir();
        }

    }

    public bool DisparoConcluido(){
        if(transform.childCount > 1){
            disparoPreenchido = true;
        }
        return disparoPreenchido;
    }

    /// <summary>
    /// The first entry creates a record at 0 and each further one adds 1, so two entries give 1 and
    /// two Saiu calls are needed to drop below 0.
    /// </summary>
    public void Entrou(string nome){

        if(!listaJogadores.ContainsKey(nome)){
            listaJogadores.Add(nome, new Contato());
        }
        else{
            listaJogadores[nome].contatos ++;
        }

    }

    /// <summary>
    /// Expects a name already registered, since the dictionary indexer throws KeyNotFoundException
    /// otherwise; removing the entry also clears desativado, so the character can be hit again.
    /// </summary>
    public void Saiu(string nome){
        
        listaJogadores[nome].contatos --;

        if(listaJogadores[nome].contatos < 0){//Chamar a varredura do dini caso tenha 0 contatos
            listaJogadores.Remove(nome);
        }
        
    }

    /// <summary>
    /// A character first seen here starts at -1, so a later Entrou raises it to 0 and one Saiu
    /// removes it. The record is marked desativado even when arremessando, so a thrown contact uses
    /// up the hit. Returns true only if a GerenciarPersonagem was damaged and pushed.
    /// </summary>
    public bool Colidir(GameObject contato, bool arremessando, float dano, Vector3 forcaDisparo){

        bool acertou = false;

        //Dá para fazer isso no controlador dos personagens, mas leva mais processamento do que processar nas armas...

        if(!listaJogadores.ContainsKey(contato.name)){//Verificar se os personagens estão sendo adicionados...

            listaJogadores.Add(contato.name, new Contato(-1));
        }

        foreach (KeyValuePair<string, Contato> contatoAtual in listaJogadores)//Verifica se esse personagem que encostou já bateu nessa arma
        {
            if(contatoAtual.Key == contato.name && !contatoAtual.Value.desativado){
                

                contatoAtual.Value.desativado = true;
                

                if(!arremessando){//Caso tenha que causar dano...

                    GerenciarPersonagem penalizador = contato.GetComponent<GerenciarPersonagem>();
                    if(penalizador != null){
                        acertou = true;
                        penalizador.Danificar(dano);//Dispara o método para tirar hp dele

                        penalizador.Empurrar(forcaDisparo);

                    }
                    
                }
                
            }
        }

        return acertou;


    }

    /// <summary>
    /// Acts only when the halves nearly overlap, with |dx| + |dy| under 1: (0,0) and (0.3,0.4) give
    /// 0.7, so a half moves; (0.6,0.5) give 1.1, so nothing moves. Zeroing z puts the moved half at
    /// depth 0.
    /// </summary>
    public void Duplicar(Vector3 deslocamento){//É chamado pelo disparo Duplicar em OnTriggerEnter()

        deslocamento.z = 0;

        Vector3 distanciaProjeteis = transform.GetChild(0).GetChild(0).position - transform.GetChild(1).GetChild(0).position;
        
        if(Mathf.Abs(distanciaProjeteis.x) + Mathf.Abs(distanciaProjeteis.y) < 1.0f){
            if(transform.GetChild(0).gameObject.layer == LayerMask.NameToLayer("Armas-Fisica-Clone")){
                transform.GetChild(0).GetComponent<GerenciarDisparo>().Deslocar(deslocamento);
            }
            else{
                transform.GetChild(1).GetComponent<GerenciarDisparo>().Deslocar(deslocamento);
            }
        }
        
    }

    /// <summary>
    /// Moves child 0 onto child 1 if child 0 is on the clone layer, otherwise child 1 onto child 0,
    /// and sets the moved half's depth to 0.5. Example: child 0 at (2,1), child 1 at (0,0) gives
    /// Deslocar((-2,-1,0.5)), which lands child 0 at (0,0), z 0.5.
    /// </summary>
    public void Unificar(){

        Vector3 distanciaProjeteis = transform.GetChild(0).GetChild(0).position - transform.GetChild(1).GetChild(0).position;

        if(transform.GetChild(0).gameObject.layer == LayerMask.NameToLayer("Armas-Fisica-Clone")){
            distanciaProjeteis.z = -0.5f;
            transform.GetChild(0).GetComponent<GerenciarDisparo>().Deslocar(-distanciaProjeteis);
        }
        else{
            distanciaProjeteis.z = 0.5f;
            transform.GetChild(1).GetComponent<GerenciarDisparo>().Deslocar(distanciaProjeteis);
        }
    }

    /// <summary>
    /// Moves the given half onto the other; anything but child 1 counts as child 0. If the moved
    /// half is on the clone layer it ends at depth 0.5; otherwise it ends at 0 and the other half
    /// is sent to 0.5.
    /// </summary>
    public void Teleportar(Transform projetilTeleportavel){

        int indexTeleportar = 0;

        if(transform.GetChild(1) == projetilTeleportavel){
            indexTeleportar = 1;
        }
        Vector3 distanciaProjeteis = transform.GetChild(0).GetChild(0).position - transform.GetChild(1).GetChild(0).position;

        if(indexTeleportar == 0){//Desculpa, mas ainda não tentei entender o porquê disso

            if(transform.GetChild(0).gameObject.layer == LayerMask.NameToLayer("Armas-Fisica-Clone")){
                distanciaProjeteis.z = -0.5f;
            
            }
            else{
                distanciaProjeteis.z = 0;
                transform.GetChild(1).GetComponent<GerenciarDisparo>().Deslocar(new Vector3(0, 0, 0.5f));

            }
            transform.GetChild(0).GetComponent<GerenciarDisparo>().Deslocar(-distanciaProjeteis);
        }
        else{

            if(transform.GetChild(1).gameObject.layer == LayerMask.NameToLayer("Armas-Fisica-Clone")){
                distanciaProjeteis.z = 0.5f;
            
            }
            else{
                distanciaProjeteis.z = 0;
                transform.GetChild(0).GetComponent<GerenciarDisparo>().Deslocar(new Vector3(0, 0, 0.5f));

            }
            transform.GetChild(1).GetComponent<GerenciarDisparo>().Deslocar(distanciaProjeteis);
        }

    }

    /// <summary>
    /// Calls pair up: both return the current pitch, and the second rolls a new one in [1, 3] for
    /// the next pair. From the start: 1, 1, then for example 2.4, 2.4.
    /// </summary>
    public float PegarPitch(){
        float valor = pitch;

        if(clone){
            clone = false;
            pitch = UnityEngine.Random.Range(1f, 3f);
            return valor;
        }

        clone = true;
        return pitch;
        
    }

}
