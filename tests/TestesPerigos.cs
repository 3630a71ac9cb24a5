/*
 * Drives the hazard components (snake, biting head, fish shoal, herons and stinging jellyfish)
 * through the test engine one frame at a time, and checks spawning, motion, sound, fading and
 * damage. Each test builds its scene through a helper that fills the component's public fields
 * inside the Cena callback, then steps Motor and asserts. Jogadores stores players in the field
 * alvos and Gatilho stores fighters in lutadores. Por, Abertura and Morder read those fields, so
 * they only work after the scene that filled them has been built. Every test ends by requiring
 * that no exception was logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TestesPerigos : TesteMotor
{
    /// <summary>
    /// The Principal child of each player made by Jogadores. Por moves one and activates its
    /// player, while Abertura moves the third without activating it.
    /// </summary>
    private Transform[] alvos;
    /// <summary>
    /// The two fighters made by the latest Gatilho call. Morder touches each with the trigger and
    /// then reads its life and velocity.
    /// </summary>
    private GameObject[] lutadores;

    [Fact]
    public void J24_CobraEsperaForaCruzaEVoltaMaior()
    {
        // The tail's skin sits 0.1 behind its pivot; the step is still its half width.
        ControlarCobra cobra = Cobra(c => c.caudaCobra.transform.GetChild(0).localPosition = new Vector3(-0.1f, 0f, 0f));
        AudioSource som = cobra.GetComponent<AudioSource>();
        // One frame lets ControlarCobra create Diretor and the three segments that the checks
        // below inspect.
        Motor.Quadro();
        Transform diretor = cobra.transform.Find("Diretor");
        Rigidbody rd = diretor.GetComponent<Rigidbody>();
        Transform[] s = Segmentos(cobra);
        Assert.Equal(new[] { "Cabeca", "Corpo (1)", "Cauda" }, s.Select(t => t.name));
        Vector3 f = diretor.right, inicio = diretor.position;
        Assert.True(s[0].position == inicio);
        // The start lies one unit beyond the background edge, behind the travel direction. Fundo
        // is 20 by 10, so the half extent is 10 along x and 5 along y. With f = (1,0,0) the
        // projection gives inicio.x = -11.
        Assert.Equal(-1f - (Mathf.Abs(f.x) > 0.5f ? 10f : 5f), inicio.x * f.x + inicio.y * f.y, 3);
        // The head hangs from the director's body and each later segment from the one before,
        // forming a chain that the director pulls.
        Assert.Same(rd, s[0].GetComponent<HingeJoint>().connectedBody);
        for (int i = 1; i < 3; i++)
        {
            Assert.Same(s[i - 1].GetComponent<Rigidbody>(), s[i].GetComponent<HingeJoint>().connectedBody);
            Assert.True(s[i].position == s[i - 1].position - f * 0.5f);
        }
        // After ten frames in total the sound is still silent. By thirty it plays, while the snake
        // still waits at its start with zero velocity.
        Motor.Quadros(9);
        Assert.False(som.isPlaying);
        Motor.Quadros(20);
        Assert.True(som.isPlaying && diretor.position == inicio && rd.velocity == Vector3.zero);
        // By frame 52 the wait is over. The director moves at the fixed linear speed 5 and turns
        // at 0.5, every segment shares f * 5, and the clip has switched to the sonsDentro entry.
        Motor.Quadros(22);
        Assert.Equal(5f, Vector3.Distance(Vector3.zero, rd.velocity), 4);
        Assert.Equal(0.5f, Mathf.Abs(rd.angularVelocity.z), 4);
        Assert.All(s, t => Assert.True(t.GetComponent<Rigidbody>().velocity == f * 5f));
        Assert.Equal("Dentro", som.clip.name);

        while (Cor(s[0]) > 0f && Time.fixedTime < 20f) Motor.Quadro();
        Assert.Equal(1f, Cor(s[2]));
        Assert.False(Dentro(s[0]));
        // Each time a new Diretor appears the snake has respawned. The loop records its segment
        // count and requires that no segment starts inside the play area.
        List<int> tamanhos = new List<int>();
        while (tamanhos.Count < 5 && Time.fixedTime < 60f)
        {
            Motor.Quadro();
            // While Find still returns the same director object, no respawn has happened.
            if (cobra.transform.Find("Diretor") == diretor) continue;
            diretor = cobra.transform.Find("Diretor");
            tamanhos.Add(Segmentos(cobra).Length);
            Assert.DoesNotContain(Segmentos(cobra), Dentro);
        }
        // Each return adds two segments, capped at ten: 3 at first, then 5, 7, 9, 10, 10.
        Assert.Equal(new[] { 5, 7, 9, 10, 10 }, tamanhos);
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J25_BocaDaCobraAbreComADistanciaDoJogadorMaisProximo()
    {
        // The head gets ControlarCabecaCobra with a Cranio whose first child, Mandibula, is the
        // damaging trigger. A root child is created before Cranio.
        ControlarCobra cobra = Cobra(c =>
        {
            c.personagens = Jogadores(3);
            ControlarCabecaCobra cabeca = c.cabecaCobra.AddComponent<ControlarCabecaCobra>();
            Motor.Criar("root", c.cabecaCobra.transform);
            cabeca.cabeca = Motor.Criar("Cranio", c.cabecaCobra.transform).transform;
            Gatilho(Motor.Criar("Mandibula", cabeca.cabeca));
            cabeca.distanciaSegura = 4f;
            cabeca.distanciaInsegura = 2f;
            cabeca.anguloDeAbertura = 30f;
            cabeca.dano = 2f;
            cabeca.forcaImpacto = 3f;
        });
        Motor.Quadros(2);
        Transform cranio = cobra.GetComponentInChildren<ControlarCabecaCobra>().cabeca;
        // At distance 3, halfway between distanciaSegura 4 and distanciaInsegura 2, the skull
        // turns half of 30 degrees (15). The jaw turns twice as far the other way, -30 stored as
        // 330. At 2 the values are 30 and 300, and beyond 4 both stay closed.
        Assert.Equal(new Vector2(15f, 330f), Abertura(cranio, false, 3f));
        Assert.Equal(new Vector2(30f, 300f), Abertura(cranio, false, 2f));
        Assert.Equal(new Vector2(0f, 0f), Abertura(cranio, false, 5f));
        // After fifty more frames, each fighter bitten by the jaw loses dano 2 once and gains a
        // push of 15 along the head segment's right axis.
        Motor.Quadros(50);
        Morder(cranio.GetChild(0).gameObject, 2f, cranio.parent.right * 15f);
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J26_PeixesSurgemSaltamESaoRepostos()
    {
        Adicionar_Peixes cardume = null;
        Cena("Mar", () =>
        {
            // Fish spawn every second up to three. Each fish has one fixed speed and a fixed 0.2
            // wait, so its jump time is predictable.
            cardume = new GameObject("Peixes").AddComponent<Adicionar_Peixes>();
            cardume.tempoIntervalo = 1f;
            cardume.numeroPeixes = 3;
            cardume.fundo = Fundo();
            cardume.personagens = Jogadores(3);
            GameObject peixe = cardume.peixe = Motor.CriarPrefab("Peixe");
            Peixe_Controlar controle = peixe.AddComponent<Peixe_Controlar>();
            controle.velocidadeMinima = controle.velocidadeMaxima = 1f;
            controle.tempoMinimo = controle.tempoMaximo = 0.2f;
            GameObject corpo = Motor.Criar("Corpo", peixe.transform);
            Rigidbody rb = corpo.AddComponent<Rigidbody>();
            rb.mass = 100f;
            rb.useGravity = false;
            Pintar(corpo);
            Peixe_Abocanhar boca = peixe.AddComponent<Peixe_Abocanhar>();
            boca.cabeca = Motor.Criar("Cabeca", corpo.transform).transform;
            Gatilho(Motor.Criar("Mandibula", boca.cabeca));
            boca.distanciaSegura = 4f;
            boca.distanciaInsegura = 2f;
            boca.anguloDeAbertura = 30f;
            boca.dano = 1f;
            boca.forcaImpacto = 2f;
        });
        // Counts the live fish by their controllers under the shoal object.
        Func<int> peixes = () => cardume.GetComponentsInChildren<Peixe_Controlar>().Length;
        // There is no fish during the first second; two frames later the first one exists.
        Motor.Segundos(1f);
        Assert.Equal(0, peixes());
        Motor.Quadros(2);
        Peixe_Controlar primeiro = cardume.GetComponentInChildren<Peixe_Controlar>();
        Rigidbody corpoPeixe = primeiro.GetComponentInChildren<Rigidbody>();
        Material pele = corpoPeixe.GetComponent<Renderer>().material;
        Vector3 p = primeiro.transform.position;
        // Spawn point: x within the middle half of the 20-wide background, y one unit below its
        // bottom edge at -5, z fixed at -0.3, and the body still without gravity.
        Assert.True(p.x >= -5f && p.x <= 5f && p.y == -6f && p.z == -0.3f && !corpoPeixe.useGravity);
        Transform cabeca = primeiro.GetComponent<Peixe_Abocanhar>().cabeca;
        // The fish's mouth follows the same opening rule as the snake's, but on the z Euler angle.
        Assert.Equal(new Vector2(15f, 330f), Abertura(cabeca, true, 3f));

        while (!corpoPeixe.useGravity && Time.fixedTime < 3f) Motor.Quadro();
        Assert.InRange(Time.fixedTime, 1.22f, 1.28f);
        // The jump velocity is 6.9 along the body's local up, plus gravity times 0.02 for the step
        // already simulated.
        Vector3 salto = corpoPeixe.rotation * new Vector3(0f, 6.9f, 0f) + Physics.gravity * 0.02f;
        Assert.True(Vector3.Distance(salto, corpoPeixe.velocity) < 1e-3f);
        // A bite costs each fighter dano 1 once and adds twice the fish's current velocity.
        Morder(cabeca.GetChild(0).gameObject, 1f, salto * 2f);
        Assert.Equal(1, peixes());
        while (primeiro != null && Time.fixedTime < 3f) Motor.Quadro();
        Assert.Equal(0f, pele.GetColor("_BaseColor").a);
        // A second fish spawned while the first faded. One more second brings three, and
        // numeroPeixes keeps the count at three afterwards.
        Assert.Equal(2, peixes());
        Motor.Segundos(1f);
        Assert.Equal(3, peixes());
        Motor.Segundos(3f);
        Assert.Equal(3, peixes());
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J27_GarcaEsperaVoaEVoltaEmOutraAltura()
    {
        // With espera 1 the heron waits exactly one second at each side.
        Adicionar_Garcas garcas = Garcas(1f);
        // The first heron appears only after tempoIntervalo 2, on the next frame, at local (8,0,0)
        // before it is placed.
        Motor.Segundos(2f);
        Assert.Equal(0, garcas.transform.childCount);
        Motor.Quadro();
        Transform garca = garcas.transform.GetChild(0);
        Assert.True(garca.localPosition == new Vector3(8f, 0f, 0f));
        Garca_Voar voo = garca.GetComponent<Garca_Voar>();
        AudioSource som = garca.GetComponent<AudioSource>();
        Rigidbody corpo = garca.GetComponent<Rigidbody>();
        Motor.Quadros(20);
        Vector3 inicio = garca.position;
        // The heron is placed at x = ±8 on the side that sentido names (true for positive x), at a
        // height between -3.5 and 2.5.
        Assert.True(Mathf.Abs(inicio.x) == 8f && inicio.x > 0f == voo.sentido && inicio.y >= -3.5f && inicio.y <= 2.5f);
        Assert.False(som.isPlaying);
        // The squawk starts a few frames later with a pitch in [0.8, 1.2]. The heron then stays
        // still, with the same pitch, until the wait ends.
        Motor.Quadros(10);
        float tom = som.pitch;
        Assert.True(som.isPlaying && tom >= 0.8f && tom <= 1.2f);
        Motor.Quadros(19);
        Assert.True(garca.position == inicio && corpo.velocity == Vector3.zero && som.pitch == tom);
        // It then flies toward the other side at speed 5, toward negative x when sentido is true.
        Motor.Quadros(3);
        bool sentido = voo.sentido;
        Assert.True(corpo.velocity == new Vector3(sentido ? -5f : 5f, 0f, 0f));

        // Records the foot tip's x before each step. The flight ends on the step where the tip
        // crosses the far background edge at ±10.
        float pe = 0f, antes = 0f;
        while (voo.sentido == sentido && Time.fixedTime < 10f)
        {
            antes = pe;
            pe = voo.pontaPeDireito.position.x;
            Motor.Quadro();
        }
        Assert.True(sentido ? antes > -10f && pe <= -10f : antes < 10f && pe >= 10f);
        // The heron lands at a new height in the same range, stops on the next frame, and after 52
        // frames more flies back the other way.
        Assert.True(garca.position.y != inicio.y && garca.position.y >= -3.5f && garca.position.y <= 2.5f);
        Motor.Quadro();
        Assert.True(corpo.velocity == Vector3.zero);
        Motor.Quadros(52);
        Assert.True(corpo.velocity == new Vector3(sentido ? 5f : -5f, 0f, 0f));
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J27_GarcaOlhaSuaveParaOJogadorMaisProximoAFrente()
    {
        // espera 100 keeps the heron waiting, so only the neck angle changes.
        Adicionar_Garcas garcas = Garcas(100f);
        Motor.Segundos(2f);
        Motor.Quadros(2);
        Transform garca = garcas.transform.GetChild(0), pescoco = garca.GetComponent<Garca_Olhar>().pescoco;
        Animator animador = garca.GetComponent<Animator>();
        // The heron faces -right, and the targets are placed from the neck along that direction.
        Vector3 frente = garca.right * -1f;
        // Player 0 is 2 ahead and 2 up (45 degrees, distance about 2.8). Player 1 is farther, 4
        // ahead and 4 down. alvos[2] is nearer still, but its player stays inactive and is
        // ignored.
        Por(0, pescoco.position + frente * 2f + Vector3.up * 2f);
        Por(1, pescoco.position + frente * 4f - Vector3.up * 4f);
        alvos[2].position = pescoco.position + frente;
        Motor.Quadro();
        // Angulo eases toward the target with tempoRotacaoCabeca 0.1: after one frame it lies
        // between 1 and 10, and after a second it reaches 45.
        Assert.InRange(animador.GetFloat("Angulo"), 1f, 10f);
        Motor.Segundos(1f);
        Assert.Equal(45f, animador.GetFloat("Angulo"), 1);
        // Player 0 moves behind the neck and player 1 is deactivated, so no active player is ahead
        // and Angulo eases back down to 0.
        Por(0, pescoco.position - frente * 2f);
        alvos[1].parent.gameObject.SetActive(false);
        Motor.Quadro();
        Assert.InRange(animador.GetFloat("Angulo"), 35f, 44f);
        Motor.Segundos(1f);
        Assert.Equal(0f, animador.GetFloat("Angulo"), 1);
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J28_PicadaDanificaCadaJogadorUmaVez()
    {
        GameObject ferrao = null;
        Cena("Recife", () =>
        {
            // The jellyfish has a Rigidbody and GerenciarPicada, and its Ferrao child is the
            // trigger. Gatilho also places the two fighters.
            GameObject agua = new GameObject("AguaViva");
            agua.AddComponent<Rigidbody>();
            GerenciarPicada picada = agua.AddComponent<GerenciarPicada>();
            picada.dano = 3f;
            picada.forcaImpacto = 0.5f;
            ferrao = Gatilho(Motor.Criar("Ferrao", agua.transform));
        });
        Motor.Quadros(10);
        // A non-player collider entering the sting must cause no error and no damage before the
        // real contacts.
        ferrao.SendMessage("OnTriggerEnter", new GameObject("Rocha").AddComponent<BoxCollider>());
        // Each fighter loses 3 once and is pushed along gravity scaled by 0.2 * 7 * 0.5, that is
        // 0.7 times gravity.
        Morder(ferrao, 3f, Physics.gravity * (0.2f * 7f * 0.5f));
        Assert.Empty(Motor.Excecoes);
    }

    // Each player touches with its main copy, its clone, its main copy again: one hit, one push.
    private void Morder(GameObject gatilho, float dano, Vector3 empurrao)
    {
        foreach (GameObject jogador in lutadores)
        {
            // The main copy's velocity is read before the contacts, so only the change they cause
            // is compared.
            Rigidbody principal = jogador.transform.GetChild(0).GetComponent<Rigidbody>();
            Vector3 antes = principal.velocity;
            for (int i = 0; i < 3; i++)
                gatilho.SendMessage("OnTriggerEnter", jogador.transform.GetChild(i % 2).GetComponent<Collider>());
            // Every fighter starts at life 10, so it must end exactly one dano lower however many
            // contacts it had.
            Assert.Equal(10f - dano, jogador.GetComponent<GerenciarPersonagem>().vida, 4);
            Assert.True(Vector3.Distance(principal.velocity - antes, empurrao) < 1e-3f);
        }
    }

    // A damaging trigger, with the game's players placed in the scene being built.
    private GameObject Gatilho(GameObject gatilho)
    {
        // The collider must be a trigger for OnTriggerEnter to apply, and DanificarInimigos sits
        // beside it.
        gatilho.AddComponent<BoxCollider>().isTrigger = true;
        gatilho.AddComponent<DanificarInimigos>();
        GameObject disparo = Prefabs.Disparo(), diretor = Prefabs.Diretor();
        Transform pai = new GameObject("Personagens").transform;
        // Places players J1 and J2 at the origin under a Personagens parent. This replaces
        // lutadores, so Morder uses the fighters of the latest scene.
        lutadores = new[] { "J1", "J2" }.Select(t => Prefabs.Colocar(Prefabs.Jogador(t, disparo, diretor), t, pai, Vector3.zero)).ToArray();
        return gatilho;
    }

    // The mouth's opening (head, jaw) one step after the nearest active player is put at that distance.
    private Vector2 Abertura(Transform cabeca, bool z, float distancia)
    {
        Transform boca = cabeca.GetChild(0);
        // dentro points from the mouth toward the world origin, and each player is placed along
        // that line at its chosen distance.
        Vector3 dentro = -boca.position;
        dentro.Normalize();
        Por(0, boca.position + dentro * distancia);
        // Player 1 at 6 is beyond distanciaSegura, and alvos[2] at 1 stays on an inactive player.
        // Player 0 therefore decides the opening whenever it is within 6.
        Por(1, boca.position + dentro * 6f);
        alvos[2].position = boca.position + dentro;
        Motor.Quadro();
        Vector3 c = cabeca.localEulerAngles, m = boca.localEulerAngles;
        // Rounds to two decimals so that small float error in the Euler angles still matches the
        // exact expected values.
        return new Vector2(MathF.Round(z ? c.z : c.x, 2), MathF.Round(z ? m.z : m.x, 2));
    }

    private void Por(int i, Vector3 posicao)
    {
        alvos[i].position = posicao;
        // Activating the parent makes this player count again; moving it alone does not.
        alvos[i].parent.gameObject.SetActive(true);
    }

    // Players as far as the hazards look at them (a parent and its first copy); inactive until placed.
    private Transform Jogadores(int n)
    {
        Transform jogadores = new GameObject("Jogadores").transform;
        // alvos is replaced, so Por and Abertura reach only the players of the most recent call.
        alvos = new Transform[n];
        for (int i = 0; i < n; i++)
        {
            GameObject jogador = Motor.Criar("J" + (i + 1), jogadores);
            alvos[i] = Motor.Criar("Principal", jogador.transform).transform;
            // Players start inactive, so none of them counts until Por places it.
            jogador.SetActive(false);
        }
        return jogadores;
    }

    private static Transform Fundo()
    {
        Transform fundo = new GameObject("Fundo").transform;
        // 20 by 10, so the area has edges at x = ±10 and y = ±5, which the position checks and
        // Dentro rely on.
        fundo.localScale = new Vector3(20f, 10f, 1f);
        return fundo;
    }

    private static Transform Marco(string nome, Transform pai, float x, float y)
    {
        // A marker child at local (x, y, 0), used for the heron's foot tip and neck.
        Transform marco = Motor.Criar(nome, pai).transform;
        marco.localPosition = new Vector3(x, y, 0f);
        return marco;
    }

    /// <summary>
    /// A white _BaseColor starts the alpha at 1, so fading can be read through Cor.
    /// </summary>
    private static void Pintar(GameObject g) => g.AddComponent<MeshRenderer>().material.SetColor("_BaseColor", Color.white);

    /// <summary>
    /// Returns the alpha of the first renderer on t or below it, which for the head and tail is the
    /// Pele child.
    /// </summary>
    private static float Cor(Transform t) => t.GetComponentInChildren<Renderer>().material.GetColor("_BaseColor").a;

    /// <summary>
    /// Inside the play area with a 0.5 margin beyond the 10 by 5 half extents.
    /// </summary>
    private static bool Dentro(Transform t) => Mathf.Abs(t.position.x) < 10.5f && Mathf.Abs(t.position.y) < 5.5f;

    /// <summary>
    /// Only segments carry a HingeJoint, so the director is left out, and the order follows the
    /// hierarchy.
    /// </summary>
    private static Transform[] Segmentos(ControlarCobra cobra) =>
        cobra.GetComponentsInChildren<HingeJoint>().Select(j => j.transform).ToArray();

    // A snake segment prefab: body, hinge, and a renderer (base colour white) on itself or on a child.
    private static GameObject Peca(string nome, bool noFilho)
    {
        // noFilho puts the renderer on a Pele child, so a test can move the skin apart from the
        // pivot, as J24 does with the tail.
        GameObject peca = Motor.CriarPrefab(nome);
        peca.AddComponent<Rigidbody>().useGravity = false;
        peca.AddComponent<HingeJoint>();
        Pintar(noFilho ? Motor.Criar("Pele", peca.transform) : peca);
        return peca;
    }

    private static ControlarCobra Cobra(Action<ControlarCobra> montar = null)
    {
        ControlarCobra cobra = null;
        // Fields are set inside the Cena callback, before the snake runs. montar goes last and can
        // override any of them.
        Cena("Pantano", () =>
        {
            cobra = new GameObject("Cobras").AddComponent<ControlarCobra>();
            AudioClip vindo = Prefabs.Som("Vindo");
            // The AudioSource starts on the Vindo clip; J24 later expects the Dentro clip.
            cobra.gameObject.AddComponent<AudioSource>().clip = vindo;
            cobra.sonsVindo.Add(vindo);
            cobra.sonsDentro.Add(Prefabs.Som("Dentro"));
            cobra.fundo = Fundo();
            cobra.diretorCobra = Motor.CriarPrefab("Diretor");
            cobra.diretorCobra.AddComponent<Rigidbody>().useGravity = false;
            cobra.cabecaCobra = Peca("Cabeca", true);
            cobra.corpoCobra = Peca("Corpo", false);
            cobra.caudaCobra = Peca("Cauda", true);
            // Minimum and maximum are equal, so speeds and waits are fixed and the frame counts in
            // J24 stay exact.
            cobra.velocidadeLinearMinima = cobra.velocidadeLinearMaxima = 5f;
            cobra.velocidadeAngularMinima = cobra.velocidadeAngularMaxima = 0.5f;
            cobra.tempoMinimo = cobra.tempoMaximo = 1f;
            montar?.Invoke(cobra);
        });
        return cobra;
    }

    private Adicionar_Garcas Garcas(float espera)
    {
        Adicionar_Garcas garcas = null;
        Cena("Lago", () =>
        {
            garcas = new GameObject("Garcas").AddComponent<Adicionar_Garcas>();
            // A heron comes every 2 s, and both scenery sides share one 20 by 10 background.
            garcas.tempoIntervalo = 2f;
            garcas.personagens = Jogadores(3);
            garcas.cenarioEsquerda = garcas.cenarioDireita = Fundo();
            GameObject garca = garcas.garca = Motor.CriarPrefab("Garca");
            garca.AddComponent<Rigidbody>().useGravity = false;
            garca.AddComponent<AudioSource>().clip = Prefabs.Som("Grasnar");
            garca.AddComponent<Animator>();
            Garca_Voar voo = garca.AddComponent<Garca_Voar>();
            voo.velocidade = 5f;
            voo.tempoMinimo = voo.tempoMaximo = espera;
            // Puts the foot tip at (1, -1) and the neck at (-1, 1) in the heron's local space.
            voo.pontaPeDireito = Marco("PePonta", garca.transform, 1f, -1f);
            Garca_Olhar olhar = garca.AddComponent<Garca_Olhar>();
            olhar.pescoco = Marco("Pescoco", garca.transform, -1f, 1f);
            olhar.tempoRotacaoCabeca = 0.1f;
        });
        return garcas;
    }
}
