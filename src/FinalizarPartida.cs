/*
 * Runs the end-of-match scene. It brings the character containers and the planet over from the
 * previous scene, freezes every active character, and then over tempoTransicao seconds slides each
 * one toward its container's starting position and scale. Awake does the takeover and calls
 * IniciarTransicao, which turns off pause and character controls and deletes shot objects.
 * FixedUpdate runs the interpolation; once the fraction reaches one, it calls FinalizarTransicao,
 * which stops leftover motion and shows each container's cage. IniciarRevanche keeps the planet
 * alive through the next scene load.
 */
using UnityEngine;

public class FinalizarPartida : MonoBehaviour
{
    public float tempoTransicao = 1f;

    private float transicao;

    private bool gaiolas = false;

    private GameObject planeta;

    private void Awake()
    {
        GameObject transitadores = GameObject.FindGameObjectWithTag("Transitor");
        if (transitadores == null)
        {
            Debug.Log("Modo de Teste! É necessário ter carregado os personagens desde a seleção para funcionar corretamente!");
        }
        else
        {
            // Children placed in the scene are cleared only when containers were carried in;
            // DestroyImmediate lets the childCount loop end.
            while (transform.childCount > 0)
            {
                DestroyImmediate(transform.GetChild(0).gameObject);
            }

            while (transitadores.transform.childCount > 0)
            {
                // SetParent detaches the child from the carrier, so child 0 is always the next one
                // to move.
                transitadores.transform.GetChild(0).SetParent(transform);
            }
        }

        planeta = GameObject.FindGameObjectWithTag("Planeta");
        // With no carried planet, the local Cenario object is promoted to Planeta; otherwise the
        // local one is discarded.
        if (planeta == null)
        {
            planeta = GameObject.FindGameObjectWithTag("Cenario");
            planeta.tag = "Planeta";
        }
        else
        {
            DestroyImmediate(GameObject.FindGameObjectWithTag("Cenario"));
        }
        planeta.SetActive(true);
        // Parenting and then unparenting moves the planet out of the persistent scene into this
        // scene as a root object.
        planeta.transform.SetParent(transform);
        planeta.transform.parent = null;

        Destroy(transitadores);

        IniciarTransicao();
    }

    private void IniciarTransicao()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform personagens = transform.GetChild(i);

            Pausar pausa = personagens.GetComponent<Pausar>();
            if (pausa != null)
            {
                pausa.enabled = false;
            }

            for (int j = 0; j < personagens.childCount; j++)
            {
                GameObject jogador = personagens.GetChild(j).gameObject;

                if (jogador.activeSelf)
                {
                    // A character with an active Ragdoll is reset through it. Otherwise its
                    // Rigidbody is stopped and gravity is turned off, so it does not fall while
                    // FixedUpdate moves it.
                    bool ragdoll = false;

                    Ragdoll resetar;
                    resetar = jogador.GetComponent<Ragdoll>();
                    if (resetar != null && resetar.isActiveAndEnabled)
                    {
                        ragdoll = true;
                    }

                    if (ragdoll)
                    {
                        resetar.Desativar();
                    }
                    else
                    {
                        // Zerar a velocidade e desativar a gravidade
                        Rigidbody corpo = jogador.GetComponent<Rigidbody>();
                        if(corpo != null)
                        {
                            corpo.useGravity = false;
                            corpo.velocity = new Vector3();
                            corpo.angularVelocity = new Vector3();
                        }
                    }

                    Olhar olho = jogador.GetComponent<Olhar>();
                    Mover mover = jogador.GetComponent<Mover>();
                    Disparar disparar = jogador.GetComponent<Disparar>();
                    Dash dash = jogador.GetComponent<Dash>();
                    Escudo escudo;

                    // Desativar tudo
                    olho.enabled = false;
                    // Olhar, Mover and Disparar are expected on every active character, while Dash
                    // and Escudo may be absent and are checked for null.
                    mover.enabled = false;
                    disparar.enabled = false;
                    if (dash != null)
                    {
                        dash.enabled = false;
                    }
                    escudo = jogador.GetComponent<Escudo>();
                    if (escudo != null)
                    {
                        escudo.enabled = false;
                    }

                }
            }
        }

        // Destruir tudo que estimule a colisão que não é o personagem
        GameObject[] objetos = GameObject.FindGameObjectsWithTag("Disparo");
        // DestroyImmediate removes them during this same Awake, before any physics step runs.
        foreach (GameObject obj in objetos)
        {
            DestroyImmediate(obj);
        }
    }

    private void FinalizarTransicao()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform personagens = transform.GetChild(i);
            for (int j = 0; j < personagens.childCount; j++)
            {
                // Ragdoll characters are skipped. The others have their velocity cleared on every
                // call, because FixedUpdate keeps calling this once the transition is done.
                if(personagens.GetChild(j).GetComponent<Ragdoll>() == null)
                {
                    Rigidbody corpo = personagens.GetChild(j).GetComponent<Rigidbody>();
                    corpo.velocity = new Vector3();
                    corpo.angularVelocity = new Vector3();
                }
            }
            if (!gaiolas)
            {
                // Cages are found under the "Gaiolas" object by the container's name. The gaiolas
                // flag limits this to the first call.
                GameObject.Find("Gaiolas").transform.Find($"{personagens.name}").gameObject.SetActive(true);
            }
        }
        gaiolas = true;
    }

    public void FixedUpdate()
    {
        // transicao grows by fixedDeltaTime/tempoTransicao, so with 1 s and 0.02 s steps it
        // reaches 1 after about 50 steps.
        if (transicao < 1f)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform personagens = transform.GetChild(i);
                if (personagens.gameObject.activeSelf)
                {
                    GerenciarPersonagem personagem = personagens.GetComponent<GerenciarPersonagem>();
                    for (int j = 0; j < personagens.childCount; j++)
                    {
                        Transform obj = personagens.GetChild(j);
                        Vector3 posicao = personagem.posicaoPersonagemInicial;
                        // Não considerar posição dos pés no eixo y para personagens em gaiolas
                        Vector3 ignorarY = obj.Find("root/torso/head").position - obj.Find("root").position;
                        // The target is shifted by the head-to-root offset on all three axes
                        // before z is overwritten below.
                        posicao -= ignorarY;
                        // Manter coordenada Z no centro
                        posicao.z = obj.localPosition.z;
                        // Lerping from the current position with a growing t speeds up the
                        // approach: at t = 0.5 half of the remaining gap closes in one step, and
                        // as t nears 1 the object snaps to the target.
                        obj.position = Vector3.Lerp(obj.position, posicao, transicao);
                        // Scale eases toward the container's escalaInicial in the same way.
                        obj.localScale = Vector3.Lerp(obj.lossyScale, personagem.escalaInicial, transicao);
                    }
                }
            }

            transicao += Time.fixedDeltaTime / tempoTransicao;
        }
        else
        {
            FinalizarTransicao();
        }
    }

    public void IniciarRevanche()
    {
        DontDestroyOnLoad(planeta);
    }
}
