/*
 * Tests player movement, aiming, shooting, dashing, shield and death in the "Planeta" match scene,
 * stepped with Motor or a Hospedeiro. Partida lets a test change each child copy of J1 before the
 * match runs, then returns J1; child 0 is the copy the tests drive. Contacts are faked by sending
 * OnCollisionEnter or OnCollisionExit with a Collision whose object and normal the test picks.
 * Speeds are checked against one step of gravity, G, and a drag of 0.93 per step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.U2D.Animation;
using UnityEngine.SceneManagement;
using Xunit;

public class TestesLuta : TesteMotor
{
    /// <summary>
    /// The vertical speed gravity removes in one 0.02 s step, 0.1962. A jump of 5 reads 5 - G one
    /// step later and 5 - 21G after twenty more.
    /// </summary>
    const float G = 9.81f * 0.02f;

    /// <summary>The match scene; `variante` adds to J1's copies what the scene's prefab variant holds.</summary>
    static GameObject Partida(Action<Transform> variante = null, Action extra = null)
    {
        Cena("Planeta", () =>
        {
            Cenas.Partida("Planeta");
            // extra runs before variante, right after the scene's players exist, so it can add
            // objects such as another player.
            extra?.Invoke();
            foreach (Transform c in Filhos(GameObject.Find("J1").transform)) variante?.Invoke(c);
        });
        return GameObject.Find("J1");
    }

    /// <summary>
    /// m is "Enter" or "Exit". n is the contact normal: up for the floor, left for a wall, down for
    /// a ceiling.
    /// </summary>
    static void Tocar(Transform p, string m, GameObject o, Vector3 n) => p.gameObject.SendMessage("OnCollision" + m, new Collision(o, n));

    /// <summary>
    /// Adds J1's suffix, so "Pular" drives the "PularJ1" button.
    /// </summary>
    static void Botao(string b, bool v) => Input.DefinirBotao(b + "J1", v);

    [Fact]
    public void J15_CorrePulaDoChaoEDaParedeNuncaDoTeto()
    {
        // Only forcaSaltoHorizontal changes, to 2, which the wall jump uses.
        Transform p = Partida(c => c.GetComponent<Mover>().forcaSaltoHorizontal = 2f).transform.GetChild(0);
        Rigidbody c = p.GetComponent<Rigidbody>();
        Animator a = p.GetComponent<Animator>();
        Input.DefinirEixo("HorizontalJ1", 1f);
        Motor.Quadros(2);
        Assert.Equal(1f, c.velocity.x, 3);
        Motor.Quadro();
        // 1 × 0.93 + 1 = 1.93. Two frames later the speed is held at 3.5. There is no floor yet,
        // so the animator shows No Ar and not Correndo.
        Assert.Equal(1.93f, c.velocity.x, 3);
        Motor.Quadros(2);
        Assert.Equal(3.5f, c.velocity.x, 3);
        Assert.True(a.GetBool("No Ar"));
        Assert.False(a.GetBool("Correndo"));

        GameObject chao = GameObject.Find("Chao");
        // After a floor contact and the jump button, one step later y is 5 - G and the animator
        // shows Correndo.
        Tocar(p, "Enter", chao, Vector3.up);
        Botao("Pular", true);
        Motor.Quadros(2);
        Assert.Equal(5f - G, c.velocity.y, 3);
        Assert.True(a.GetBool("Correndo"));
        Assert.False(a.GetBool("No Ar"));
        Input.DefinirEixo("HorizontalJ1", -1f);
        Motor.Quadros(20); // held on the same contact, below half the jump speed: no second jump
        Assert.Equal(5f - 21 * G, c.velocity.y, 3);
        Assert.Equal(-3.5f, c.velocity.x, 3);

        Botao("Pular", false);
        Input.DefinirEixo("HorizontalJ1", 0f);
        Tocar(p, "Enter", chao, Vector3.up); // a second contact with the same name: one exit keeps the floor
        Tocar(p, "Exit", chao, Vector3.up);
        Motor.Quadro();
        Assert.False(a.GetBool("No Ar"));
        Tocar(p, "Exit", chao, Vector3.up);
        Motor.Quadro();
        Assert.True(a.GetBool("No Ar"));
        Assert.False(a.GetBool("Correndo"));

        GameObject parede = new GameObject("Parede"), teto = new GameObject("Teto");
        c.velocity = Vector3.zero; // the wall stops the body
        Tocar(p, "Enter", parede, Vector3.left);
        Botao("Pular", true);
        Motor.Quadros(2);
        Assert.Equal(-2f * 0.93f, c.velocity.x, 3); // -forcaSaltoHorizontal under one step of drag
        Assert.Equal(5f - G, c.velocity.y, 3);
        Assert.True(a.GetBool("Deslizando"));

        Tocar(p, "Exit", parede, Vector3.left);
        // A contact whose normal points down gives no jump even with Pular held, so twenty frames
        // take the same 20 G.
        Tocar(p, "Enter", teto, Vector3.down);
        Motor.Quadros(20);
        Assert.Equal(5f - 21 * G, c.velocity.y, 3);
        Assert.False(a.GetBool("Deslizando"));
        Assert.False(a.GetBool("No Ar"));
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J15_J16_SemEtiquetaOControleSoltoParaDeCorrerPularEMirar()
    {
        GameObject j1 = Partida(c => c.tag = "Untagged"); // as the intro clips' characters
        Transform p = j1.transform.GetChild(0);
        Rigidbody c = p.GetComponent<Rigidbody>();
        Controle controle = j1.GetComponent<Controle>();
        controle.horizontal = 1f;
        controle.vertical = 0.5f;
        // Controle is set directly here, since an untagged copy does not read the J1 input.
        Motor.Quadros(2);
        controle.horizontal = -1f;
        controle.vertical = 0f;
        Motor.Quadros(2);
        // After a right input and then a left one, the asserts require y rotation 0 and Angulo 0.
        Assert.Equal(0f, p.localEulerAngles.y, 2);
        Assert.Equal(0f, p.GetComponent<Animator>().GetFloat("Angulo"));
        controle.horizontal = 0f;
        Motor.Quadro();
        float vx = c.velocity.x;
        Motor.Quadro();
        // With horizontal 0 the speed only decays, by 0.93 each step.
        Assert.Equal(vx * 0.93f, c.velocity.x, 3);

        GameObject chao = GameObject.Find("Chao");
        Tocar(p, "Enter", chao, Vector3.up);
        // Setting pular once on the floor gives the usual 5 - G.
        controle.pular = true;
        Motor.Quadros(2);
        Assert.Equal(5f - G, c.velocity.y, 3);
        controle.pular = false;
        Tocar(p, "Exit", chao, Vector3.up);
        Motor.Quadro();
        Tocar(p, "Enter", chao, Vector3.up); // lands again with the button released: no jump
        c.velocity = Vector3.zero;
        Motor.Quadros(2);
        Assert.True(c.velocity.y <= 0f);
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J16_OlharViraMiraEMostraAVida()
    {
        GameObject j1 = Partida();
        Transform p = j1.transform.GetChild(0), barra = p.Find("Vida");
        GerenciarPersonagem g = j1.GetComponent<GerenciarPersonagem>();
        Input.DefinirEixo("HorizontalJ1", 1f);
        Input.DefinirEixo("VerticalJ1", 0.5f);
        Motor.Quadros(2);
        // Right and up turn the copy and its health bar 180 degrees about y and set Angulo to 45.
        Assert.Equal(180f, p.localEulerAngles.y, 2);
        Assert.Equal(180f, barra.localEulerAngles.y, 2);
        Assert.Equal(45f, p.GetComponent<Animator>().GetFloat("Angulo"), 3);
        Input.DefinirEixo("HorizontalJ1", 0f);
        // Zero horizontal keeps the last facing.
        Motor.Quadro();
        Assert.Equal(180f, p.localEulerAngles.y, 2);
        Input.DefinirEixo("HorizontalJ1", -1f);
        // Left turns both back to identity.
        Motor.Quadro();
        Assert.True(p.localRotation == Quaternion.identity && barra.localRotation == Quaternion.identity);

        Material m = barra.GetComponent<SpriteRenderer>().material;
        Assert.Equal(1f, m.GetFloat("_Progresso"), 4);
        // The bar shows health over 10: 6 damage leaves 4, giving 0.4; 4 more leaves 0 and the bar
        // is hidden.
        g.Danificar(6f);
        Motor.Quadro();
        Assert.Equal(0.4f, m.GetFloat("_Progresso"), 4);
        g.Danificar(4f);
        Motor.Quadro();
        Assert.False(barra.gameObject.activeSelf);
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J17_DisparaDeCadaPontaGastaMunicaoERearma()
    {
        GameObject j1 = Partida(c =>
        {
            Disparar d = c.GetComponent<Disparar>();
            // Each copy fires label "3" and gets a second muzzle at 45 degrees, so one press fires
            // two shots per copy.
            d.cor = "3";
            Transform ponta = Motor.Criar("PontaArma2", c).transform;
            ponta.localPosition = new Vector3(-0.5f, 1f, 0f);
            ponta.localRotation = Quaternion.Euler(0f, 0f, 45f);
            d.projeteisAtuais.Add(ponta);
        });
        Transform p = j1.transform.GetChild(0);
        Animator a = p.GetComponent<Animator>();
        GerenciarPersonagem g = j1.GetComponent<GerenciarPersonagem>();
        GameObject[] pontas = p.GetComponent<Disparar>().projeteisAtuais.ConvertAll(t => t.gameObject).ToArray();
        Hospedeiro jogo = new Hospedeiro();
        Input.DefinirEixo("HorizontalJ1", -1f);
        // Six frames running left bring the body to the 3.5 run speed before firing.
        jogo.Quadros(6);
        Botao("Disparar", true);
        jogo.Quadros(5); // fires on the second frame, then held
        GameObject[] tiros = GameObject.FindGameObjectsWithTag("Disparo");
        // Four Disparo objects: two muzzles on each of the two copies.
        Assert.Equal(4, tiros.Length);
        Assert.Equal(3, g.ProjeteisRemanescentes()); // the main copy's shots made the directors
        // Shots 0 and 2 share a director; one half is on layer 10 and the other on 9.
        Assert.Equal("Diretor(Clone)", tiros[0].transform.parent.parent.name);
        Assert.Same(tiros[0].transform.parent.parent, tiros[2].transform.parent.parent);
        Assert.Equal(10, tiros[0].layer);
        Assert.Equal(9, tiros[2].layer);
        Assert.Equal("3", tiros[0].GetComponent<SpriteResolver>().GetLabel());
        Vector3 v0 = tiros[0].GetComponent<Rigidbody>().velocity, v1 = tiros[1].GetComponent<Rigidbody>().velocity;
        // Speed 10 along the muzzle plus the body's -3.5: the straight shot gives -13.5, and the
        // 45-degree one gives -3.5 - 7.0711 across and 7.0711 up (10 × cos 45).
        Assert.Equal(-3.5f - 10f, v0.x, 3);
        Assert.Equal(0f, v0.y, 3);
        Assert.Equal(-3.5f - 7.0711f, v1.x, 3);
        Assert.Equal(7.0711f, v1.y, 3);
        // While the button is held, Armado is 0 and both muzzles are hidden.
        Assert.Equal(0f, a.GetFloat("Armado"));
        Assert.False(pontas[0].activeSelf || pontas[1].activeSelf);

        Botao("Disparar", false);
        jogo.Quadros(2);
        // Two frames after release, Armado is 1 and both muzzles are shown again.
        Assert.Equal(1f, a.GetFloat("Armado"));
        Assert.True(pontas[0].activeSelf && pontas[1].activeSelf);
        Apertar(jogo);
        // Shots go 3, 1, 0: with one left only the first muzzle fires. The Disparo count goes 4,
        // 8, 10 and stays at 10 once none are left, with Armado 0.
        Assert.Equal(1, g.ProjeteisRemanescentes());
        Assert.True(pontas[0].activeSelf);
        Assert.False(pontas[1].activeSelf);
        Apertar(jogo);
        Assert.Equal(0, g.ProjeteisRemanescentes());
        Assert.Equal(10, GameObject.FindGameObjectsWithTag("Disparo").Length);
        Assert.False(pontas[0].activeSelf);
        Apertar(jogo);
        Assert.Equal(10, GameObject.FindGameObjectsWithTag("Disparo").Length);
        Assert.Equal(0f, a.GetFloat("Armado"));

        // The first of two open directors lost its half (picked up): the director that a shot
        // completes is the one dropped, so the next shot pairs with the one still open.
        Rigidbody Tiro() => UnityEngine.Object.Instantiate(p.GetComponent<Disparar>().projetil).GetComponentInChildren<Rigidbody>();
        // Shots made straight from the projectile, outside the input path.
        Rigidbody a0 = Tiro(), b0 = Tiro(), c0 = Tiro();
        g.DispararProjeteis(new List<Rigidbody> { a0, Tiro() });
        // Destroy takes effect at the end of the frame, so a frame runs before the next call.
        UnityEngine.Object.Destroy(a0.transform.parent.gameObject);
        Motor.Quadro();
        g.DispararProjeteis(new List<Rigidbody> { b0, Tiro() });
        g.DispararProjeteis(new List<Rigidbody> { c0 });
        Assert.Same(b0.transform.parent.parent, c0.transform.parent.parent);
        Assert.Empty(Motor.Excecoes);
    }

    /// <summary>
    /// Two frames down, then two up: the shot fires on the second frame, and the release frames let
    /// the muzzles rearm before the next press.
    /// </summary>
    static void Apertar(Hospedeiro jogo)
    {
        Botao("Disparar", true);
        jogo.Quadros(2);
        Botao("Disparar", false);
        jogo.Quadros(2);
    }

    [Fact]
    public void J19_DashNoAnguloSemGravidadeComRastroEBloqueio()
    {
        Transform p = Partida(c =>
        {
            Dash d = c.gameObject.AddComponent<Dash>();
            // The dash lasts 0.1 s and locks for 0.3 s, with speed 10 and vertical factor 0.5. The
            // trail starts disabled.
            d.duracaoDash = 0.1f;
            d.duracaoBloqueio = 0.3f;
            d.forcaDash = 10f;
            d.fatorVertical = 0.5f;
            Motor.Criar("Rastro", c).AddComponent<TrailRenderer>().enabled = false;
        }).transform.GetChild(0);
        Rigidbody c = p.GetComponent<Rigidbody>();
        Animator a = p.GetComponent<Animator>();
        TrailRenderer r = p.GetComponentInChildren<TrailRenderer>();
        Motor.Quadro();
        Botao("Especial", true);
        Motor.Quadros(4);
        // With no aim input the dash goes the facing way, left at 10 and flat, with gravity off
        // and the trail and Dash flag on.
        Assert.Equal(-10f, c.velocity.x, 3);
        Assert.Equal(0f, c.velocity.y, 3);
        Assert.False(c.useGravity);
        Assert.True(r.enabled && a.GetBool("Dash"));
        // Five frames later the dash is over, and gravity, trail and flag are restored.
        Motor.Quadros(5);
        Assert.True(c.useGravity);
        Assert.False(r.enabled || a.GetBool("Dash"));
        Motor.Quadros(30); // held past duracaoBloqueio: no second dash
        Assert.False(a.GetBool("Dash"));

        Botao("Especial", false);
        Input.DefinirEixo("HorizontalJ1", 1f);
        Input.DefinirEixo("VerticalJ1", 0.5f);
        Motor.Quadros(2);
        // Aiming right and up at 45 degrees: 10 × cos 45 = 7.0711 across, and 10 × sin 45 × 0.5 =
        // 3.5355 up.
        Botao("Especial", true);
        Motor.Quadros(2);
        Assert.Equal(7.0711f, c.velocity.x, 3); // facing right, 45 degrees
        Assert.Equal(3.5355f, c.velocity.y, 3); // up scaled by fatorVertical
        Botao("Especial", false);
        Motor.Quadro();
        // A fresh press inside the lock gives no dash for 10 frames, then the dash comes after the
        // lock ends, unlike the button held since the first dash.
        Botao("Especial", true);
        Motor.Quadros(10);
        Assert.False(a.GetBool("Dash"));
        Motor.Quadros(10);
        Assert.True(a.GetBool("Dash"));
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J20_EscudoProtegeEsperaEDefleteNoTomDoJogador()
    {
        GameObject j1 = Partida(c =>
        {
            GameObject e = c.Find("Escudo").gameObject;
            e.AddComponent<Defletir>();
            e.AddComponent<AudioSource>().clip = Prefabs.Som("Defletir");
        });
        Transform p = j1.transform.GetChild(0);
        GameObject escudo = p.Find("Escudo").gameObject;
        GerenciarPersonagem g = j1.GetComponent<GerenciarPersonagem>();
        Rigidbody c = p.GetComponent<Rigidbody>();
        Motor.Quadro();
        Botao("Especial", true);
        Motor.Quadros(2);
        Assert.True(escudo.activeSelf);
        Vector3 v = c.velocity;
        // With the shield up, 5 damage and a push of (9, 9) change neither health, still 10, nor
        // speed.
        g.Danificar(5f);
        g.Empurrar(new Vector3(9f, 9f, 0f));
        Assert.Equal(10f, g.vida);
        Assert.Equal(v, c.velocity);
        // Firing is blocked while the shield is up: three frames of Disparar leave no Disparo.
        Botao("Disparar", true);
        Motor.Quadros(3);
        Botao("Disparar", false);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Disparo"));

        Rigidbody cabeca = UnityEngine.Object.Instantiate(Prefabs.Disparo()).transform.GetChild(0).GetComponent<Rigidbody>();
        Collider colisor = cabeca.transform.Find("Colisor").GetComponent<Collider>();
        Rigidbody outro = GameObject.Find("J2").transform.GetChild(0).GetComponent<Rigidbody>();
        Vector3 vOutro = outro.velocity;
        cabeca.velocity = new Vector3(3f, 1f, 0f);
        // A shot head entering the shield has its velocity reversed, from (3, 1) to (-3, -1). J2's
        // body entering is left as it was.
        escudo.SendMessage("OnTriggerEnter", colisor);
        Assert.Equal(new Vector3(-3f, -1f, 0f), cabeca.velocity);
        escudo.SendMessage("OnTriggerEnter", outro.GetComponent<Collider>());
        Assert.Equal(vOutro, outro.velocity);
        escudo.SendMessage("OnTriggerEnter", colisor);
        Assert.Equal(new Vector3(3f, 1f, 0f), cabeca.velocity);
        AudioSource som = escudo.GetComponent<AudioSource>();
        Assert.True(som.isPlaying);
        Assert.NotEqual(1f, som.pitch); // the second deflection plays at the pitch the player drew after the first
        Assert.Equal(g.PegarPitch(), som.pitch);

        // The shield is still up after 40 frames and down by 55 more. After that, 1 damage lands,
        // leaving 9.
        Motor.Quadros(40);
        Assert.True(escudo.activeSelf);
        Motor.Quadros(15);
        Assert.False(escudo.activeSelf);
        g.Danificar(1f);
        Assert.Equal(9f, g.vida);
        Motor.Quadros(120); // the wait is over but the button is still held
        Assert.False(escudo.activeSelf);
        // Only a release followed by a new press brings the shield back.
        Botao("Especial", false);
        Motor.Quadro();
        Botao("Especial", true);
        Motor.Quadros(2);
        Assert.True(escudo.activeSelf);
        Assert.Empty(Motor.Excecoes);
    }

    /// <summary>The ragdoll variant: limbs under the torso and an eyelid on the head.</summary>
    static void Boneco(Transform c)
    {
        Ragdoll r = c.gameObject.AddComponent<Ragdoll>();
        GameObject Parte(string nome, GameObject pai) => Motor.Criar(nome, pai.transform);
        // Parts come from the copy's "root/torso" and its "head". Arms and legs hang directly
        // under the torso, with forearms and feet under them.
        r.tronco = c.Find("root/torso").gameObject;
        r.cabeca = r.tronco.transform.Find("head").gameObject;
        r.palpebra = Parte("Palpebra", r.cabeca);
        r.palpebra.SetActive(false);
        r.anteBracoEsq = Parte("AnteBracoEsq", r.bracoEsq = Parte("BracoEsq", r.tronco));
        r.anteBracoDir = Parte("AnteBracoDir", r.bracoDir = Parte("BracoDir", r.tronco));
        r.peEsq = Parte("PeEsq", r.pernaEsq = Parte("PernaEsq", r.tronco));
        r.peDir = Parte("PeDir", r.pernaDir = Parte("PernaDir", r.tronco));
    }

    [Fact]
    public void J21_MorteViraRagdollOuAnimacaoEAPartidaOuveUmaVez()
    {
        // Finalizar is registered so that the match end can load it.
        Motor.RegistrarCena("Finalizar", Cenas.Finalizar);
        // A third player, J3, is placed under Personagens, so one death does not end the match.
        GameObject j1 = Partida(Boneco, () => Prefabs.Colocar(Prefabs.Jogador("J3", Prefabs.Disparo(), Prefabs.Diretor()),
            "J3", GameObject.Find("Personagens").transform, Vector3.zero));
        Transform p = j1.transform.GetChild(0), q = GameObject.Find("J2").transform.GetChild(0);
        Ragdoll r = p.GetComponent<Ragdoll>();
        Motor.Quadro();
        j1.GetComponent<GerenciarPersonagem>().Danificar(10f);
        Motor.Quadro();
        // Each copy drops its held shot on its own layer before turning to layer 0.
        Assert.Equal(new[] { 9, 10 }, GameObject.FindGameObjectsWithTag("Disparo").Select(d => d.layer).OrderBy(c => c));
        // With the ragdoll on, the animator is off and the eyelid is shown. Both copies are on
        // layer 0 and rotation about z is free, with no hinge on the body itself.
        Assert.True(r.enabled);
        Assert.False(p.GetComponent<Animator>().enabled);
        Assert.True(r.palpebra.activeSelf);
        Assert.Equal(0, p.gameObject.layer);
        Assert.Equal(0, j1.transform.GetChild(1).gameObject.layer);
        Assert.Equal(0, (int)(p.GetComponent<Rigidbody>().constraints & RigidbodyConstraints.FreezeRotationZ));
        Assert.Null(p.GetComponent<HingeJoint>());
        // Each part hinges to its parent's rigidbody: torso and head at ±90, arms and forearms at
        // ±180, legs from -30 to 100, feet from -45 to 75.
        var juntas = new (GameObject parte, GameObject ligada, float min, float max)[]
        {
            (r.tronco, p.gameObject, -90, 90), (r.cabeca, r.tronco, -90, 90),
            (r.bracoEsq, r.tronco, -180, 180), (r.anteBracoEsq, r.bracoEsq, -180, 180),
            (r.bracoDir, r.tronco, -180, 180), (r.anteBracoDir, r.bracoDir, -180, 180),
            (r.pernaEsq, r.tronco, -30, 100), (r.peEsq, r.pernaEsq, -45, 75),
            (r.pernaDir, r.tronco, -30, 100), (r.peDir, r.pernaDir, -45, 75),
        };
        foreach (var (parte, ligada, min, max) in juntas)
        {
            HingeJoint h = parte.GetComponent<HingeJoint>();
            Assert.Same(ligada.GetComponent<Rigidbody>(), h.connectedBody);
            Assert.Equal((min, max), (h.limits.min, h.limits.max));
        }
        Motor.Quadros(75); // one player of three died: the match goes on
        Assert.Equal("Planeta", SceneManager.GetActiveScene().name);

        // J2 has no ragdoll, so death plays Morrendo. The body goes to layer 0 while the muzzle
        // keeps 10, and X rotation is frozen while Z is free.
        q.parent.GetComponent<GerenciarPersonagem>().Danificar(10f);
        Motor.Quadro();
        Assert.True(q.GetComponent<Animator>().GetBool("Morrendo"));
        Assert.Equal(0, q.gameObject.layer);
        Assert.Equal(10, q.Find("PontaArma").gameObject.layer);
        RigidbodyConstraints t = q.GetComponent<Rigidbody>().constraints;
        Assert.Equal(RigidbodyConstraints.FreezeRotationX, t & (RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ));
        // Still on layer 0 45 frames after the death.
        Motor.Quadros(45);
        Assert.Equal(0, q.gameObject.layer);
        Motor.Quadros(10); // a second later: layer back, and the match ends
        Assert.Equal(Prefabs.CamadaPrincipal, q.gameObject.layer);
        Assert.Equal("Finalizar", SceneManager.GetActiveScene().name);
        Motor.Quadro();
        // One frame after Finalizar loads, no ragdoll part answers with a HingeJoint or a
        // Rigidbody; the ?? lets one assert cover both.
        foreach (var (parte, _, _, _) in juntas)
            Assert.Null(parte.GetComponent<HingeJoint>() ?? (Component)parte.GetComponent<Rigidbody>());
        Assert.Empty(Motor.Excecoes);
    }
}
