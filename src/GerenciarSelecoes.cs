/*
 * Runs the character selection screen. Awake adopts the planet object carried over from an earlier
 * scene, or the scene's own Cenario when testing, prepares its Informacoes lists and restores
 * earlier picks for a rematch. FixedUpdate counts locked players and shows the start prompt once
 * two or more are locked. Start then frees all players, deletes the unlocked ones and shrinks the
 * rest toward the origin. After that, IniciarPartida enables gameplay, keeps this object and the
 * planet across loads and loads the scene named after the planet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Experimental.U2D.Animation;
using UnityEngine.UI;

public class GerenciarSelecoes : Selectable
{
    private int jogadores;
    public Camera cameraPrincipal;
    public GameObject aviso;
    public GameObject iniciar;
    public float tempoTransicao = 1;
    /// <summary>
    /// Zero means idle. IniciarTransicao sets it to the level time to begin the exit animation, and
    /// IniciarPartida sets it to -1 so the animation cannot run again.
    /// </summary>
    private float transicao;
    public Transform armarios;
    public Button voltar;

    protected override void Awake()
    {
        GameObject planeta = GameObject.FindGameObjectWithTag("Planeta");
        if(planeta == null)
        {
            planeta = GameObject.FindGameObjectWithTag("Cenario");
            Debug.Log("Modo de Testes! Fique atento e não envie a versão final com o planeta dentro da cena!");
        }
        else
        {
            // The carried-over planet replaces the scene's placeholder Cenario and takes its tag,
            // so later lookups by Cenario find the planet.
            DestroyImmediate(GameObject.FindGameObjectWithTag("Cenario"));
            planeta.tag = "Cenario";
            planeta.transform.Find("Final").GetComponent<Canvas>().worldCamera = cameraPrincipal;
            // Parenting under this object and then detaching moves the planet to the root of this
            // scene.
            planeta.transform.SetParent(this.transform);
            planeta.transform.parent = null;
            DestroyImmediate(planeta.transform.Find("Planeta").GetComponent<Transitar>());
        }
        bool selecionou = false;
        Informacoes inf = planeta.GetComponent<Informacoes>();
        // An empty Personagens list marks the first visit: four slots are created, with character
        // index equal to the slot, outfit 0 and nobody playing. A filled list means a rematch, and
        // the saved picks are restored below.
        if(inf.Personagens.Count == 0)
        {
            for(int i = 0; i < 4; i++)
            {
                inf.Personagens.Add(i);
                inf.Cores.Add(0);
                inf.Jogando.Add(false);
            }
        }
        else
        {
            selecionou = true;
        }
        for(int i = 0; i < transform.childCount; i++)
        {
            Transform personagem = transform.GetChild(i);
            GerenciarPersonagem gerPer = personagem.GetComponent<GerenciarPersonagem>();
            Vector3 localPers = personagem.localPosition;
            // Offsets each player by its start position from Informacoes, scaled by the child's
            // local scale; posicaoInicialPersonagens needs an entry for every child index.
            Vector3 vetor = gerPer.DefinirPosicaoInicial(inf.posicaoInicialPersonagens[i]);
            vetor.x *= personagem.localScale.x;
            vetor.y *= personagem.localScale.y;
            personagem.localPosition = localPers + vetor;
            gerPer.DefinirSomPassos(inf.somPasso);
            SelecionarPersonagem selpers = personagem.GetComponent<SelecionarPersonagem>();
            selpers.informacoes = inf;
            if(selecionou)
            {
                if(inf.Jogando[i])
                {
                    // If the child's SelecionarPersonagem has already run Awake, the pick is
                    // restored now. Otherwise it is stored, and Awake restores it because revanche
                    // is set.
                    if(selpers.inicializado)
                    {
                        selpers.RestaurarPersonagem(inf.Personagens[i], inf.Cores[i]);
                    }
                    else
                    {
                        selpers.revanche = true;
                        selpers.personagemOriginal = inf.Personagens[i];
                        selpers.roupaOriginal = inf.Cores[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the index of the first wardrobe, in child order, whose outfit list holds an asset
    /// with this name, or -1 after logging.
    /// </summary>
    public int EncontrarPosicaoPersonagem(string nome) {
        for (int i = 0; i < armarios.childCount; i++)
        {
            List<SpriteLibraryAsset> listaRoupas = armarios.GetChild(i).GetComponent<Armario>().listaRoupas;
            for(int j = 0; j < listaRoupas.Count; j++)
            {
                if(listaRoupas[j].name.Equals(nome))
                {
                    return i;
                }
            }
        }
        Debug.Log("Erro! Personagem não encontrado!");
        return -1;
    }
    /// <summary>
    /// Finds the next wardrobe in a ring that has a free outfit and returns the pair (wardrobe,
    /// outfit). Outfit 0 is tried first; PegarProximaRoupa from 0 then covers the outfits after it.
    /// It gives up with (-1, -1) after as many steps as there are wardrobes: with 3 wardrobes and a
    /// start of 1, incremental tries 2, then 0.
    /// </summary>
    public Vector2Int PegarProximoPersonagem(int personagemAtual, bool sentidoIncremental)
    {
        int tamanho = armarios.childCount;
        Vector2Int retornar = new Vector2Int(personagemAtual, -1);
        int contador = 0;
        while (retornar[1] == -1)
        {
            if(sentidoIncremental)
            {
                retornar[0] = retornar[0]+1;
                //Incremental
                if(retornar[0] >= tamanho)
                {
                    retornar[0] = 0;
                }
            }
            else
            {
                retornar[0] = retornar[0]-1;
                //Decremental
                if(retornar[0] < 0)
                {
                    retornar[0] = (tamanho-1);
                }
            }
            contador++;
            //Quebrar laço caso não tenha opções
            if(contador >= tamanho)
            {
                retornar[0] = retornar[1] = -1;
                break;
            }
            Armario armarioAtual = armarios.GetChild(retornar[0]).GetComponent<Armario>();
            if(armarioAtual.BuscarRoupa(0) != null)
            {
                retornar[1] = 0;
            }
            else
            {
                retornar[1] = armarioAtual.PegarProximaRoupa(0, true);
            }
        }
        return retornar;
    }
    /// <summary>
    /// Called when an outfit is claimed: every unlocked player showing the same wardrobe and outfit
    /// is moved to its next free outfit. The claimer is skipped by matching its tag, and children
    /// are initialised first so their fields are valid.
    /// </summary>
    public void TrocarDemaisJogadores(string nomeJogador, Transform armarioPersonagem, int reserva)
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            SelecionarPersonagem selecionar = transform.GetChild(i).GetComponent<SelecionarPersonagem>();
            if(!selecionar.inicializado)
            {
                selecionar.Awake();
            }
            if(selecionar.armarioPersonagem.transform == armarioPersonagem && selecionar.posicaoRoupa == reserva && !selecionar.mudancasBloqueadas && !transform.GetChild(i).CompareTag(nomeJogador))
            {
                selecionar.SelecionarRoupa(true);
            }
        }
    }

    private void IniciarTransicao()
    {
        transicao = Time.timeSinceLevelLoad;
        for(int i = 0; i < transform.childCount; i++)
        {
            SelecionarPersonagem seleciona = transform.GetChild(i).GetComponent<SelecionarPersonagem>();
            seleciona.LibertarJogador();
            if(!seleciona.EstadoJogador())
            {
                // The index is decremented so that the next child, which slides into this slot
                // after the removal, is not skipped.
                DestroyImmediate(transform.GetChild(i--).gameObject);
                continue;
            }
        }
    }
    private void IniciarPartida()
    {
        // With transicao at -1, FixedUpdate stops animating and cannot call this method again.
        transicao = -1;
        tempoTransicao = 0;
        for(int i = 0; i < transform.childCount; i++)
        {
            Transform personagem = transform.GetChild(i);
            personagem.position = new Vector3();
            personagem.localScale = Vector3.one;
            personagem.GetComponent<GerenciarPersonagem>().Start();
            for(int j = 0; j < personagem.childCount; j++)
            {
                GameObject objeto = personagem.GetChild(j).gameObject;
                objeto.GetComponent<Rigidbody>().useGravity = true;
                objeto.GetComponent<Olhar>().enabled = true;
                objeto.GetComponent<Mover>().enabled = true;
                objeto.GetComponent<Disparar>().enabled = true;
                objeto.GetComponent<Disparar>().cor = (personagem.GetComponent<SelecionarPersonagem>().posicaoRoupa+1).ToString();
                Dash dash = objeto.GetComponent<Dash>();
                if(dash != null)
                {
                    dash.enabled = true;
                }
                Escudo escudo = objeto.GetComponent<Escudo>();
                if(escudo != null)
                {
                    escudo.enabled = true;
                }
                objeto.transform.Find("Vida").gameObject.SetActive(true);
            }
        }
        for(int i = 0; i < transform.childCount; i++)
        {
            DestroyImmediate(transform.GetChild(i).GetComponent<SelecionarPersonagem>());
        }
        DontDestroyOnLoad(gameObject);
        // Setting the tag back to Planeta lets the next selection Awake recognise the object as
        // carried over.
        GameObject planeta = GameObject.FindGameObjectWithTag("Cenario");
        planeta.tag = "Planeta";
        DontDestroyOnLoad(planeta);
        string cena = planeta.name;
        GetComponent<GerenciarJogo>().TrocarCena(cena);
    }
    void Update()
    {
        if (transicao == 0 && Input.GetAxis("Iniciar") > 0 && jogadores > 1)
        {
            this.IniciarTransicao();
        }
        if(Input.GetAxis("Cancelar") > 0)
        {
            voltar.onClick.Invoke();
        }
    }
    void FixedUpdate()
    {
        //Verificação de início de jogo
        jogadores = 0;
        for(int i = 0; i < transform.childCount; i++)
        {
            SelecionarPersonagem seleciona = transform.GetChild(i).GetComponent<SelecionarPersonagem>();
            if(seleciona != null && seleciona.EstadoJogador())
            {
                jogadores += 1;
            }
        }
        if(jogadores > 1)
        {
           aviso.SetActive(false);
           iniciar.SetActive(true);
        }
        else
        {
           aviso.SetActive(true);
           iniciar.SetActive(false);
        }
        //Movimentação de saída
        if(transicao > 0)
        {
            for(int i = 0; i < transform.childCount; i++)
            {
                Transform personagem = transform.GetChild(i);
                // Each fixed step moves position and scale a fraction dt/tempoTransicao of the way
                // toward the origin and toward scale one. Because tempoTransicao also shrinks
                // every step, that fraction grows and the motion speeds up.
                personagem.position -= personagem.position*(Time.fixedDeltaTime/tempoTransicao);
                personagem.localScale -= (personagem.localScale-Vector3.one)*(Time.fixedDeltaTime/tempoTransicao);
            }
            tempoTransicao -= Time.fixedDeltaTime;
            transicao += Time.fixedDeltaTime;
            // transicao gains dt while tempoTransicao loses it, so their sum stays at the start
            // time plus the original duration. For example, a start at 5 with a duration of 1
            // launches the match once level time passes 6.
            if(transicao+tempoTransicao < Time.timeSinceLevelLoad)
            {
                IniciarPartida();
            }
        }
    }
}
