/*
 * Coordinates one character whose child 0 is the main body and whose other children follow it at
 * the offset distanciaClone, which Duplicar sets and Unificar restores. It also holds health, the
 * projectile count, the shot groups that fired projectiles are attached to, a death counter across
 * children, and a pitch shared by the sound components. Damage and pushes are skipped while child
 * 0's Escudo is active.
 */
using System.Collections.Generic;

using UnityEngine;

public class GerenciarPersonagem : MonoBehaviour
{
    private bool clone;
    private Escudo escudo;
    private int estadoMorte;
    public GameObject disparo;
    private float pitch = 1f;

    //Posição inicial da roupa
    public Vector2 posicaoPersonagemInicial;
    public Vector3 escalaInicial;

    //Utilizado no teleporte
    [HideInInspector]
    public GameObject ultimoDuplicador;
    private Vector3 distanciaOriginal;
    private Vector3 distanciaClone;

    [Range(0f, 10f)]
    public float vida = 10f;
    [SerializeField]
    private int numProjeteis = 5;
    private List<GameObject> disparosAssociados = new List<GameObject>();

    //Defini a posição inicial do clone.
    public Vector3 DefinirPosicaoInicial(Vector3 novaPosicao)
    {
        // The head's world position is stored as a Vector2, so its z is dropped.
        posicaoPersonagemInicial =
            transform.GetChild(0).Find("root").Find("torso").Find("head").position;
        escalaInicial = transform.GetChild(0).lossyScale;
        // The offset is measured before any child is moved to novaPosicao.
        Vector3 diferenca = transform.GetChild(0).localPosition - novaPosicao;


        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).localPosition = novaPosicao;

