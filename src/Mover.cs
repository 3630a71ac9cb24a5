using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives a character's run, jump and wall jump from input and the contacts it touches, and
/// triggers death, ragdoll and character sounds.
/// </summary>
public class Mover : MonoBehaviour
{
    [Header("Horizontal")]
    public float forcaSaltoHorizontal = 5.0f;
    public float arrastoHorizontal = 7.0f;
    public float aceleracaoCorrida = 1.0f;
    public float velocidadeTerminalHorizontal = 3.5f;
    /// <summary>
    /// Contacts keyed by the other object's name, so two colliding objects with the same name share
    /// one entry and one count.
    /// </summary>
    private Dictionary<string, Normais> contatos = new Dictionary<string, Normais>();

    [Header("Vertical")]
    public float forcaSaltoVertical = 5.0f;

    // Objetos importados
    private Animator animador;
    private Controle controle;
    private Rigidbody corpo;
    private GerenciarPersonagem personagem;
    private Disparar gatilho;
    private Dash dash;
    // Variáveies do movimento
    private float h;
    private Vector3 normalContatos;
    private bool pular;
    // Variáveis do ragdoll
    private float horaDaMorte = 0.0f;
    private int camadaOriginal;
    private Ragdoll efeitoRagdoll;
    // Variáveis de comunicação
    private GerenciarMenuPausa menu;
    // Variáveis do som
    private AudioSource somPasso, somPulo, somDano, somMorte;
    private BibliotecaSons sonsDano, sonsMorte;

    // Criação de efeitos
    public ParticleSystem fumaca;

    // Start is called before the first frame update
    void Start()
    {
        corpo = GetComponent<Rigidbody>();
        controle = transform.parent.GetComponent<Controle>();
        animador = GetComponent<Animator>();
        personagem = transform.parent.GetComponent<GerenciarPersonagem>();
        gatilho = GetComponent<Disparar>();
        // Without a Disparar component the animator is put in the unarmed pose once at start.
        if (gatilho == null)
        {
            animador.SetFloat("Armado", 0);
        }
        dash = GetComponent<Dash>();
        efeitoRagdoll = GetComponent<Ragdoll>();

        AudioSource[] sons = GetComponents<AudioSource>();
        if (sons != null)
        {
            for (int i = 0; i < sons.Length; i++)
            {
                // Sources are matched by clip name, so renaming a clip silently leaves that sound
                // unassigned; a source with no clip throws here.
                if (sons[i].clip.name.Equals("Passo-Concreto")) { somPasso = sons[i]; }
                else if (sons[i].clip.name.Equals("Passo-Madeira")) { somPasso = sons[i]; }
                else if (sons[i].clip.name.Equals("Pulo")) { somPulo = sons[i]; }
                else if (sons[i].clip.name.Equals("Dano-1")) { somDano = sons[i]; }
                else if (sons[i].clip.name.Equals("Morte-1")) { somMorte = sons[i]; }
            }
        }

        BibliotecaSons[] grupoDeSons = GetComponents<BibliotecaSons>();
        if (grupoDeSons != null)
        {
            for (int i = 0; i < grupoDeSons.Length; i++)
            {
                if (grupoDeSons[i].nomeBiblioteca.Equals("Dano")) { sonsDano = grupoDeSons[i]; }
                else if (grupoDeSons[i].nomeBiblioteca.Equals("Morte")) { sonsMorte = grupoDeSons[i]; }
            }
        }
    }

    void Update()
    {
        bool pausado = false;
        if (menu == null)
        {
            // The pause menu is looked up until found; until then the character is never treated
            // as paused.
            menu = transform.parent.parent.GetComponent<ControlarPartida>()?.menu;
        } else if (menu.Pausado())
        {
            pausado = true;
        }

        if (!pausado)
        {
            // Input is read only while health is strictly positive, so a value near zero counts as
            // dead.
            if (!Mathf.Approximately(personagem.vida, 0.0f) && personagem.vida > 0.0f)
            {
                // Input is read anew each frame; an untagged character has only its Controle.
                pular = false;
                h = 0;
                if (!gameObject.CompareTag("Untagged"))
                {
                    string pularString = "Pular" + gameObject.tag;
                    pular = Input.GetButton(pularString);
                }
                // Keyboard and the Controle component are OR-ed, so either source can trigger a
                // jump.
                if (pular || controle.pular) { pular = true; }


                if (!gameObject.CompareTag("Untagged"))
                {
                    string horizontalString = "Horizontal" + gameObject.tag;
                    h = Input.GetAxisRaw(horizontalString);
                }
                // Se tiver algum input no analógico o valor é compartilhado
                if (controle.horizontal != 0 && h == 0) { h = controle.horizontal; return; }
            } else
            {
                pular = false;
                h = 0;
                // When dead, movement input is cleared and the controller is locked.
                controle.Bloquear();
            }
        }
    }

