/*
 * Tests a match from start to finish on the simulated engine. They check that players brought from
 * character selection replace the scene's own, that the end scene loads a fixed number of frames
 * after a death, that the pause is locked to the player who paused, that the results screen
 * freezes and rearranges the characters, and that each tutorial lesson has its own rules. Small
 * helpers hold buttons over several frames, build player prefabs and step until `Finalizar` is
 * active. The fields `tutorial`, `j1`, `avancos` and `voltas` are shared by the tutorial tests and
 * reset by `Licao` on each `Tutorial` call.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TestesPartida : TesteMotor
{
    /// <summary>
    /// Rebuilt by `Licao` for each lesson; `avancos` and `voltas` count clicks on the forward and
    /// back buttons.
    /// </summary>
    private ControlarTutorial tutorial;
    private GameObject j1;
    private int avancos, voltas;

    private static void Perto(Vector3 esperado, Vector3 valor)
    {
        // Only `valor` is rounded to three decimals, so `esperado` must already hold exact values.
        Assert.Equal((esperado.x, esperado.y, esperado.z), (MathF.Round(valor.x, 3), MathF.Round(valor.y, 3), MathF.Round(valor.z, 3)));
    }

    private static void Segurar(string botao, int quadros)
    {
        Input.DefinirBotao(botao, true);
        Motor.Quadros(quadros);
        // Releasing the button afterwards keeps later frames from seeing it still held.
        Input.DefinirBotao(botao, false);
    }

    private static GameObject Jogador(string tag, Transform pai)
        => Prefabs.Colocar(Prefabs.Jogador(tag, Prefabs.Disparo(), Prefabs.Diretor()), tag, pai, Vector3.zero);

    private static ControlarPartida Diretor() => GameObject.Find("Personagens").GetComponent<ControlarPartida>();

    /// <summary>Runs frames until "Finalizar" has loaded; gives how many.</summary>
    private static int AteFinalizar()
    {
        int n = 0;
        // The 100-frame cap ends the loop if the scene never loads; callers check the returned
        // count against a range.
        while (SceneManager.GetActiveScene().name != "Finalizar" && n < 100) { Motor.Quadro(); n++; }
        return n;
    }

    [Fact]
    public void J14_TransitorTrazidoSubstituiOsDaCenaEOFimVemUmSegundoDepois()
    {
        GameObject[] trazidos = new GameObject[3];
        GameObject planeta = null;
        Cena("Personagens", () =>
        {
            GameObject transitor = new GameObject("Transitor") { tag = "Transitor" };
            for (int i = 0; i < 3; i++) trazidos[i] = Jogador("J" + (i + 1), transitor.transform);
            // One brought player is inactive, and the later child count of 3 shows inactive ones
            // are kept too.
            trazidos[1].SetActive(false);
            planeta = new GameObject("Acquaria") { tag = "Planeta" };
            // Both objects are made persistent so they survive into the `Acquaria` load that
            // follows.
            UnityEngine.Object.DontDestroyOnLoad(transitor);
            UnityEngine.Object.DontDestroyOnLoad(planeta);
        });
        Motor.RegistrarCena("Finalizar", () => { });
        Cena("Acquaria", () => Cenas.Partida("Acquaria"));
        Motor.Quadro();
        Transform personagens = Diretor().transform;
        // The three brought players, including the inactive one, become the director's first
        // children in their original order.
        Assert.Equal(trazidos, Enumerable.Range(0, 3).Select(i => personagens.GetChild(i).gameObject));
        Assert.Equal("Transitor", personagens.tag);
        // Only one `Transitor` remains, so the scene's own director is not kept alongside the
        // brought one.
        Assert.Single(GameObject.FindGameObjectsWithTag("Transitor"));
        Assert.Null(GameObject.FindGameObjectWithTag("Cenario"));
        Assert.Same(planeta, GameObject.Find("MenuPausa").GetComponent<GerenciarMenuPausa>().planeta);
        // The brought planet is hidden during the match and shown again once `Finalizar` has
        // loaded.
        Assert.False(planeta.activeSelf);

        Motor.Quadros(4);
        Diretor().MatarJogador();
        Assert.InRange(AteFinalizar(), 50, 52);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(planeta.activeSelf);
        Assert.Equal(3, personagens.childCount);
        // The characters stay in the persistent scene after the load, so they outlive the match
        // scene.
        Assert.Equal("DontDestroyOnLoad", personagens.gameObject.scene.name);
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J14_ModoTesteContaSoOsAtivosDaCenaEGuardaOCenario()
    {
        GameObject cenario = null;
        Motor.RegistrarCena("Finalizar", () => { });
        Cena("Acquaria", () =>
        {
            Cenas.Partida("Acquaria");
            cenario = GameObject.FindGameObjectWithTag("Cenario");
            // The extra player is inactive, so it must not count as alive and keep the match from
            // ending.
            Jogador("J3", GameObject.Find("Personagens").transform).SetActive(false);
        });
        Assert.Equal("Transitor", Diretor().tag);
        Assert.Equal("Planeta", cenario.tag);
        // With nothing brought in, the scene's own scenery is moved to the persistent scene and
        // hidden, like a brought planet.
        Assert.Equal("DontDestroyOnLoad", cenario.scene.name);
        Assert.False(cenario.activeSelf);
        Motor.Quadros(5);
        Diretor().MatarJogador();
        Assert.InRange(AteFinalizar(), 50, 52);
    }

    [Fact]
    public void J30_SoQuemPausouContinuaAteOFimDaContagemEALutaEsperaAPausa()
    {
        Cena("Acquaria", () =>
        {
            Cenas.Partida("Acquaria");
            GameObject.Find("J1-Principal").AddComponent<Dash>();
        });
        GerenciarMenuPausa menu = GameObject.Find("MenuPausa").GetComponent<GerenciarMenuPausa>();
        GameObject pausa = menu.transform.Find("Pause").gameObject;
        AtualizarBloqueioPausa bloqueio = pausa.transform.Find("Bloqueio").GetComponent<AtualizarBloqueioPausa>();
        TextMeshProUGUI mensagem = bloqueio.GetComponent<TextMeshProUGUI>();
        GameObject copia = GameObject.Find("J1-Principal");
        // A few frames run first so the match is running before pausing.
        Motor.Quadros(3);
        menu.video.Play();

        Segurar("CancelarJ1", 3);
        // Holding J1's cancel for three frames pauses the game: time stops, the video pauses and
        // the menu audio plays.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(menu.video.isPlaying);
        Assert.True(menu.GetComponent<AudioSource>().isPlaying);
        Assert.True(pausa.activeSelf && bloqueio.gameObject.activeSelf);
        Assert.Equal("Somente J1 pode despausar em 29 segundos", mensagem.text);
        // J2 cannot unpause while J1's lock is running.
        Segurar("CancelarJ2", 1);
        Assert.Equal(0f, Time.timeScale);

        Input.DefinirEixo("HorizontalJ1", 1f);
        Input.DefinirEixo("VerticalJ1", 1f);
        foreach (string botao in new[] { "DispararJ1", "EspecialJ1" }) Segurar(botao, 2);
        Input.DefinirEixo("HorizontalJ1", 0f);
        Input.DefinirEixo("VerticalJ1", 0f);
        // J1's aim, fire, dash and shield inputs given during the pause leave the copy unchanged.
        Assert.Equal(0f, copia.GetComponent<Olhar>().Direcao());
        Assert.Equal(0f, copia.transform.localEulerAngles.y);
        Assert.Equal(0, copia.GetComponent<Disparar>().EstadoDisparo());
        Assert.False(copia.GetComponent<Dash>().DashAtivo());
        Assert.False(copia.GetComponent<Escudo>().Ativo());

        Motor.Segundos(28.6f);
        // After 28.6 more seconds the message reaches 1 and uses the singular form.
        Assert.Equal("Somente J1 pode despausar em 1 segundo", mensagem.text);
        Segurar("CancelarJ1", 1);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(menu.video.isPlaying);
        Assert.False(pausa.activeSelf || bloqueio.gameObject.activeSelf);
        // Unpausing clears the lock owner to an empty string.
        Assert.Equal("", bloqueio.bloqueador);

        Motor.Quadro();
        Segurar("CancelarJ1", 1);
        // A second pause restarts the lock at the full 30 seconds.
        Assert.Equal("Somente J1 pode despausar em 30 segundos", mensagem.text);
        Motor.Segundos(30.1f);
        // After 30.1 seconds the lock lifts, so another player may unpause.
        Assert.False(bloqueio.gameObject.activeSelf);
        Input.DefinirEixo("HorizontalJ1", 1f);
        Segurar("CancelarJ2", 1);
        Input.DefinirEixo("HorizontalJ1", 0f);
        Assert.Equal(1f, Time.timeScale);
        Motor.Quadro();
        // J1's horizontal input held while J2 unpaused produced no movement on the next frame.
        Assert.Equal(0f, copia.GetComponent<Rigidbody>().velocity.x);
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J31_ResultadoCongelaLevaAoInicioNaEscalaEAbreAsGaiolas()
    {
        // Loaded on its own, `Finalizar` shows its own planet, named `Cenario`, active.
        Cena("Finalizar", Cenas.Finalizar);
        GameObject planeta = GameObject.FindGameObjectWithTag("Planeta");
        Assert.True(planeta.name == "Cenario" && planeta.activeSelf);

        Motor.RegistrarCena("Finalizar", () =>
        {
            Cenas.Finalizar();
            // A shot-tagged object lets the test check that shots do not reach the results screen.
            new GameObject("Faisca") { tag = "Disparo" };
        });
        Cena("Acquaria", () =>
        {
            Cenas.Partida("Acquaria");
            GameObject.Find("J1-Principal").AddComponent<Dash>();
            GameObject.Find("J1").GetComponent<GerenciarPersonagem>().escalaInicial = Vector3.one * 1.5f;
            GameObject morto = GameObject.Find("J2-Principal");
            Ragdoll ragdoll = morto.AddComponent<Ragdoll>();
            // Reflection fills every public field of `Ragdoll` with a new child of the dead copy.
            foreach (var campo in typeof(Ragdoll).GetFields()) campo.SetValue(ragdoll, Motor.Criar(campo.Name, morto.transform));
        });
        Motor.Quadros(5);
        // Zero life kills J2 and starts the end of the match.
        GameObject.Find("J2").GetComponent<GerenciarPersonagem>().vida = 0f;
        AteFinalizar();
        Transform finalizar = GameObject.Find("Finalizar").transform;
        Transform[] grupos = { finalizar.GetChild(0), finalizar.GetChild(1) };
        Assert.Equal(new[] { "J1", "J2" }, grupos.Select(g => g.name));
        planeta = GameObject.FindGameObjectWithTag("Planeta");
        // The match planet replaces the results scene's own and now lives in the `Finalizar`
        // scene.
        Assert.True(planeta.name == "Acquaria" && planeta.activeSelf && planeta.scene.name == "Finalizar");
        Assert.Null(GameObject.FindGameObjectWithTag("Cenario"));
        Assert.Null(GameObject.FindGameObjectWithTag("Disparo"));
        // J2's first copy holds the ragdoll; its body is exempt from the freeze check below.
        Ragdoll desligado = grupos[1].GetChild(0).GetComponent<Ragdoll>();
        Assert.False(desligado.enabled);
        foreach (Transform grupo in grupos)
        {
            Assert.False(grupo.GetComponent<Pausar>().enabled);
            foreach (Transform copia in Filhos(grupo))
            {
                Behaviour[] luta = { copia.GetComponent<Olhar>(), copia.GetComponent<Mover>(), copia.GetComponent<Disparar>(), copia.GetComponent<Escudo>() };
                Assert.All(luta, b => Assert.False(b.enabled));
                Rigidbody corpo = copia.GetComponent<Rigidbody>();
                // Every other copy is frozen: gravity off and both linear and angular velocity
                // zero.
                if (copia != desligado.transform) Assert.True(!corpo.useGravity && corpo.velocity == Vector3.zero && corpo.angularVelocity == Vector3.zero);
            }
        }
        Assert.False(grupos[0].GetChild(0).GetComponent<Dash>().enabled);
        Motor.Quadro();
        // One frame later the disabled ragdoll's rigidbody is gone.
        Assert.Null(desligado.GetComponent<Rigidbody>());

        Motor.Quadros(25);
        // After 25 frames J1's cage is still off.
        Assert.False(GameObject.Find("Gaiolas").transform.Find("J1").gameObject.activeSelf);
        Motor.Quadros(30);
        foreach (Transform grupo in grupos)
        {
            GerenciarPersonagem personagem = grupo.GetComponent<GerenciarPersonagem>();
            foreach (Transform copia in Filhos(grupo))
            {
                Vector3 cabeca = copia.Find("root/torso/head").position;
                // Each head ends at the group's start `x` and `y`, while each copy keeps its world
                // `z` equal to its local `z`.
                Perto(new Vector3(personagem.posicaoPersonagemInicial.x, personagem.posicaoPersonagemInicial.y, copia.localPosition.z), new Vector3(cabeca.x, cabeca.y, copia.position.z));
                // The 1.5 start scale set on J1 is reached in world scale.
                Perto(personagem.escalaInicial, copia.lossyScale);
            }
        }
        Transform gaiolas = GameObject.Find("Gaiolas").transform;
        // After 55 frames only the first two of the four cages are active.
        Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(0, 4).Select(i => gaiolas.GetChild(i).gameObject.activeSelf));

        finalizar.GetComponent<FinalizarPartida>().IniciarRevanche();
        Motor.RegistrarCena("Personagens", () => { });
        SceneManager.LoadScene("Personagens");
        Motor.Quadro();
        // After a rematch loads `Personagens`, the planet survives and the results scene is
        // destroyed.
        Assert.True(planeta != null && finalizar == null);
        Assert.Empty(Motor.Excecoes);
    }

    /// <summary>
    /// Loads a lesson scene built by `Licao`, then runs one frame so its components start.
    /// </summary>
    private void Tutorial(string cena, Action extra = null)
    {
        Cena(cena, () => Licao(extra));
        Motor.Quadro();
    }

    private void Licao(Action extra)
    {
        avancos = voltas = 0;
        tutorial = new GameObject("Tutorial").AddComponent<ControlarTutorial>();
        // A two-second advance time gives the countdown texts "2" and "1" checked in the fall
        // test.
        tutorial.tempoAvanco = 2f;
        tutorial.personagens = new GameObject("Personagens").transform;
        j1 = Jogador("J1", tutorial.personagens);
        // The start position (1, 2) is what `Reiniciado` looks for on the first two copies.
        j1.GetComponent<GerenciarPersonagem>().posicaoPersonagemInicial = new Vector2(1f, 2f);
        tutorial.avancar = new GameObject("Avancar").AddComponent<Button>();
        tutorial.avancar.onClick.AddListener(() => avancos++);
        tutorial.voltar = new GameObject("Voltar").AddComponent<Button>();
        tutorial.voltar.onClick.AddListener(() => voltas++);
        Transform textos = Motor.Criar("Textos", tutorial.transform, true).transform;
        Motor.Criar("Instrucao", textos, true);
        GameObject proximo = Motor.Criar("Proximo", textos, true);
        // The countdown text starts disabled; its being enabled shows the countdown has begun.
        proximo.AddComponent<TextMeshProUGUI>().enabled = false;
        tutorial.textoProximo = proximo.AddComponent<TextoProximoTutorial>();
        tutorial.textoProximo.proximo = new LocalizedString("Textos", "Proximo");
        tutorial.textoProximo.em = new LocalizedString("Textos", "Em");
        Motor.Criar("Alvo", tutorial.transform).AddComponent<AlvoTutorial>();
        Motor.Criar("Destruidor", tutorial.transform).AddComponent<DestruidorTutorial>();
        // Runs after the rig is complete, so `extra` can use `tutorial` and `j1`.
        extra?.Invoke();
    }

    private TextMeshProUGUI Contagem => tutorial.textoProximo.GetComponent<TextMeshProUGUI>();

    private static void Tocar(string gatilho, Collider colisor) => GameObject.Find(gatilho).SendMessage("OnTriggerEnter", colisor);

    private Collider Corpo => j1.transform.GetChild(0).GetComponent<Collider>();

    private void Reiniciado(bool sim)
    {
        for (int i = 0; i < 2; i++)
            Assert.Equal(sim, j1.transform.GetChild(i).localPosition == new Vector3(1f, 2f, i * 0.5f));
    }

    /// <summary>J1 fires; gives the collider of the shot's head and its director.</summary>
    private static Collider Atirar(out GameObject diretor)
    {
        Segurar("DispararJ1", 2);
        Motor.Quadro();
        Collider colisor = GameObject.FindGameObjectWithTag("Disparo").transform.Find("Colisor").GetComponent<Collider>();
        // The shot's director is three parents above its collider: `Colisor` → parent → parent →
        // director.
        diretor = colisor.transform.parent.parent.parent.gameObject;
        return colisor;
    }

    [Fact]
    public void J32_QuedaReiniciaOJogadorEAContagemAvanca()
    {
        Tutorial("1-Cair");
        Motor.Quadros(5);
        // Lowering life shows that the fall also restores it, to 10 after one frame.
        j1.GetComponent<GerenciarPersonagem>().vida = 3f;
        Reiniciado(false);
        Tocar("Destruidor", Corpo);
        Reiniciado(true);
        Motor.Quadro();
        Assert.Equal(10f, j1.GetComponent<GerenciarPersonagem>().vida);
        Assert.True(Contagem.enabled);
        Assert.False(tutorial.transform.Find("Textos/Instrucao").gameObject.activeSelf);
        // With `tempoAvanco` = 2 the countdown shows 2, then 1 after 60 frames, and clicks forward
        // within 45 more.
        Assert.Equal("Próximo em: 2", Contagem.text);
        Motor.Quadros(60);
        Assert.Equal("Próximo em: 1", Contagem.text);
        Assert.Equal(0, avancos);
        Motor.Quadros(45);
        Assert.True(avancos > 0);
        int antes = avancos;
        // `OnSubmit` clicks forward once and `OnCancel` clicks back once, giving one more advance
        // and one back.
        tutorial.OnSubmit(null);
        tutorial.OnCancel(null);
        Assert.Equal((antes + 1, 1), (avancos, voltas));
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J32_CadaLicaoTemSuaRegraParaOQueAtingeOsGatilhos()
    {
        Tutorial("2-Disparar");
        // In lesson 2 the body on the target only resets the player; only the shot starts the
        // countdown and returns one round.
        Tocar("Alvo", Corpo);
        Reiniciado(true);
        Assert.False(Contagem.enabled);
        TiroNoAlvo(true, 1);

        Tutorial("3-Saltar");
        // In lesson 3 the body reaching the target both resets the player and starts the
        // countdown.
        Tocar("Alvo", Corpo);
        Reiniciado(true);
        Assert.True(Contagem.enabled);

        Tutorial("5-Escudo");
        // In lesson 5 a shot on the target neither counts nor returns ammo.
        TiroNoAlvo(false, 0);

        Tutorial("6-Ricochetear");
        TiroNoAlvo(true, 1);
        Tocar("Destruidor", Corpo);
        // In lesson 6 the fall does not advance at once; two frames later the player is gone and
        // the lesson advanced.
        Assert.Equal(0, avancos);
        Motor.Quadros(2);
        Assert.True(j1 == null && avancos > 0);

        Tutorial("Menu");
        Tocar("Alvo", Corpo);
        // In a scene with no lesson rules, the target does nothing.
        Reiniciado(false);
        Assert.False(Contagem.enabled);
        Assert.Empty(Motor.Excecoes);
    }

    /// <summary>J1's shot reaches the target: its director goes, the countdown starts or not, ammo comes back or not.</summary>
    private void TiroNoAlvo(bool conta, int devolvidos)
    {
        Collider tiro = Atirar(out GameObject diretor);
        GerenciarPersonagem personagem = j1.GetComponent<GerenciarPersonagem>();
        // Ammo is read after firing, so `devolvidos` counts only rounds returned by the hit.
        int municao = personagem.ProjeteisRemanescentes();
        Tocar("Alvo", tiro);
        Motor.Quadro();
        Assert.True(diretor == null && Contagem.enabled == conta);
        Assert.Equal(municao + devolvidos, personagem.ProjeteisRemanescentes());
    }

    [Fact]
    public void J33_EscudoDoJogadorLancaODisparoDaParedeUmaVez()
    {
        DiretorDisparos parede = null;
        GerenciarDisparo disparo = null;
        Tutorial("5-Escudo", () =>
        {
            parede = new GameObject("Parede").AddComponent<DiretorDisparos>();
            ArremessarTutorial arremesso = parede.gameObject.AddComponent<ArremessarTutorial>();
            arremesso.gerenteTutorial = tutorial;
            arremesso.escudoJogador = j1.transform.GetChild(0).Find("Escudo").gameObject;
            // The wall's shot is placed with the wall as director, away from the player.
            disparo = Prefabs.Colocar(Prefabs.Disparo(), "Disparo", parede.transform, new Vector3(5f, 1f, 0f)).GetComponent<GerenciarDisparo>();
        });
        Rigidbody[] metades = disparo.GetComponentsInChildren<Rigidbody>();
        Assert.Same(parede, disparo.diretor);
        Motor.Quadros(3);
        // Until the shield appears the shot's halves stay still, without gravity.
        Assert.All(metades, m => Assert.True(!m.useGravity && m.velocity == Vector3.zero));
        Assert.False(Contagem.enabled);
        Segurar("EspecialJ1", 2);
        Assert.True(j1.transform.GetChild(0).Find("Escudo").gameObject.activeSelf);
        for (int i = 0; i < 2; i++)
        {
            // After the shield the halves fall at x speed 8, and after 5 and then 10 more frames
            // they are still at 8, so the throw happens once.
            Assert.All(metades, m => Assert.True(m.useGravity && m.velocity.x == 8f));
            Motor.Quadros(5);
        }
        // The throw starts the lesson countdown.
        Assert.True(Contagem.enabled);
        Assert.Empty(Motor.Excecoes);
    }
}
