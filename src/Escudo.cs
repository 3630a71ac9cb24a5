/*
 * Runs a timed shield on the tag-suffixed "Especial" button, or Controle.escudo, through proteger:
 * 0 ready, 1 active for tempoDuracao, 2 cooldown for tempoEspera, 3 waiting for release. Ativo
 * reports state 1, which GerenciarPersonagem and Disparar use to block damage, pushes and firing
 * input. Dash reads the same button name.
 */
using UnityEngine;

public class Escudo : MonoBehaviour
{
    private Controle controle;
    private GerenciarPersonagem personagem;
    public GameObject escudo;
    private bool protegido;
    private int proteger;
    public float tempoDuracao;
    private float tempoAtual = -1f;
    public float tempoEspera;
    private GerenciarMenuPausa menu;
    private AudioSource somEscudo;

    public bool Ativo() { return proteger == 1; }

    private void Start()
    {
        personagem = transform.parent.GetComponent<GerenciarPersonagem>();
        controle = transform.parent.GetComponent<Controle>();
        AudioSource[] audios = GetComponents<AudioSource>();

        foreach (AudioSource audio in audios)
        {
            if (audio.clip.name.Equals("Escudo")) somEscudo = audio;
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
            string controleString = "Especial" + gameObject.tag;
            protegido = Input.GetButton(controleString);
            if (controle.escudo || protegido) protegido = true;

            // The shield starts only from 0, so a held button cannot restart it; after cooldown
            // the button must be released, taking 3 back to 0, first.
            if (protegido && proteger == 0)
            {
                tempoAtual = tempoDuracao;
                proteger = 1;       //Inicia o escudo
                TocarEscudo();
            }
            if (!protegido && proteger == 3)
            {
                proteger = 0;
            }
        }
    }

    //Controla o Escudo do jogador
    private void FixedUpdate()
    {
        // Time is counted down in fixed steps: tempoDuracao 1 with a 0.02 step keeps the shield
        // object on for about 50 steps.
        if (proteger == 1)
        {
            if (tempoAtual > 0f)
            {
                escudo.SetActive(true);
                tempoAtual -= Time.fixedDeltaTime;
            }
            else
            {
                escudo.SetActive(false);
                // Control falls straight into the cooldown block below in the same step.
                proteger = 2;
                tempoAtual = tempoEspera;
            }
        }

        if (proteger == 2)
        {
            if (tempoAtual > 0f)
            {
                tempoAtual -= Time.fixedDeltaTime;
            }
            else
            {
                tempoAtual = -1f;
                proteger = 3;
            }
        }
    }

    public void TocarEscudo()
    {
        if (somEscudo != null)
        {
            somEscudo.pitch = personagem.PegarPitch();
            somEscudo.Play();
        }
    }
}
