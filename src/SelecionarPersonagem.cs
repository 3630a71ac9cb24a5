/*
 * Drives one player's slot on the selection screen. Update reads that player's axes, suffixed by
 * its tag, or its Controle. FixedUpdate turns them into actions: fire locks the pick, jump unlocks
 * it, vertical cycles outfits and horizontal cycles characters. Changing character replaces the
 * shown model with two clones from the chosen wardrobe. Locking claims the outfit in the Armario
 * and records it in Informacoes at this object's sibling index.
 */
using UnityEngine;
using UnityEngine.Experimental.U2D.Animation;
using TMPro;
using UnityEngine.UI;

public class SelecionarPersonagem : MonoBehaviour
{
	public GameObject gaiola;
	public TextMeshProUGUI nome;
	[HideInInspector]
	public bool mudancasBloqueadas;
    public Color corAtivado = new Color(0f, 1f, 0f, 0.33f);
	private Color corDesativado;
	private GameObject fundo;
	private GerenciarSelecoes gerente;
	private GerenciarPersonagem gerentePersonagem;
	private SpriteLibrary roupa;
	private Controle controle;
	private bool pular;
	private bool disparo;
	private float vertical;
	private float horizontal;
	[HideInInspector]
	public Armario armarioPersonagem;
	[HideInInspector]
	public int posicaoPersonagem;
	[HideInInspector]
	public int posicaoRoupa;
	private bool trocou;
	[HideInInspector]
	public bool revanche;
	[HideInInspector]
	public int personagemOriginal;
	[HideInInspector]
	public int roupaOriginal;
	[HideInInspector]
	public bool inicializado;
    [HideInInspector]
    public Informacoes informacoes;
	private AudioSource caixaDeSom;
	public AudioClip somSelecao;
	public AudioClip somBloqueio;
	/// <summary>
	/// Public and guarded so that GerenciarSelecoes can run it early. It derives the current
	/// character and outfit indices from the SpriteLibrary asset's name, then applies any pending
	/// rematch pick.
	/// </summary>
	public void Awake()
	{
		if(!inicializado)
		{
			fundo = gaiola.transform.Find("Fundo").gameObject;
			controle = GetComponent<Controle>();
			corDesativado = fundo.GetComponent<Renderer>().material.GetColor("_BaseColor");
			gerente = transform.parent.GetComponent<GerenciarSelecoes>();
			roupa = GetComponent<SpriteLibrary>();
			posicaoPersonagem = gerente.EncontrarPosicaoPersonagem(roupa.spriteLibraryAsset.name);
			armarioPersonagem = gerente.armarios.GetChild(posicaoPersonagem).GetComponent<Armario>();
			posicaoRoupa = armarioPersonagem.EncontrarPosicaoRoupa(roupa.spriteLibraryAsset.name);
			gerentePersonagem = GetComponent<GerenciarPersonagem>();
			caixaDeSom = GetComponent<AudioSource>();
			if(revanche)
			{
				RestaurarPersonagem(personagemOriginal, roupaOriginal);
			}
			inicializado = true;
		}
	}
	/// <summary>
	/// Steps forward through characters, then outfits, until the saved indices are shown, and then
	/// locks that pick.
	/// </summary>
	public void RestaurarPersonagem(int personagem, int cor)
	{
		personagemOriginal = personagem;
		roupaOriginal = cor;
		while(posicaoPersonagem != personagemOriginal)
		{
			SelecionaPersonagem(true);
		}
		while(posicaoRoupa != roupaOriginal)
		{
			SelecionarRoupa(true);
		}
		BloquearMudancas();
		revanche = false;
	}
	public void LibertarJogador()
	{
		gaiola.SetActive(false);
	}
	public bool EstadoJogador()
	{
		return mudancasBloqueadas;
	}
	private void MudarCamada(Transform objeto, int camadaPersonagem, int camadaArmas)
	{
		objeto.gameObject.layer = camadaPersonagem;
		for(int i = 0; i < objeto.childCount; i++)
		{
			MudarCamada(objeto.GetChild(i), camadaPersonagem, camadaArmas);
		}
	}
	/// <summary>
	/// Replaces child 0 with a fresh copy of the wardrobe's character, copying its name, tag,
	/// layer, transform and component states. Weapon paths get camadaArmas and shield paths get the
	/// Escudo layer. The clone is added last, so calling this twice turns children [A, B] into [C,
	/// D], with C the physical clone.
	/// </summary>
	private GameObject ClonarPersonagem(int camadaArmas)
	{
		GameObject clone = Instantiate(armarioPersonagem.personagem);
		clone.transform.SetParent(transform);
		clone.name = transform.GetChild(0).name;
        clone.tag = transform.GetChild(0).tag;
		MudarCamada(clone.transform, transform.GetChild(0).gameObject.layer, camadaArmas);
		for (int j = 0; j < armarioPersonagem.caminhosArmas.Count; j++)
		{
			clone.transform.Find(armarioPersonagem.caminhosArmas[j]).gameObject.layer = camadaArmas;
		}
		for(int j = 0; j < armarioPersonagem.caminhosEscudos.Count; j++)
		{
			clone.transform.Find(armarioPersonagem.caminhosEscudos[j]).gameObject.layer = LayerMask.NameToLayer("Escudo");
		}
		clone.transform.position = transform.GetChild(0).position;
		clone.transform.localPosition = transform.GetChild(0).localPosition;
		clone.transform.localScale = transform.GetChild(0).localScale;
		clone.transform.rotation = transform.GetChild(0).rotation;
		clone.transform.localRotation = transform.GetChild(0).localRotation;
		clone.GetComponent<Rigidbody>().useGravity = transform.GetChild(0).GetComponent<Rigidbody>().useGravity;
		clone.GetComponent<Olhar>().enabled = transform.GetChild(0).GetComponent<Olhar>().enabled;
		clone.GetComponent<Mover>().enabled = transform.GetChild(0).GetComponent<Mover>().enabled;
		clone.GetComponent<Disparar>().enabled = transform.GetChild(0).GetComponent<Disparar>().enabled;
		// Dash and Escudo start disabled on every new clone; IniciarPartida turns them on.
		Dash dash = clone.GetComponent<Dash>();
		if(dash != null)
		{
			dash.enabled = false;
		}
		Escudo escudo = clone.GetComponent<Escudo>();
		if(escudo != null)
		{
			escudo.enabled = false;
		}
		DestroyImmediate(transform.GetChild(0).gameObject);
		return clone;
	}
    /// <summary>
    /// Removes every AudioSource and BibliotecaSons in the hierarchy. Each loop queries again after
    /// DestroyImmediate, which removes the component at once.
    /// </summary>
    private void RetirarSons(Transform atual)
    {
        for(AudioSource som = atual.GetComponent<AudioSource>(); som != null; som = atual.GetComponent<AudioSource>())
        {
            DestroyImmediate(som);
        }
        for(BibliotecaSons sons = atual.GetComponent<BibliotecaSons>(); sons != null; sons = atual.GetComponent<BibliotecaSons>())
        {
            DestroyImmediate(sons);
        }
        for(int i = 0; i < atual.childCount; i++)
        {
            RetirarSons(atual.GetChild(i));
        }
    }
    public void TrocarPersonagem()
	{
		armarioPersonagem = gerente.armarios.GetChild(posicaoPersonagem).GetComponent<Armario>();
		gerentePersonagem.DefinirNumeroProjeteis(armarioPersonagem.numProjeteis);
		nome.text = armarioPersonagem.personagem.name;
		//Arma físico principal (aquela que colide)
		ClonarPersonagem(LayerMask.NameToLayer("Armas-Fisica-Principal"));
		//Arma clone (que aparece por cima do clone principal)
		GameObject clone = ClonarPersonagem(LayerMask.NameToLayer("Armas-Fisica-Clone"));
        // Only the overlay clone loses its sound components; the physical clone keeps its own.
        RetirarSons(clone.transform);
	}
	public void TrocarRoupa()
	{
		caixaDeSom.clip = somSelecao;
		caixaDeSom.Play();
		roupa.spriteLibraryAsset = armarioPersonagem.BuscarRoupa(posicaoRoupa);
		for(int i = 0; i < transform.childCount; i++)
		{
			for(int j = 0; j < armarioPersonagem.caminhosArmas.Count; j++)
			{
				SpriteResolver protetor = transform.GetChild(i).Find(armarioPersonagem.caminhosArmas[j]).GetComponent<SpriteResolver>();
				// Weapon sprites on both clones switch to the label for the one-based outfit
				// index, so outfit 2 uses label "3".
				protetor.SetCategoryAndLabel(protetor.GetCategory(), (posicaoRoupa+1).ToString());
			}
		}
	}
	/// <summary>
	/// When no character has a free outfit, the current pick stays and a message is logged.
	/// </summary>
	public void SelecionaPersonagem(bool sentido)
	{
		Vector2Int pulo = gerente.PegarProximoPersonagem(this.posicaoPersonagem, sentido);
		if(pulo[0] != -1)
		{
			posicaoPersonagem = pulo[0];
			posicaoRoupa = pulo[1];
			TrocarPersonagem();
			TrocarRoupa();
		}
		else
		{
			Debug.Log("Nenhum personagem encontrado!");
		}
	}
	public void SelecionarRoupa(bool sentido)
	{
		int proxima = armarioPersonagem.PegarProximaRoupa(posicaoRoupa, sentido);
		if(proxima > -1)
		{
			posicaoRoupa = proxima;
			TrocarRoupa();
		}
		else
		{
			// When this wardrobe has no other free outfit, the selection moves on to the next
			// character instead.
			this.SelecionaPersonagem(true);
		}
	}
	public void BloquearMudancas()
	{
		// Claiming fails if another player already holds this outfit, and this player stays
		// unlocked.
		if(!mudancasBloqueadas && armarioPersonagem.BloquearRoupa(tag, posicaoRoupa))
		{
			caixaDeSom.clip = somBloqueio;
			caixaDeSom.Play();
			mudancasBloqueadas = true;
			fundo.GetComponent<Renderer>().material.SetColor("_BaseColor", corAtivado);
            // The sibling index is this player's slot in the Informacoes lists, which
            // GerenciarSelecoes.Awake sized to four entries.
            int posDeposit = transform.GetSiblingIndex();
            informacoes.Personagens[posDeposit] = posicaoPersonagem;
            informacoes.Cores[posDeposit] = posicaoRoupa;
            informacoes.Jogando[posDeposit] = true;
		}
	}
	private void DesbloquearMudancas()
	{
		if(mudancasBloqueadas)
		{
			caixaDeSom.clip = somBloqueio;
			caixaDeSom.Play();
			armarioPersonagem.DesbloquearRoupa(posicaoRoupa);
			mudancasBloqueadas = false;
			fundo.GetComponent<Renderer>().material.SetColor("_BaseColor", corDesativado);
            informacoes.Jogando[transform.GetSiblingIndex()] = false;
		}
	}
    void Update()
    {
		string nomeBotao = "Disparar" + gameObject.tag;
		disparo = Input.GetAxisRaw(nomeBotao) > 0;
		if(controle.disparar ||  disparo)
		{
			disparo = true;
		}
		nomeBotao = "Pular" + gameObject.tag;
		pular = Input.GetAxisRaw(nomeBotao) > 0;
		if(pular || controle.pular)
		{
			pular = true;
		}
        nomeBotao = "Vertical" + gameObject.tag;
        vertical = Input.GetAxisRaw(nomeBotao);
		// The device axis wins; the Controle value is used only when the axis reads zero.
		if(!Mathf.Approximately(controle.vertical, 0) && Mathf.Approximately(vertical, 0))
        {
            vertical = controle.vertical;
        }
        nomeBotao = "Horizontal" + gameObject.tag;
        horizontal = Input.GetAxisRaw(nomeBotao);
		if(!Mathf.Approximately(controle.horizontal, 0) && Mathf.Approximately(horizontal, 0))
        {
            horizontal = controle.horizontal;
        }
    }
    void FixedUpdate()
    {
		if(disparo)
		{
			BloquearMudancas();
		}
		if(pular)
		{
			DesbloquearMudancas();
		}
		if(!Mathf.Approximately(vertical, 0) || !Mathf.Approximately(horizontal, 0))
		{
			// trocou limits a held stick to one step per press and resets only when both axes
			// return to zero. Vertical wins over horizontal when both are held.
			if(!trocou && !mudancasBloqueadas)
			{
				trocou = true;
				if(!Mathf.Approximately(vertical,0)) //Vertical
				{
					SelecionarRoupa(vertical > 0);
				}
				else //Horizontal
				{
					SelecionaPersonagem(horizontal > 0);
				}
			}
		}
		else
		{
			trocou = false;
		}
    }
}
