/*
 * Runs the pause menu. Pausar stops game time and the video and gives the pausing player an
 * exclusive window of tempoExclusividade seconds, during which only that player or a null caller
 * can resume. Update counts the window down in unscaled time and refreshes the lock message. Start
 * must run first to find the menu, the lock display and the sound.
 */
using UnityEngine;
using UnityEngine.Video;

public class GerenciarMenuPausa : MonoBehaviour
{
    [Range(0, 90)]
    public float tempoExclusividade = 30;
    private float tempoBloqueado = -1;
    private GameObject menu;
    private AudioSource som;
    private GameObject bloqueador;
    public VideoPlayer video;
	public ControlarPartida personagens;
    private AtualizarBloqueioPausa bloqueio;
    public GameObject planeta;

    public bool Pausado()
    {
        // Any time scale under one half counts as paused, since Pausar sets it to exactly zero.
        return Time.timeScale < 0.5f;
    }
    public void Pausar(GameObject personagem) {
        Time.timeScale = 0;
        video.Pause();
        som.Play();
        bloqueador = personagem;
        tempoBloqueado = tempoExclusividade;
        menu.SetActive(true);
        if(!bloqueio.gameObject.activeSelf)
        {
            bloqueio.gameObject.SetActive(true);
        }
        bloqueio.AtualizarMensagem(bloqueador.name, (int)tempoBloqueado);
    }
    public void Continuar(Object persona) {
        GameObject player = null;
        if(persona != null)
        {
            player = (GameObject)persona;
        }
		bool terminar = false;
		// While the window is still open, a resume request from a different player is ignored;
		// once the window reaches zero or below, any caller can resume.
		if(tempoBloqueado > 0)
		{
			if(player == bloqueador || player == null)
			{
				terminar = true;
			}
		}
		else
		{
			terminar = true;
		}
		if(terminar)
		{
        	Time.timeScale = 1;
        	video.Play();
        	som.Play();
			bloqueador = null;
			tempoBloqueado = -1;
            if(bloqueio.gameObject.activeSelf)
            {
                bloqueio.AtualizarMensagem("", 0);
            }
        	menu.SetActive(false);
		}
    }
    public void EncerrarPartida() {
        this.Continuar(null);
        DontDestroyOnLoad(personagens);
        planeta.SetActive(true);
        GetComponent<GerenciarJogo>().TrocarCena("Finalizar");
    }
    void Start() {
        menu = transform.Find("Pause").gameObject;
        bloqueio = menu.transform.Find("Bloqueio").GetComponent<AtualizarBloqueioPausa>();
        som = GetComponent<AudioSource>();
    }
    void Update() {
		if(tempoBloqueado > 0)
		{
			// Unscaled time is used because timeScale is zero while paused, which would freeze the
			// countdown.
			tempoBloqueado -= Time.unscaledDeltaTime;
            if(bloqueio.gameObject.activeSelf)
            {
                bloqueio.AtualizarMensagem(bloqueador.name, (int)tempoBloqueado);
            }
		}
    }
}
