/*
 * Turns the tag-suffixed "Especial" button, or Controle.dash, into a timed dash. Update detects
 * press and release edges and the aim angle, and FixedUpdate steps disparo through 0 ready, 1
 * dashing and 2 cooldown. botaoDisparo tracks the button apart from the dash, so holding it does
 * not repeat the dash, while a press made during cooldown starts the next dash when cooldown ends.
 */
using UnityEngine;

public class Dash : MonoBehaviour
{
    private Controle controle;
    private Rigidbody corpo;
    private Animator animador;
    private GerenciarPersonagem personagem;
    private float vertical;
    private float angulo;
    public float duracaoDash;
    public float duracaoBloqueio;
    public float forcaDash;
    public float fatorVertical;
    private bool disparar;
    private int botaoDisparo;
    private int disparo;
    private float horaDoDisparo;
    private float horaDoBloqueio;
    private GerenciarMenuPausa menu;
    private AudioSource somDash;
    private TrailRenderer[] rastros;

    private void Start()
    {
        controle = transform.parent.GetComponent<Controle>();
        corpo = GetComponent<Rigidbody>();
        animador = GetComponent<Animator>();
        personagem = transform.parent.GetComponent<GerenciarPersonagem>();
        AudioSource[] audios = GetComponents<AudioSource>();

        foreach (AudioSource audio in audios)
        {
            if (audio.clip.name.Equals("Dash")) somDash = audio;
        }

        rastros = transform.GetComponentsInChildren<TrailRenderer>();
    }

    private void Update()
    {
        bool naoOperar = false;

        // The menu is looked up on the grandparent until it is found, so the pause check only
        // applies from the next frame on.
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
            disparar = Input.GetButton(controleString);
            if (controle.dash || disparar) disparar = true;

            if (disparar)
            {
                // Press edge: it starts only from the released state 0, so a held button starts a
                // single dash.
                if (botaoDisparo == 0) botaoDisparo = disparo = 1;
            }

            else 
            {
                // A release edge moves a dash in progress straight to cooldown.
                if (botaoDisparo == 1)
                {
                    botaoDisparo = 2;
                    if (disparo == 1) disparo = 2;
                }
            }

            controleString = "Vertical" + gameObject.tag;
            vertical = Input.GetAxis(controleString);

            // The stick axis wins; the Controle value is used only when the axis reads exactly
            // zero.
            if (controle.vertical != 0f && vertical == 0f)
                vertical = controle.vertical;

            // Vertical input maps to degrees: 0.5 gives 45 and 1 points straight up.
            angulo = vertical * 90;
        }
    }

    /// <summary>
    /// This is called on every fixed step while dashing, so velocity is zeroed and the impulse
    /// reapplied each step. For the Y-rotated-180 facing with angulo 45 the direction is (0.707,
    /// 0.707) before fatorVertical scales its y; otherwise 180 - 45 = 135 gives (-0.707, 0.707).
    /// </summary>
    private void AtivarDash()
    {
        corpo.useGravity = false;
        corpo.velocity = new Vector3();
        float angulo = 0f;
        if (Quaternion.Euler(0f, 180f, 0f) == transform.localRotation) angulo = 0f + this.angulo;
        else angulo = 180f - this.angulo;
        Vector3 forcaDash = (Quaternion.AngleAxis(angulo, Vector3.forward) * Vector3.right);
        forcaDash.y *= fatorVertical;
        corpo.AddForce(forcaDash * this.forcaDash, ForceMode.Impulse);
        animador.SetBool("Dash", true);
        foreach (TrailRenderer rastro in rastros)
            rastro.enabled = true;
    }

    private void DesativarDash()
    {
        corpo.useGravity = true;
        animador.SetBool("Dash", false);
        foreach (TrailRenderer rastro in rastros)
            rastro.enabled = false;
    }

    void FixedUpdate()
    {
        if (disparo == 1)
        {
            // horaDoDisparo uses zero as a not-started marker, so the first dashing step records
            // the start time.
            if (Mathf.Approximately(horaDoDisparo, 0f)) horaDoDisparo = Time.timeSinceLevelLoad;
            else if (Time.timeSinceLevelLoad > horaDoDisparo + duracaoDash) disparo = 2;
            AtivarDash();
        }

        if (disparo == 2)
        {
            // On the first cooldown step the start marker is cleared, the cooldown start is
            // stamped and the dash effects are turned off once.
            if (!Mathf.Approximately(horaDoDisparo, 0f))
            {
                horaDoDisparo = 0f;
                horaDoBloqueio = Time.timeSinceLevelLoad;
                DesativarDash();
            }
            else if (Time.timeSinceLevelLoad > horaDoBloqueio + duracaoBloqueio)
                horaDoBloqueio = disparo = 0;
        }

        // A press made during cooldown leaves botaoDisparo at 2 with the button held, which starts
        // a new dash here; otherwise the tracker resets to 0.
        if (disparo == 0 && botaoDisparo == 2)
        {
            if (!disparar)
                botaoDisparo = 0;

            else botaoDisparo = disparo = 1;
        }
    }

    public bool DashAtivo() { return disparo == 1; }

    private void TocarDash()
    {
        if (somDash != null)
        {
            somDash.pitch = personagem.PegarPitch();
            somDash.Play();
        }
    }
}