        return diferenca;
    }

    //Muda o som dos passos do personagem de acordo com a roupa
    public void DefinirSomPassos(AudioClip somPasso)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            AudioSource[] audios = transform.GetChild(i).GetComponents<AudioSource>();

            for (int j = 0; j < audios.Length; j++)
            {
                // Both floor step clips are replaced by the same new clip on every child.
                if (audios[j].clip.name.Equals("Passo-Concreto"))
                    audios[j].clip = somPasso;

                else if (audios[j].clip.name.Equals("Passo-Madeira"))
                    audios[j].clip = somPasso;
            }
        }
    }

    public void Start()
    {
        distanciaClone = distanciaOriginal = new Vector3(0, 0, 0.5f);
        escudo = transform.GetChild(0).GetComponent<Escudo>();
    }

    private void FixedUpdate()
    {
        // Followers are only driven while vida stays above 0.2.
        if (vida > 0.2f)
        {
            Vector3 posicao = transform.GetChild(0).GetComponent<Rigidbody>().position;
            Quaternion rotacao = transform.GetChild(0).GetComponent<Rigidbody>().rotation;

            // A main body at or beyond y 5 or -5 is put back at (0, 1.2, 0), and the followers'
            // offset is reset.
            if (posicao.y <= -5f || posicao.y >= 5f)
            {
                Debug.Log("Proteção do Personagem!");
                transform.GetChild(0).GetComponent<Rigidbody>().position = new Vector3(0f, 1.2f, 0f);
                posicao = transform.GetChild(0).GetComponent<Rigidbody>().position;
                rotacao = transform.GetChild(0).GetComponent<Rigidbody>().rotation;
                distanciaClone = distanciaOriginal;
            }

            posicao += distanciaClone;

            // Children from index 1 follow child 0 plus the offset and copy its rotation; a main
            // body at (2, 1, 0) with the default (0, 0, 0.5) targets (2, 1, 0.5).
            for (int i = 1; i < transform.childCount; i++)
            {
                transform.GetChild(i).GetComponent<Rigidbody>().MovePosition(posicao);
                transform.GetChild(i).rotation = rotacao;
                // The z is then pinned to the offset's z as an absolute world value.
                Vector3 novaPos = transform.GetChild(i).GetComponent<Rigidbody>().position;
                novaPos.z = distanciaClone.z;   //Controla issin para consertar pulos estranhos.
                transform.GetChild(i).position = novaPos;
            }
        }
    }

    public void Duplicar(Vector3 novaDistancia, GameObject teleporte)
    {
        distanciaClone = novaDistancia;
        ultimoDuplicador = teleporte;
    }

    public void Unificar()
    {
        distanciaClone = distanciaOriginal;
        ultimoDuplicador = null;
    }

    public void Teleportar()
    {
        transform.GetChild(0).GetComponent<Rigidbody>().position += distanciaClone;
    }

    private int FilhosAtivos()
    {
        int ativos = 0;

        for (int i = 0; i < transform.childCount; i++)
            if (transform.GetChild(i).gameObject.activeSelf) ativos++;

        return ativos;
    }

    public bool PodeDisparar() { return numProjeteis > 0; }

    /// <summary>
    /// Todos os rigidbodys da lista "projeteis" devem estar com o objeto "Disparo" ou
    /// um componente dele como parent.
    /// </summary>
    public void DispararProjeteis(List<Rigidbody> projeteis)
    {
        // With an empty group list, each projectile gets a newly instantiated disparo group and
        // ammo is left unchanged; otherwise each projectile reuses the group at posicaoCorrente
        // and costs one projectile.
        bool novo = false;

        if (disparosAssociados.Count == 0) novo = true;

        int posicaoCorrente = 0;

        foreach (Rigidbody projetil in projeteis)
        {
            if (novo)
                disparosAssociados.Add(Instantiate(disparo));
            else 
                numProjeteis--;

            // Reparents the projectile's parent object under the group and links both sides: the
            // shot learns its director and the director learns its owner.
            projetil.transform.parent.SetParent(disparosAssociados[posicaoCorrente].transform);

            DiretorDisparos diretorDisparo = disparosAssociados[posicaoCorrente].GetComponent<DiretorDisparos>();
            projetil.transform.parent.GetComponent<GerenciarDisparo>().diretor =
                diretorDisparo;
            diretorDisparo.dono = gameObject;

            // When a director reports its shot done its entry is dropped and posicaoCorrente
            // is not advanced.
            if (diretorDisparo.DisparoConcluido())
                disparosAssociados.RemoveAt(posicaoCorrente);

            else posicaoCorrente++;
        }
    }
    
    public void DefinirNumeroProjeteis(int numero) { numProjeteis = numero; }

    public int ProjeteisRemanescentes() { return numProjeteis; }

    /// <summary>
    /// Deve ser chamado quando um projétil for recolhido pelo jogador.
    /// </summary>
    public void RecuperarProjetil() { numProjeteis++; }

    public void Morrer()
    {
        // Counts calls against active children: with two active children, the second call resets
        // the counter and asks the ControlarPartida on the parent to kill the player.
        estadoMorte++;

        if (estadoMorte == FilhosAtivos())
        {
            estadoMorte = 0;
            ControlarPartida diretor = transform.parent.GetComponent<ControlarPartida>();
            if (diretor != null) diretor.MatarJogador();
        }
    }

    /// <summary>
    /// Desconta a quantia da vida do personagem, se o escudo não estiver ativado.
    /// </summary>
    public void Danificar(float quantia)
    {
        if (escudo == null || !escudo.Ativo())
        {
            // vida can go below zero, because the Range attribute only bounds the value in the
            // inspector.
            vida -= quantia;

            // Every child's Animator gets the Dano flag set.
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).GetComponent<Animator>().SetBool("Dano", true);
        }
    }

    public void Empurrar(Vector3 forcaDisparo)
    {
        if (escudo == null || !escudo.Ativo())
        {
            // The same impulse goes to every child's rigidbody.
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).GetComponent<Rigidbody>().AddForce(forcaDisparo, ForceMode.Impulse);
        }
    }

    /// <summary>
    /// clone acts as a toggle: every call returns the stored pitch, and every second call then
    /// draws a new one in [1, 3], so calls go 1, 1, r, r, s, s.
    /// </summary>
    public float PegarPitch()
    {
        float pitchRetorno = pitch;

        if (clone)
        {
            clone = false;
            pitch = Random.Range(1.0f, 3.0f);
            return pitchRetorno;
        }
        else
        {
            clone = true;
            return pitchRetorno;
        }
    }
}