    /// <summary>
    /// Recursively moves every collider or rigidbody in the hierarchy to a layer, leaving objects
    /// on the two weapon physics layers untouched.
    /// </summary>
    private void MudarCamada(Transform objeto, int camada)
    {
        // É uma parte do código pra ele verificar primeiro se é um objeto com colisor e não uma arma, aí ele verifica se é arma se for arma ele ignora os filhos dela que não é nescessario
        if (objeto.GetComponent<Rigidbody>() != null || objeto.GetComponent<Collider>() != null)
        {
            if (objeto.gameObject.layer != LayerMask.NameToLayer("Armas-Fisica-Principal") && objeto.gameObject.layer != LayerMask.NameToLayer("Armas-Fisica-Clone"))
            {
                objeto.gameObject.layer = camada;
            }
        }

        for (int i = 0; i < objeto.transform.childCount; i++)
        {
            MudarCamada(objeto.GetChild(i), camada);
        }
    }
    public void EncerrarDano()
    {
        animador.SetBool("Dano", false);
    }

    private void Morrer()
    {
        personagem.Morrer();
        // Primeira coisa a fazer é liberar o personagem a cair no chão
        corpo.constraints &= ~RigidbodyConstraints.FreezeRotationZ;
        // Outra coisa é adicionar o personagem morto na camada de objetos para ele não ficar travando o caminho
        camadaOriginal = gameObject.layer;

        // A nonzero death time marks that Morrer already ran, which keeps FixedUpdate from calling
        // it again.
        horaDaMorte = Time.timeSinceLevelLoad;
        // Desligar a animação atual (MUITOS parâmetros)
        animador.SetBool("Correndo", false);
        animador.SetFloat("Angulo", 0);
        animador.SetBool("No Ar", false);
        animador.SetBool("Deslizando", false);
        animador.SetBool("Dano", false);
        if (dash != null) { animador.SetBool("Dash", false); }
        animador.SetFloat("Armado", 0);
        // Atualiza os projéteis conforme o último duplicador que ele passou encima
        if (personagem.ultimoDuplicador != null && gatilho != null)
        {
            foreach (Transform disparo in gatilho.projeteisAtuais)
            {
                // O problema do trigger stay não pegar isso
                if (!Physics.GetIgnoreLayerCollision(disparo.gameObject.layer, personagem.ultimoDuplicador.layer))
                {
                    // Projectiles still inside the last duplicator get an explicit exit, since
                    // Morrer calls OnTriggerExit on it for each projectile whose layer collides
                    // with it.
                    personagem.ultimoDuplicador.GetComponent<Duplicar>().OnTriggerExit(disparo.GetComponent<BoxCollider>());
                }
            }
        }
        // Ativa os projeteis pois se o personagem morreu no meio do dash, eles vão desativados para sempre
        if (gatilho != null)
        {
            // A firing state of 0 is when projectiles are recreated, per the comment, after a
            // death mid-dash.
            if (gatilho.EstadoDisparo() == 0)
            {
                gatilho.CriarProjeteis();
            }
        }
        // Layer 0 is used while dead, set after the held shots take their layer from this copy's;
        // FixedUpdate restores the original layer one second later.
        MudarCamada(transform, 0);

        // With a Ragdoll component, enabling it runs Ativar through OnEnable; otherwise a death
        // animation is played.
        if (efeitoRagdoll != null)
        {
            efeitoRagdoll.enabled = true;
        } else
        {
            animador.SetBool("Morrendo", true);
        }

        TocarMorte();
    }

