/*
 * Tests the intro, menu and audio flow by building scenes in code with Cena and
 * Motor.RegistrarCena, stepping Motor frames or seconds, and reading materials, texts, active
 * scenes and audio sources. Introducao and Video create the two kinds of video backdrop and store
 * their components in fields. Each call overwrites those fields, so a test copies earlier ones
 * into locals before another scene is built or loaded. Ate counts the frames a scene change takes,
 * and Tocar records which clips start on a radio's two sources.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class TestesIntro : TesteMotor
{
    /// <summary>
    /// Set by Introducao and Video, so each field names the component from the most recently built
    /// scene.
    /// </summary>
    private PularVideo pular;
    private MostrarLogo logo;
    private ControlarVideo video;
    private Camera camera;
    private Button botao;

    // The intro scene: the video under its backdrop "IntroVideo", the skip hint and bar, the logo.
    private void Introducao(double duracao)
    {
        // duracao is the video's length in seconds. Short values (0.1, 0.3) let the intro end by
        // itself; long ones (10, 100) leave it running while the skip and logo are tested.
        Cena("Introducao", () =>
        {
            GameObject intro = new GameObject("Intro") { tag = "IntroVideo" };
            video = intro.AddComponent<ControlarVideo>();
            Motor.Criar("Tela", intro.transform).AddComponent<MeshRenderer>();
            Motor.Criar("Canvas", intro.transform).AddComponent<Canvas>();
            VideoPlayer player = Motor.Criar("Player", intro.transform).AddComponent<VideoPlayer>();
            player.duracao = duracao;
            player.Play();
            pular = new GameObject("Pular").AddComponent<PularVideo>();
            pular.gameObject.AddComponent<GerenciarJogo>();
            // With tempoTransicao 2 s, 51 frames of holding Iniciar show 0.5 and 26 frames show
            // 0.25.
            pular.tempoTransicao = 2f;
            pular.video = player;
            pular.texto = new GameObject("Dica").AddComponent<TextMeshProUGUI>();
            pular.mostradorVida = new GameObject("Barra");
            pular.mostradorVida.AddComponent<SpriteRenderer>();
            logo = pular.gameObject.AddComponent<MostrarLogo>();
            logo.video = player;
            logo.logo = new GameObject("Logo").AddComponent<TextMeshProUGUI>();
            logo.logo.enabled = false;
            // With tempoAparecimento 0.49 the logo is still off after 25 frames and on after 26.
            logo.tempoAparecimento = 0.49f;
        });
    }

    // A scene's video backdrop "Video" with its camera and one button.
    private void Video()
    {
        // Each call makes a new camera and button, so camera always names the camera of the scene
        // built last.
        camera = new GameObject("Camera").AddComponent<Camera>();
        botao = new GameObject("Botao").AddComponent<Button>();
        video = new GameObject("Video") { tag = "Video" }.AddComponent<ControlarVideo>();
        video.cameraAtual = camera;
        video.botoesRegistrados.Add(botao);
    }

    /// <summary>
    /// Returns 0 if the scene is already active. It stops at 1000, so a scene that never arrives
    /// gives 1000 and fails the equality asserts.
    /// </summary>
    private static int Ate(string cena)
    {
        int n = 0;
        for (; n < 1000 && SceneManager.GetActiveScene().name != cena; n++) Motor.Quadro();
        return n;
    }

    /// <summary>
    /// A mono clip at 1000 Hz with segundos * 1000 samples, so it lasts segundos: 2f gives 2000
    /// samples, 2 s.
    /// </summary>
    private static AudioClip Clip(string nome, float segundos) => AudioClip.Create(nome, (int)(segundos * 1000), 1, 1000, false);

    private float Alfa() => pular.texto.color.a;

    private float Progresso() => pular.mostradorVida.GetComponent<SpriteRenderer>().material.GetFloat("_Progresso");

    [Fact]
    public void J01_TeclaMostraDicaSegurarIniciarEnchePulaEFimDoVideoVaiAoMenu()
    {
        Motor.RegistrarCena("Menu", () => { });
        Introducao(10);
        Motor.Quadro();
        // One frame with Space down shows the skip hint.
        Input.DefinirTecla(KeyCode.Space, true);
        Motor.Quadro();
        Input.DefinirTecla(KeyCode.Space, false);
        // Alpha sampled every 25 frames reads 0.5, 1, 0.5, 0: it fades in over about 50 frames and
        // out over the next 50.
        float[] alfas = Enumerable.Range(0, 4).Select(_ => { Motor.Quadros(25); return Alfa(); }).ToArray();
        Assert.Equal(new[] { 0.5f, 1f, 0.5f, 0f }, alfas.Select(a => (float)System.Math.Round(a, 3)));

        Input.DefinirEixo("Iniciar", 1f);
        Motor.Quadros(51);
        Assert.True(pular.mostradorVida.activeSelf);
        Assert.Equal(0.5f, Progresso(), 3);
        // Releasing Iniciar hides the bar within two frames.
        Input.DefinirEixo("Iniciar", 0f);
        Motor.Quadros(2);
        Assert.False(pular.mostradorVida.activeSelf);
        Input.DefinirEixo("Iniciar", 1f);
        // Holding again starts the fill from zero: 26 frames give 0.25, not 0.75 on top of the
        // earlier hold.
        Motor.Quadros(26);
        Assert.Equal(0.25f, Progresso(), 3);
        // Still held, Menu arrives 76 frames later, 102 frames after this hold began.
        Assert.Equal(76, Ate("Menu"));
        Input.DefinirEixo("Iniciar", 0f);

        // A 0.3 s video ends by itself: Menu is active after 17 frames, and the intro object has
        // moved to the DontDestroyOnLoad scene.
        Introducao(0.3);
        ControlarVideo intro = video;
        Assert.Equal(17, Ate("Menu"));
        Assert.Equal("DontDestroyOnLoad", intro.gameObject.scene.name);
    }

    [Fact]
    public void J02_LogoApareceDepoisDoTempoEGanhaOpacidade()
    {
        Introducao(100);
        Motor.Quadros(25);
        Assert.False(logo.logo.enabled);
        Motor.Quadro();
        Assert.True(logo.logo.enabled);
        // The fade is read from the material the text renders with.
        Material material = logo.logo.materialForRendering;
        Assert.Equal(0f, material.GetColor("_FaceColor").a);
        // Face and glow alpha both stand at 0.5 after 50 frames, and the face reaches 1 after 60
        // more.
        Motor.Quadros(50);
        Assert.Equal(0.5f, material.GetColor("_FaceColor").a, 3);
        Assert.Equal(0.5f, material.GetColor("_GlowColor").a, 3);
        Motor.Quadros(60);
        Assert.Equal(1f, material.GetColor("_FaceColor").a);
    }

    private void Pressionar(string cena)
    {
        // The click runs before the load, so whatever it does happens in the scene being left.
        botao.onClick.Invoke();
        SceneManager.LoadScene(cena);
        Motor.Quadro();
    }

    [Fact]
    public void J03_FundoDeVideoDesbotaAIntroducaoEPassaDeCenaEmCena()
    {
        // Menu and Opcoes each build a Video backdrop when loaded.
        Motor.RegistrarCena("Menu", Video);
        Motor.RegistrarCena("Opcoes", Video);
        // A 0.1 s intro ends by itself. Its video moves into Menu, and its Canvas renders with
        // Menu's camera.
        Introducao(0.1);
        ControlarVideo intro = video;
        Ate("Menu");
        Assert.Equal("Menu", intro.gameObject.scene.name);
        Assert.Same(camera, intro.GetComponentInChildren<Canvas>().worldCamera);
        Material tela = intro.GetComponentInChildren<MeshRenderer>().material;
        Motor.Quadro();
        // The screen's alpha is 1 on arrival, 0.5 after 50 frames and 0 after 52 more, and then
        // the intro object is gone.
        Assert.Equal(1f, tela.GetColor("_BaseColor").a, 3);
        Motor.Quadros(50);
        Assert.Equal(0.5f, tela.GetColor("_BaseColor").a, 3);
        Motor.Quadros(52);
        Assert.Equal(0f, tela.GetColor("_BaseColor").a);
        Assert.True(intro == null);

        // The menu's video met the intro and registered no button: it is not kept.
        ControlarVideo doMenu = video;
        Pressionar("Opcoes");
        Assert.True(doMenu == null);
        // Opcoes' video is kept on the way back to Menu, and the Menu's new one is removed one
        // frame later. The kept video moves into Menu and takes the camera of the last built
        // scene.
        ControlarVideo antigo = video;
        Pressionar("Menu");
        Assert.True(antigo != null && video != null);
        Motor.Quadro();
        Assert.True(video == null);
        Assert.Same(camera, antigo.cameraAtual);
        Assert.Equal("Menu", antigo.gameObject.scene.name);
        // Loading Introducao removes the kept video, again one frame after the load.
        Pressionar("Introducao");
        Assert.True(antigo != null);
        Motor.Quadro();
        Assert.True(antigo == null);
    }

    [Fact]
    public void J04_ClipesSeguemAsLinhasDoTempo()
    {
        Controle[] c = new Controle[3];
        Segue segue = null;
        GameObject[] disparos = new GameObject[5];
        Cena("VideoP1", () =>
        {
            c[0] = new GameObject("P1").AddComponent<Controle>();
            VideoP1 p1 = c[0].gameObject.AddComponent<VideoP1>();
            c[1] = new GameObject("P2").AddComponent<Controle>();
            c[1].gameObject.AddComponent<VideoP2>();
            c[2] = new GameObject("P3").AddComponent<Controle>();
            c[2].gameObject.AddComponent<VideoP3>();
            // Five "Disparo" objects at x 0 to 4 and y 2; the camera ends up following the last
            // one.
            for (int i = 0; i < 5; i++)
            {
                disparos[i] = new GameObject("Disparo") { tag = "Disparo" };
                disparos[i].transform.position = new Vector3(i, 2f, 0f);
            }
            segue = new GameObject("Camera").AddComponent<Segue>();
            segue.jogador = c[0].gameObject;
            p1.cameraAtual = segue.gameObject;
        });
        // The Segundos steps add up, so the checks fall at 0.2, 3.0, 6.1, 9.6, 9.9, 10.18 and
        // 10.28 s of clip time.
        Motor.Segundos(0.2f);
        Assert.Equal(0.1f, c[0].horizontal);
        Motor.Segundos(2.8f);
        Assert.Equal(0.3f, c[0].horizontal);
        Motor.Segundos(3.1f);
        Assert.True(c[0].pular);
        Motor.Segundos(3.5f);
        Assert.Equal(new[] { false, false, true }, c.Select(x => x.disparar));
        Motor.Segundos(0.3f);
        Assert.True(c[1].disparar);
        Motor.Segundos(0.28f);
        Assert.True(c[0].disparar && !c[0].pular);
        Motor.Segundos(0.1f);
        Assert.Same(disparos[4], segue.jogador);
        Vector3 p = segue.transform.position;
        // The last Disparo sits at (4, 2, 0), so the camera is at (4, 2.35, -10), the same 0.35
        // and -10 offsets as in the camera follow test.
        Assert.Equal((4f, 2.35f, -10f), (p.x, p.y, p.z));
    }

    [Fact]
    public void J07_PlanetaEscolhidoVaiAOrigemEAbreOsPersonagens()
    {
        Transitar planeta = null;
        GameObject letreiro = null;
        AudioClip selecao = Clip("Selecao", 1f), pressao = Clip("Pressao", 1f);
        Motor.RegistrarCena("Personagens", () => { });
        Cena("Menu", () =>
        {
            Transform sistema = new GameObject("Sistema").transform;
            // The planet's parent system starts at (4, 2) with scale 3; choosing the planet moves
            // it to the origin at scale 1.
            sistema.position = new Vector3(4f, 2f, 0f);
            sistema.localScale = new Vector3(3f, 3f, 3f);
            GameObject p = Motor.Criar("Acquaria", sistema);
            p.AddComponent<MeshRenderer>();
            p.AddComponent<AudioSource>();
            planeta = p.AddComponent<Transitar>();
            planeta.somSelecao = selecao;
            planeta.somPressionar = pressao;
            planeta.gerente = new GameObject("Jogo").AddComponent<GerenciarJogo>();
            planeta.textoNomePlaneta = new GameObject("Nome").AddComponent<TextMeshProUGUI>();
            planeta.textoNomePlaneta.text = "Acquaria";
            letreiro = new GameObject("Letreiro");
            Motor.Criar("Texto", letreiro.transform).AddComponent<TextMeshProUGUI>();
            letreiro.SetActive(false);
            planeta.letreiroPlaneta = letreiro;
        });
        Material material = planeta.GetComponent<MeshRenderer>().material;
        AudioSource som = planeta.GetComponent<AudioSource>();
        Transform pai = planeta.transform.parent;
        Motor.Quadro();
        // Mouse hover and UI selection set the same _Selecionado flag, 1 on and 0 off, and hover
        // plays somSelecao.
        planeta.gameObject.SendMessage("OnMouseEnter");
        Assert.Equal(1f, material.GetFloat("_Selecionado"));
        Assert.True(som.isPlaying && som.clip == selecao);
        planeta.gameObject.SendMessage("OnMouseExit");
        Assert.Equal(0f, material.GetFloat("_Selecionado"));
        planeta.OnSelect(new BaseEventData());
        Assert.Equal(1f, material.GetFloat("_Selecionado"));
        planeta.OnDeselect(new BaseEventData());
        Assert.Equal(0f, material.GetFloat("_Selecionado"));

        planeta.gameObject.SendMessage("OnMouseDown");
        Assert.True(som.isPlaying && som.clip == pressao);
        Motor.Quadros(25);
        // After 25 frames the system is halfway, at (2, 1) with scale 2; after 50 it is at the
        // origin with scale 1.
        Assert.Equal((2f, 1f, 2f), ((float)System.Math.Round(pai.position.x, 3), (float)System.Math.Round(pai.position.y, 3), (float)System.Math.Round(pai.localScale.x, 3)));
        Motor.Quadros(25);
        Assert.Equal(0f, pai.position.x, 3);
        Assert.Equal(1f, pai.localScale.x, 3);
        // Personagens is active two frames later, with the system still at the origin and scale 1.
        Assert.Equal(2, Ate("Personagens"));
        Assert.Equal((0f, 0f, 1f), ((float)System.Math.Round(pai.position.x, 3), (float)System.Math.Round(pai.position.y, 3), (float)System.Math.Round(pai.localScale.x, 3)));
        // The sign now hangs under the system, is shown, and copies the planet name. The system
        // carries the Planeta tag.
        Assert.Same(pai, letreiro.transform.parent);
        Assert.True(letreiro.activeSelf);
        Assert.Equal("Acquaria", letreiro.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Same(pai.gameObject, GameObject.FindGameObjectWithTag("Planeta"));
        // After the choice, hovering no longer highlights the planet.
        planeta.gameObject.SendMessage("OnMouseEnter");
        Assert.Equal(0f, material.GetFloat("_Selecionado"));
    }

    [Fact]
    public void J08_IdiomaTrocaEmCicloEOsTextosAcompanham()
    {
        Localizacao idioma = null;
        AtualizarBloqueioPausa bloqueio = null;
        TextoProximoTutorial proximo = null;
        Cena("Menu", () =>
        {
            idioma = new GameObject("Idioma").AddComponent<Localizacao>();
            bloqueio = new GameObject("Bloqueio", typeof(TextMeshProUGUI)).AddComponent<AtualizarBloqueioPausa>();
            bloqueio.somente = new LocalizedString("Textos", "Somente");
            bloqueio.despausa = new LocalizedString("Textos", "Despausa");
            bloqueio.segundo = new LocalizedString("Textos", "Segundo");
            proximo = new GameObject("Proximo", typeof(TextMeshProUGUI)).AddComponent<TextoProximoTutorial>();
            proximo.proximo = new LocalizedString("Textos", "Proximo");
            proximo.em = new LocalizedString("Textos", "Em");
        });
        Motor.Quadros(2);
        // Refreshes both texts with J1, 30 and 5 and joins them, so each assert reads strings
        // built under the current locale.
        string Textos()
        {
            bloqueio.AtualizarMensagem("J1", 30);
            proximo.AtualizarTimer(5);
            return bloqueio.GetComponent<TextMeshProUGUI>().text + " | " + proximo.GetComponent<TextMeshProUGUI>().text;
        }
        Assert.Equal("Somente J1 pode despausar em 30 segundos | Próximo em: 5", Textos());
        // MudarIdioma cycles the locale: Portuguese, then English, then back to pt-BR after a
        // second call.
        idioma.MudarIdioma();
        Assert.Equal("Only J1 can unpause in 30 seconds | Next in: 5", Textos());
        idioma.MudarIdioma();
        Assert.Equal("pt-BR", LocalizationSettings.SelectedLocale.name);
        Assert.Equal("Somente J1 pode despausar em 30 segundos | Próximo em: 5", Textos());
    }

    // A radio with its playlist, as the prefab each scene holds.
    private static Radio NovoRadio(AudioClip[] menus, AudioClip unica)
    {
        // menus holds the menu tracks, and acquaria holds the one track the Acquaria scene uses.
        PlayList lista = new GameObject("PlayList") { tag = "PlayList" }.AddComponent<PlayList>();
        lista.menus = menus.ToList();
        lista.acquaria = new List<AudioClip> { unica };
        // The radio has two AudioSources; the volume check shows both sounding during a change.
        Radio radio = new GameObject("Radio", typeof(AudioSource), typeof(AudioSource)) { tag = "Radio" }.AddComponent<Radio>();
        radio.playList = lista;
        radio.tempoDeFading = 0.5f;
        return radio;
    }

    // Runs the frames and lists each track as it starts on either source.
    private static List<AudioClip> Tocar(AudioSource[] saidas, int quadros)
    {
        List<AudioClip> faixas = new List<AudioClip>();
        // antes starts from the clips already set, so a track loaded before the call is not
        // counted. A clip is counted only when a source's clip changes to a non-null one.
        AudioClip[] antes = saidas.Select(s => s.clip).ToArray();
        for (int i = 0; i < quadros; i++)
        {
            Motor.Quadro();
            for (int s = 0; s < 2; s++)
            {
                if (saidas[s].clip != null && saidas[s].clip != antes[s]) faixas.Add(saidas[s].clip);
                antes[s] = saidas[s].clip;
            }
        }
        return faixas;
    }

    [Fact]
    public void J10_RadioEmbaralhaSemRepetirTrocaDeListaESobrevive()
    {
        AudioClip[] menus = { Clip("A", 2f), Clip("B", 2f), Clip("C", 2f) };
        AudioClip unica = Clip("D", 2f);
        Radio radio = null;
        Cena("Menu", () => radio = NovoRadio(menus, unica));
        Motor.RegistrarCena("Acquaria", () => NovoRadio(menus, unica));
        AudioSource[] saidas = radio.GetComponents<AudioSource>();
        // With timeScale 0, 12 frames still move the crossfade to volumes 0.48 and 0.52, which add
        // up to 1.
        Time.timeScale = 0f;
        Motor.Quadros(12);
        Assert.Equal((0.48f, 0.52f), ((float)System.Math.Round(saidas[0].volume, 3), (float)System.Math.Round(saidas[1].volume, 3)));
        Time.timeScale = 1f;
        List<AudioClip> faixas = new List<AudioClip> { saidas[0].clip };
        // Ten starts in 701 frames: 2 s clips with 0.5 s fades start a track every 75 frames, so
        // the first plus 700 / 75 = 9.33 gives 10.
        faixas.AddRange(Tocar(saidas, 700));
        Assert.Equal(10, faixas.Count);
        // The first three tracks are all different, and no track ever follows itself.
        Assert.Equal(3, faixas.Take(3).Distinct().Count());
        Assert.All(faixas.Zip(faixas.Skip(1)), par => Assert.NotSame(par.First, par.Second));

        // After loading Acquaria, the first radio and its playlist remain as the only ones of each
        // tag. The single Acquaria track then repeats, with three starts in 250 frames.
        SceneManager.LoadScene("Acquaria");
        Motor.Quadros(2);
        Assert.Same(radio.gameObject, GameObject.FindGameObjectsWithTag("Radio").Single());
        Assert.Single(GameObject.FindGameObjectsWithTag("PlayList"));
        Assert.Contains(unica, saidas.Select(s => s.clip));
        Assert.Equal(new[] { unica, unica, unica }, Tocar(saidas, 250));
        // A load mid-track keeps the track's clock: the next one starts tempoDeFading before the end.
        for (int i = 0; i < 200 && Tocar(saidas, 1).Count == 0; i++) { }
        Motor.Quadros(25);
        SceneManager.LoadScene("Acquaria");
        // quadros starts at 26 so that it counts from the start frame. The next start at 75 is the
        // same 75-frame spacing as with no load.
        int quadros = 26;
        for (; quadros < 200 && Tocar(saidas, 1).Count == 0; quadros++) { }
        Assert.Equal(75, quadros);

        BibliotecaSons biblioteca = radio.gameObject.AddComponent<BibliotecaSons>();
        biblioteca.sons = menus.ToList();
        // Twenty draws all come from the list and are not all the same clip.
        AudioClip[] sorteados = Enumerable.Range(0, 20).Select(_ => biblioteca.BuscarSomAleatorio()).ToArray();
        Assert.All(sorteados, s => Assert.Contains(s, menus));
        Assert.True(sorteados.Distinct().Count() > 1);
    }
}
