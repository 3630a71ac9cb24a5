using UnityEngine;

/// <summary>
/// Reads the vertical aim and facing from input, drives the animator angle and keeps the health bar
/// facing the camera.
/// </summary>
public class Olhar : MonoBehaviour
{
    private float vertical, horizontal, angulo;
    private Animator diretor;
    private Controle controle;
    private GerenciarPersonagem personagem;
    private GameObject mostradorVida;

    private GerenciarMenuPausa menu;

    // Use this for initialization
    void Start()
    {
        diretor = GetComponent<Animator>(); // animator
        controle = transform.parent.GetComponent<Controle>(); // comandos
        personagem = transform.parent.GetComponent<GerenciarPersonagem>(); // personagem
        // Requires a child named Vida; Find returns null otherwise and this throws.
        mostradorVida = transform.Find("Vida").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        bool pausado = false;
        if (menu == null)
        {
            menu = transform.parent.parent.GetComponent<ControlarPartida>()?.menu;
        }
        else if (menu.Pausado())
        {
            pausado = true;
        }

        if (!pausado && !Mathf.Approximately(personagem.vida, 0.0f) && personagem.vida > 0.0f)
        {
            // Input is read anew each frame; an untagged character has only its Controle.
            vertical = 0;
            horizontal = 0;
            if (!gameObject.CompareTag("Untagged"))
            {
                string verticalString = "Vertical" + gameObject.tag;
                vertical = Input.GetAxis(verticalString);
            }

            // Pegar os botões do controle do personagem
            if (controle.vertical != 0 && vertical == 0) { vertical = controle.vertical; }

            // Pegar os botões do controle do personagem
            if (!gameObject.CompareTag("Untagged"))
            {
                string horizontalString = "Horizontal" + gameObject.tag;
                horizontal = Input.GetAxisRaw(horizontalString);
            }

            // Pegar os botões do controle do personagem associado
            if (controle.horizontal != 0 && horizontal == 0) { horizontal = controle.horizontal; }

            // A zero horizontal leaves the facing unchanged, so the character keeps looking the
            // last way.
            if (horizontal > 0)
            {
                // Facing right is a 180 degree turn about Y; the health bar gets the same local
                // turn.
                transform.localRotation = Quaternion.Euler(0, 180, 0);
                // A vida tem que ficar na direção da câmera independente do personagem estar virado para a esquerda ou direita
                if (mostradorVida.activeSelf)
                {
                    mostradorVida.transform.localRotation = Quaternion.Euler(0, 180, 0);
                }
            }
            else if (horizontal < 0)
            {
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                if (mostradorVida.activeSelf)
                {
                    mostradorVida.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
            }

            // Essa parte do angulo serve para os outros objetos do jogo não passarem pelo animator, e sim pelo proprio Olhar.cs
            angulo = vertical * 90;
        }

        // Desativando o mostrador de vida caso o valor da variável vida for zero ou menor que ele
        if (personagem.vida < 0 || Mathf.Approximately(personagem.vida, 0.0f))
        {
            mostradorVida.SetActive(false);
        }

        // Atualiza o shader do mostrador de vida pela vida atual
        // O mostrador utiliza um material Sprites padrão com meu script Barra Render
        // ZERO tanque vazio, 10 no máximo
        if (mostradorVida.activeSelf)
        {
            // Health of 10 maps to a full bar of 1; e.g. 4 health gives 0.4.
            mostradorVida.GetComponent<SpriteRenderer>().material.SetFloat("_Progresso", personagem.vida / 10);
        }
    }

    public float Direcao() { return angulo; }
    private void FixedUpdate()
    {
        // Sent in FixedUpdate, so the animator sees the last angle read in Update.
        diretor.SetFloat("Angulo", angulo);
    }
}