    void FixedUpdate()
    {
        if (Mathf.Approximately(personagem.vida, 0.0f) || personagem.vida < 0.0f)
        {
            // Also true before death if Time.timeSinceLevelLoad was exactly 0, but in practice
            // prevents a second Morrer call.
            if (horaDaMorte == 0)
            {
                Morrer();
            }
        }

        // Jumping needs at least one contact; the OR below finds whether any contact is already
        // used by a jump.
        if (pular && contatos.Count > 0)
        {
            bool noChao = false;
            foreach (KeyValuePair<string, Normais> NContato in contatos)
            { noChao = NContato.Value.desativado | noChao; }
            // Blocks another jump while still rising faster than half the jump force, e.g. 2.5
            // with the default 5.
            if (!noChao && corpo.velocity.y <= forcaSaltoVertical / 2)
            {
                // Allows floors and walls, not ceilings; on a wall the normal's x pushes away,
                // giving the wall jump.
                if (normalContatos.y >= 0 || normalContatos.x != 0)
                {
                    foreach (KeyValuePair<string, Normais> NContato in contatos)
                    {
                        // Every current contact is marked used so holding the button cannot jump
                        // again off the same surfaces.
                        NContato.Value.desativado = true;
                    }

                    Vector3 velocidade = corpo.velocity;
                    // Vertical velocity is zeroed so the impulse gives the same height whether
                    // falling or rising.
                    velocidade.y = 0;
                    corpo.velocity = velocidade;

                    corpo.AddForce(new Vector3(forcaSaltoHorizontal * normalContatos.x, forcaSaltoVertical, 0), ForceMode.Impulse);
                }
            }
        }

        bool naoTenhoMovimento = false;
        if (dash != null && dash.DashAtivo()) { naoTenhoMovimento = true; }

        // Skipped while dashing and at 0.2 health or below, so the dash owns the horizontal speed.
        if (!naoTenhoMovimento && personagem.vida > 0.2f)
        {
            Vector3 velocidade = corpo.velocity;
            // Each step keeps (1 - drag/100) of the speed and adds input: with drag 7 and speed 3,
            // 3*0.93 + 1 = 3.79, then capped at 3.5.
            velocidade.x = corpo.velocity.x * (1 - (arrastoHorizontal / 100)) + h * aceleracaoCorrida;
            corpo.velocity = velocidade;
            // Aplicando outro tipo de regra que a taxa de variação da velocidade não deve ultrapassar um limite
            if (corpo.velocity.x > velocidadeTerminalHorizontal)
            {
                velocidade.x = velocidadeTerminalHorizontal;
                corpo.velocity = velocidade;
            }
            if (corpo.velocity.x < -velocidadeTerminalHorizontal)
            {
                velocidade.x = -velocidadeTerminalHorizontal;
                corpo.velocity = velocidade;
            }
        }

        // Parte da atualização da animaçãodo personagem
        if (h != 0 && normalContatos.y > 0) { animador.SetBool("Correndo", true); } else { animador.SetBool("Correndo", false); }
        // Pegando o nada de maneira que não calcula o módulo
        if (normalContatos == new Vector3(0.0f, 0.0f, 0.0f)) { animador.SetBool("No Ar", true); } else { animador.SetBool("No Ar", false); }
        // Isso faz com que ao correr na borda de uma rampa o personagem deslize ao invés de correr normalmente
        if (normalContatos.x != 0 && Mathf.Abs(normalContatos.y) < 0.01) { animador.SetBool("Deslizando", true); } else { animador.SetBool("Deslizando", false); }

        // Devolve o personagem à camada original um segundo após morrer
        if (!Mathf.Approximately(horaDaMorte, 0.0f) && Time.timeSinceLevelLoad > horaDaMorte + 1)
        {
            MudarCamada(transform, camadaOriginal);
        }
    }

    /// <summary>
    /// Averages the direction of all contact normals; with no contacts Normalize leaves the zero
    /// vector.
    /// </summary>
    private void AtualizarNormal()
    {
        normalContatos = new Vector3(0.0f, 0.0f, 0.0f);
        foreach (KeyValuePair<string, Normais> NContato in contatos)
        {
            normalContatos += NContato.Value.normal;
        }
        normalContatos.Normalize();
    }

    // Collision é isso aqui: colisor com colisor e no 3d para trigger tem que setar o trigger para true
    private void OnCollisionEnter(Collision colisao)
    {
        Vector3 normal = colisao.GetContact(0).normal;
        // A repeated enter from the same name raises the count rather than adding a second entry.
        if (!contatos.ContainsKey(colisao.gameObject.name))
        {
            contatos.Add(colisao.gameObject.name, new Normais(normal, false));
        }
        else
        {
            contatos[colisao.gameObject.name].contatos++;
        }
        AtualizarNormal();
    }
    // Se entrar no estay é porque o objeto que ele encostou já estava ali há um loop atrás pois no enter ele já pegou que tinha o mesmo id de objeto
    private void OnCollisionStay(Collision colisao)
    {
        // A stay without an entry, such as after a name collision on exit, is treated as a new
        // contact.
        if (!contatos.ContainsKey(colisao.gameObject.name))
        {
            OnCollisionEnter(colisao);
            return;
        }
        AtualizarNormal();
    }
    private void OnCollisionExit(Collision colisao)
    {
        if (contatos.ContainsKey(colisao.gameObject.name))
        {
            // The entry is removed only when its last contact with that name leaves.
            if (contatos[colisao.gameObject.name].contatos > 0)
            {
                contatos[colisao.gameObject.name].contatos--;
            } else
            {
                contatos.Remove(colisao.gameObject.name);
            }
        }
        AtualizarNormal();
    }

    /*###### SOM ######*/
    private void TocarPulo()
    {
        if (somPulo != null)
        {
            somPulo.pitch = personagem.PegarPitch();
            somPulo.Play();
        }
    }

    public void TocarPasso()
    {
        if (somPasso != null)
        {
            somPasso.pitch = personagem.PegarPitch();
            somPasso.Play();
        }
    }

    public void TocarDano()
    {
        if (somDano != null)
        {
            // Assumes the Dano library was found when the damage source exists.
            somDano.clip = sonsDano.BuscarSomAleatorio();
            somDano.Play();
        }
    }

    private void TocarMorte()
    {
        if (somMorte != null)
        {
            somMorte.clip = sonsMorte.BuscarSomAleatorio();
            somMorte.Play();
        }
    }


    /*###### PROCEDIMENTOS DE ANIMAÇÃO ######*/
    void MostrarFumaca()
    {
        if (fumaca != null)
        {
            fumaca.Play();
        }
    }
}
