/*
 * A planet selection button that responds to the mouse and to keyboard navigation. Hovering or
 * selecting lights the material and plays a sound. Clicking or submitting starts a transition that
 * pulls the parent toward the world origin and unit scale; when it ends, the parent is tagged
 * Planeta, kept across loads, and the Personagens scene is loaded. ativo gates both the highlight
 * and the start of the transition, and it is cleared once loading begins.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Transitar : Selectable, ISelectHandler, IDeselectHandler, ISubmitHandler
{
    private AudioSource caixaDeSom;

    public AudioClip somSelecao;

    public AudioClip somPressionar;

    private bool ativo;

    public GerenciarJogo gerente;

    public float tempoTransicao = 1f;

    private float transicao;

    public TextMeshProUGUI textoNomePlaneta;

    public GameObject letreiroPlaneta;

    protected override void Start()
    {
        caixaDeSom = GetComponent<AudioSource>();

        // ativo is set only if the component is enabled at Start.
        if (enabled)
        {
            ativo = true;
        }
    }

    private void IniciarTransicao()
    {
        GetComponent<MeshRenderer>().material.SetFloat("_Selecionado", 0);

        caixaDeSom.clip = somPressionar;
        caixaDeSom.Play();

        if (ativo)
        {
            // transicao holds the press time, so FixedUpdate starts the transition only after a
            // press made while ativo.
            transicao = Time.timeSinceLevelLoad;
        }
    }

    private void FixedUpdate()
    {
        if (transicao > 0)
        {
            Transform pai = transform.parent;
            // Each step removes a share of the remaining offset from the origin, with the share
            // fixedDeltaTime/tempoTransicao growing as tempoTransicao shrinks, never past 1.
            pai.position = pai.position - (pai.position * Mathf.Min(1f, Time.fixedDeltaTime / tempoTransicao));
            pai.localScale = pai.localScale - ((pai.localScale - Vector3.one) * Mathf.Min(1f, Time.fixedDeltaTime / tempoTransicao));

            // Both counters move by one step, so transicao + tempoTransicao stays at the press
            // time plus the duration. Pressed at 5 s with a 1 s duration, the load fires once the
            // level clock passes 6 s.
            tempoTransicao -= Time.fixedDeltaTime;
            transicao += Time.fixedDeltaTime;
            if (transicao + tempoTransicao < Time.timeSinceLevelLoad)
            {
                SelecionarPersonagens();
            }
        }
    }

    private void SelecionarPersonagens()
    {
        // Encerrar transição de cena
        transicao = -1;
        // A transicao of -1 keeps FixedUpdate from running the transition again.
        tempoTransicao = 0;

        // Adicionar letreiro do planeta ao canvas
        letreiroPlaneta.SetActive(true);
        // The sign is placed under the parent, so it travels with the planet object that persists.
        letreiroPlaneta.transform.SetParent(transform.parent);
        letreiroPlaneta.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = textoNomePlaneta.text;

        // Marcar planeta como transitor
        transform.parent.tag = "Planeta";
        DontDestroyOnLoad(transform.parent.gameObject);

        gerente.TrocarCena("Personagens");

        // Durante o tempo de carregamento, não permitir o clique do jogador.
        ativo = false;
        // Disabling this component also stops its FixedUpdate.
        GetComponent<Transitar>().enabled = false;
    }

    private void OnMouseDown()
    {
        IniciarTransicao();
    }

    // Caso seja usado com o teclado:
    public override void OnSelect(BaseEventData eventData)
    {
        // Keyboard selection reuses the mouse hover handlers.
        OnMouseEnter();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        IniciarTransicao();
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        OnMouseExit();
    }

    private void OnMouseEnter()
    {
        if (ativo)
        {
            GetComponent<MeshRenderer>().material.SetFloat("_Selecionado", 1);

            caixaDeSom.clip = somSelecao;
            caixaDeSom.Play();
        }
    }

    private void OnMouseExit()
    {
        if (ativo)
        {
            GetComponent<MeshRenderer>().material.SetFloat("_Selecionado", 0);
        }
    }
}
