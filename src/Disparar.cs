/*
 * Fires a volley from the character's visible projectile slots. Update turns the tag-suffixed
 * "Disparar" button, or Controle.disparar, into a request unless the shield is up, and FixedUpdate
 * spawns, launches and re-shows projectiles. disparar cycles through 0 ready, 1 requested, 2 fired
 * with the button still held, and 3 released and waiting for ammo. A request made with no ammo
 * stays at 1 and is retried on every fixed step.
 */
using System.Collections.Generic;
using UnityEngine;

public class Disparar : MonoBehaviour
{
    private Controle controle; //Criado para capturar o controle do jogador
    [Header("Disparos")]
    public float forcaDisparo = 1f;
    public List<Transform> projeteisAtuais = new List<Transform>();
    private GerenciarPersonagem personagem;
    private Rigidbody corpo;
    private Animator animador;
    private Escudo escudo;
    private Ragdoll ragdoll;
    public string cor;
    private MoverBraco braco;
    public int EstadoDisparo() { return disparar; }
    private bool disparo;
    public GameObject projetil;
    private int disparar;
    private GerenciarMenuPausa menu;
    private AudioSource somDisparo;

    /// <summary>
    /// Retorna uma lista com os projéteis disparados imediatamente. Caso o personagem não
    /// possa disparar, retorna nula.
    /// </summary>
    public List<Rigidbody> CriarProjeteis()
    {
        // Each active slot yields one copy of projetil at that slot's pose, moving with the
        // shooter's velocity. The list is handed to GerenciarPersonagem for grouping and ammo
        // before each copy's Colidir is told about the shooter.
        if (personagem.PodeDisparar())
        {
            List<Rigidbody> retorno = new List<Rigidbody>();

            for (int i = 0; i < projeteisAtuais.Count; i++)
            {
                if (projeteisAtuais[i].gameObject.activeSelf)
                {
                    GameObject recemDisparado = Instantiate(projetil, projeteisAtuais[i].position, projeteisAtuais[i].rotation);
                    var disparo = recemDisparado.GetComponent<GerenciarDisparo>();
                    disparo.gameObject.transform.GetChild(0).gameObject.tag = "Disparo";
                    // The shot's layer depends on the parity of the shooter's layer: an even layer
                    // such as 8 gives 10, and an odd one such as 9 gives 9.
                    disparo.IniciarCamada(9 + (gameObject.layer % 2 == 0 ? 1 : 0));
                    disparo.dono = this.gameObject;
                    disparo.DefinirCor(cor);
                    Rigidbody corpoProjetil = recemDisparado.GetComponentInChildren<Rigidbody>();
                    corpoProjetil.velocity = corpo.velocity;
                    retorno.Add(corpoProjetil);
                }
            }
            personagem.DispararProjeteis(retorno);
            for (int i = 0; i < retorno.Count; i++)
            {
                retorno[i].transform.parent.GetComponent<GerenciarDisparo>().Colidir(gameObject, true);
            }

            return retorno;
        }

        return null;
    }

    private void Start()
    {
        corpo = GetComponent<Rigidbody>();
        controle = transform.parent.GetComponent<Controle>();
        animador = GetComponent<Animator>();
        personagem = transform.parent.GetComponent<GerenciarPersonagem>();
        braco = GetComponent<MoverBraco>();
        escudo = GetComponent<Escudo>();
        ragdoll = GetComponent<Ragdoll>();

        AudioSource[] audios = GetComponents<AudioSource>();

        foreach (AudioSource audio in audios)
        {
            if (audio.clip.name.Equals("Disparar")) somDisparo = audio;
        }
    }

    private void Update()
    {
        bool naoOperar = false;

        if (menu == null)
        {
            var diretor = transform.parent.parent.GetComponent<ControlarPartida>();

            if (diretor != null) menu = diretor.menu;
        }

        else if (menu.Pausado())
            naoOperar = true;

        if (!naoOperar)
        {
            // Input is ignored while the shield is active, so a press made behind the shield is
            // not queued.
            if (escudo == null || !escudo.Ativo())
            {
                string controleString = "Disparar" + gameObject.tag;
                disparo = Input.GetButton(controleString);

                if (controle.disparar || disparo) disparo = true;

                // A release after firing moves state 2 to 3, and a press only starts from 0, so
                // holding the button fires once.
                if (!disparo)
                    if (disparar == 2) disparar = 3;

                if (disparo)
                    if (disparar == 0) disparar = 1;
            }
        }
    }

    void FixedUpdate()
    {
        if (disparar == 1)
        {
            List<Rigidbody> projeteis = CriarProjeteis();
            if (projeteis != null)
            {
                animador.SetFloat("Armado", 0f);
                // For each slot whose layer can collide with the last teleporter's layer, that
                // teleporter's exit handler is called directly with the slot's BoxCollider.
                if (personagem.ultimoDuplicador != null)
                {
                    foreach (Transform disparo in projeteisAtuais)
                    {
                        if (!Physics.GetIgnoreLayerCollision(disparo.gameObject.layer, personagem.ultimoDuplicador.layer))
                            personagem.ultimoDuplicador.GetComponent<Duplicar>().
                                OnTriggerExit(disparo.GetComponent<BoxCollider>());
                    }
                }

                for (int i = 0; i < projeteis.Count; i++)
                {
                    // The impulse goes along each projectile's local y and is scaled by 1000, so
                    // forcaDisparo 1 gives 1000.
                    projeteis[i].AddRelativeForce(new Vector3(0f, forcaDisparo * 1000f, 0f), ForceMode.Impulse);
                }
                disparar = 2;
                if (braco  != null) braco.Disparar();
                TocarDisparo();
            }
        }

        if (disparar == 3)
        {
            // The weapon re-arms only once ammo is available again.
            if (personagem.PodeDisparar())
            {
                animador.SetFloat("Armado", 1f);
                disparar = 0;
            }
        }

        // Slot visibility: in states 0 and 2, or while a ragdoll is enabled, slot i shows only
        // when i is below the remaining ammo, the state is not 2 and no ragdoll is active. With 3
        // projectiles left and 5 slots, slots 0 to 2 show.
        if (disparar == 0 || disparar == 2 || ragdoll != null && ragdoll.isActiveAndEnabled)
        {
            for (int i = 0; i < projeteisAtuais.Count; i++)
            {
                if (personagem.ProjeteisRemanescentes() <= i || disparar == 2 || ragdoll != null && ragdoll.isActiveAndEnabled)
                {
                    projeteisAtuais[i].gameObject.SetActive(false);
                }
                else projeteisAtuais[i].gameObject.SetActive(true);
            }
        }
    }

    private void TocarDisparo()
    {
        if (somDisparo != null)
        {
            somDisparo.pitch = personagem.PegarPitch();
            somDisparo.Play();
        }
    }
}
