/*
 * Drives the shooting mechanics frame by frame through a Hospedeiro host and checks shots, arm
 * recoil, pickup, portals and effects by finding scene objects by name. Each test builds its scene
 * inside Cena, then steps frames with jogo (or Motor in the effects test) and presses buttons
 * through Input. Asserts read transforms, rigidbodies, ammo and components. A fired shot appears
 * as a "Diretor(Clone)" holding two halves, child 0 and child 1. The tests send trigger and
 * collision messages straight to the colliders under each half's "Cabeca". Every test ends by
 * requiring that Motor.Excecoes stayed empty.
 */
using UnityEngine;
using UnityEngine.Experimental.U2D.Animation;
using Xunit;

public class TestesDisparos : TesteMotor
{
    /// <summary>
    /// One host per test-class instance; Apertar and the shooting tests step frames through it,
    /// while the camera and effects test steps Motor directly.
    /// </summary>
    private readonly Hospedeiro jogo = new Hospedeiro();

    /// <summary>
    /// Finds an active object by its exact name; GameObject.Find gives null for a missing or
    /// inactive one, and the .transform access then throws.
    /// </summary>
    private static Transform T(string nome) => GameObject.Find(nome).transform;

    /// <summary>
    /// Resolves a child by relative path, such as "Ponta" or "Colisor" under a shot head, and
    /// returns its Collider for use as a trigger message argument.
    /// </summary>
    private static Collider C(Transform t, string caminho) => t.Find(caminho).GetComponent<Collider>();

    /// <summary>
    /// Remaining shots of player J1: the asserts expect 5 with nothing out and 4 with one shot
    /// away.
    /// </summary>
    private static int Municao() => GameObject.Find("J1").GetComponent<GerenciarPersonagem>().ProjeteisRemanescentes();

    /// <summary>
    /// A press lasts exactly one frame down and one frame up, so a single shot fires and the
    /// following frame already sees the button released.
    /// </summary>
    private void Apertar(string botao)
    {
        Input.DefinirBotao(botao, true);
        jogo.Quadro();
        Input.DefinirBotao(botao, false);
        jogo.Quadro();
    }

    /// <summary>
    /// Builds an arm bone at local z rotation z with an "AnteBraco" child, which the recoil check
    /// later reaches through GetChild(0).
    /// </summary>
    private static Transform Braco(string nome, Transform copia, float z)
    {
        Transform braco = Motor.Criar(nome, copia).transform;
        braco.localRotation = Quaternion.Euler(0f, 0f, z);
        Motor.Criar("AnteBraco", braco);
        return braco;
    }

    [Fact]
    public void J18_DisparoAcertaUmaVezPorContatoEmpurraERecuaOBraco()
    {
        Transform real = null;
        SpriteResolver arma = null;
        Cena("Arena", () =>
        {
            Cenas.Partida("Arena");
            Transform j1 = T("J1-Principal");
            // Both copies of J1 are turned 180 degrees about y together, so main and clone face
            // the same way.
            j1.localRotation = T("J1-Clone").localRotation = Quaternion.Euler(0f, 180f, 0f);
            arma = Motor.Criar("Arma", j1).AddComponent<SpriteResolver>();
            // Starts at category "5", label "Verde"; after one shot the test expects category "4"
            // with the same label, so the category follows the remaining shots.
            arma.SetCategoryAndLabel("5", "Verde");
            arma.gameObject.AddComponent<ContadorTiros>();
            MoverBraco braco = j1.gameObject.AddComponent<MoverBraco>();
            braco.tempoDisparo = 0.2f;
            // The three arms set the poses: the animation arm at 10 degrees, the firing arm at 90,
            // and the real arm at 0, which the asserts show is driven toward the other two.
            braco.bracoAnimacao = Braco("Animacao", j1, 10f);
            braco.bracoDisparo = Braco("Disparo", j1, 90f);
            braco.bracoReal = real = Braco("Real", j1, 0f);
            // The ricochet object goes under the head of the projectile that Disparar fires, so
            // each half of each later shot carries its own Ricochete and AudioSource.
            GameObject gongo = Motor.Criar("Ricochete", j1.GetComponent<Disparar>().projetil.transform.Find("Cabeca"));
            gongo.AddComponent<AudioSource>().clip = Prefabs.Som("Gongo");
            gongo.AddComponent<Ricochetear>();
        });
        jogo.Quadros(2);
        // After two frames the real arm has taken the animation arm's 10 degrees.
        Assert.Equal(10f, real.localEulerAngles.z, 3);
        Apertar("DispararJ1");
        Assert.Equal(4, Municao());
        Assert.Equal("4", arma.GetCategory());
        Assert.Equal("Verde", arma.GetLabel());
        // Right after the press the real arm jumps to the firing arm's 90 degrees; four frames
        // later it is at 72.72, and seven more bring it back to 10.
        Assert.Equal(90f, real.localEulerAngles.z, 3);
        jogo.Quadros(4);
        Assert.Equal(72.72f, real.localEulerAngles.z, 2);
        jogo.Quadros(7);
        Assert.Equal(10f, real.localEulerAngles.z, 3);

        Transform diretor = T("Diretor(Clone)");
        Rigidbody cabeca = diretor.GetChild(0).GetChild(0).GetComponent<Rigidbody>();
        Rigidbody alvo = T("J2-Principal").GetComponent<Rigidbody>();
        GerenciarPersonagem j2 = GameObject.Find("J2").GetComponent<GerenciarPersonagem>();
        // Waits at most 30 frames for J2's health to leave 10; one hit takes 5, and J2's x speed
        // is the head's x speed divided by 10 and doubled, so a head at 10 gives 2.
        for (int i = 0; i < 30 && j2.vida == 10f; i++) jogo.Quadro();
        Assert.Equal(5f, j2.vida);
        Assert.Equal(cabeca.velocity.x / 10f * 2f, alvo.velocity.x, 4);
        // Eight more frames in the same contact take nothing further.
        jogo.Quadros(8);
        Assert.Equal(5f, j2.vida);

        float[] pitches = new float[4];
        for (int i = 0; i < 4; i++)
        {
            // i % 2 alternates between half 0 and half 1. The first floor hit of each half plays
            // at pitch 1, and the second hit of each plays at one pitch shared by both halves,
            // above 1.001 and at most 3.
            Transform gongo = diretor.GetChild(i % 2).Find("Cabeca/Ricochete");
            gongo.gameObject.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Chao"), Vector3.up));
            pitches[i] = gongo.GetComponent<AudioSource>().pitch;
            Assert.True(gongo.GetComponent<AudioSource>().isPlaying);
        }
        Assert.Equal(new[] { 1f, 1f }, pitches[..2]);
        Assert.Equal(pitches[2], pitches[3]);
        Assert.InRange(pitches[2], 1.001f, 3f);

        // Putting J2 1.5 ahead of the head makes a new contact, which takes the last 5 and leaves
        // 0.
        alvo.position = new Vector3(cabeca.position.x + 1.5f, 0f, 0f);
        jogo.Quadros(8);
        Assert.Equal(0f, j2.vida);

        // A recoil from a downward aim, 320 to 25 (the forearm 350 to 10), takes the short way through 0.
        MoverBraco braco = T("J1-Principal").GetComponent<MoverBraco>();
        // Firing arm at 320 with its forearm at 350, animation arm at 25 with its forearm at 10.
        braco.bracoDisparo.localRotation = Quaternion.Euler(0f, 0f, 320f);
        braco.bracoDisparo.GetChild(0).localRotation = Quaternion.Euler(0f, 0f, 350f);
        braco.bracoAnimacao.localRotation = Quaternion.Euler(0f, 0f, 25f);
        braco.bracoAnimacao.GetChild(0).localRotation = Quaternion.Euler(0f, 0f, 10f);
        jogo.Quadro();
        // Called directly, this starts the recoil without going through the button input.
        braco.Disparar();
        jogo.Quadros(6);
        // Six frames in, the arm lies between 321 and 359 and the forearm within 10 of 0, which
        // only holds if both turn across 0/360 and not back through 180.
        Assert.InRange(real.localEulerAngles.z, 321f, 359f);
        Assert.True(real.GetChild(0).localEulerAngles.z > 350f || real.GetChild(0).localEulerAngles.z < 10f);
        jogo.Quadros(6);
        // Rounded to three places, both end exactly on the animation pose, 25 and 10.
        Assert.Equal((25f, 10f), ((float)System.Math.Round(real.localEulerAngles.z, 3), (float)System.Math.Round(real.GetChild(0).localEulerAngles.z, 3)));
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J18_DonoRecolheParadoTempoDevolveUmaVezEMetadeForaEReconstruida()
    {
        Cena("Arena", () =>
        {
            Cenas.Partida("Arena");
            // Each ManejarProjetil under the projectile gets a 0.3 s lifetime, which the later
            // waits of 14 and then 3 frames bracket.
            foreach (ManejarProjetil m in T("J1-Principal").GetComponent<Disparar>().projetil.GetComponentsInChildren<ManejarProjetil>())
                m.tempoDeVida = 0.3f;
        });
        jogo.Quadros(2);
        Collider dono = T("J1-Principal").GetComponent<Collider>();
        Apertar("DispararJ1");
        Transform diretor = T("Diretor(Clone)");
        GameObject colisor = diretor.GetChild(0).Find("Cabeca/Colisor").gameObject;
        // The owner touches a shot still in flight; two frames later the ammo is still 4, so a
        // moving shot is not picked up.
        colisor.SendMessage("OnTriggerEnter", dono);
        jogo.Quadros(2);
        Assert.Equal(4, Municao());
        // With every rigidbody in the director stopped, the same touch removes the whole director
        // and returns the shot, back to 5.
        foreach (Rigidbody corpo in diretor.GetComponentsInChildren<Rigidbody>()) corpo.velocity = Vector3.zero;
        colisor.SendMessage("OnTriggerEnter", dono);
        jogo.Quadros(2);
        // Unity's overloaded == makes a destroyed object compare equal to null.
        Assert.True(diretor == null);
        Assert.Equal(5, Municao());

        Apertar("DispararJ1");
        Assert.Equal(4, Municao());
        // At 14 frames the shot still counts as out. By 17 frames the lifetime has run, the shot
        // has come back once, giving 5, and no director is left.
        jogo.Quadros(14);
        Assert.Equal(4, Municao());
        jogo.Quadros(3);
        Assert.Equal(5, Municao());
        Assert.Null(GameObject.Find("Diretor(Clone)"));

        Apertar("DispararJ1");
        diretor = T("Diretor(Clone)");
        Transform principal = diretor.GetChild(0), clone = diretor.GetChild(1);
        // Moving the clone half's head to x -8.5 takes it outside. One frame later that half is
        // replaced by a new one built from the main half: layer 9, z 0.5, the same head x, and
        // ammo still 4.
        clone.Find("Cabeca").GetComponent<Rigidbody>().position = new Vector3(-8.5f, 0.5f, 0.5f);
        jogo.Quadro();
        // The rebuilt half is now child 0, while principal still holds the main half read before
        // the frame.
        Transform novo = diretor.GetChild(0);
        Assert.True(clone == null);
        Assert.Equal(9, novo.gameObject.layer);
        Assert.Equal(0.5f, novo.localPosition.z);
        Assert.Equal(principal.Find("Cabeca").position.x, novo.Find("Cabeca").position.x, 4);
        Assert.Equal(4, Municao());
        // With both halves out at y 6 there is nothing to rebuild from, so the director goes and
        // the shot is returned.
        principal.Find("Cabeca").GetComponent<Rigidbody>().position = novo.Find("Cabeca").GetComponent<Rigidbody>().position = new Vector3(0f, 6f, 0f);
        jogo.Quadro();
        Assert.True(diretor == null);
        Assert.Equal(5, Municao());

        // The main half out at the top is rebuilt from the clone half, back on the front depth.
        Apertar("DispararJ1");
        diretor = T("Diretor(Clone)");
        // Only the main half leaves. The expected layers (10, 9) and depths (0, 0.5) show the
        // rebuilt main half as child 0.
        diretor.GetChild(0).Find("Cabeca").GetComponent<Rigidbody>().position = new Vector3(0f, 6f, 0f);
        jogo.Quadro();
        Assert.Equal((10, 9), (diretor.GetChild(0).gameObject.layer, diretor.GetChild(1).gameObject.layer));
        Assert.Equal((0f, 0.5f), (diretor.GetChild(0).localPosition.z, diretor.GetChild(1).localPosition.z));

        // A slow frame runs two fixed steps: the half that left is rebuilt once, the pair stays two.
        diretor.GetChild(0).Find("Cabeca").GetComponent<Rigidbody>().position = new Vector3(0f, 6f, 0f);
        // The extra FixedUpdate call and the frame's own step make two fixed steps with the main
        // half out; childCount 2 shows no third half was made.
        diretor.GetComponent<DiretorDisparos>().FixedUpdate();
        jogo.Quadro();
        Assert.Equal(2, diretor.childCount);
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J22_DuplicadorDesviaOCloneETeleporteLevaOPrincipal()
    {
        // Each of the two portal objects gets a child at local saida (3, 1, 0): "Saida" under the
        // duplicator and "Destino" under the portal, whose Teleporte trigger sits at the portal's
        // origin.
        GameObject duplicador = null, teleporte = null;
        Vector3 saida = new Vector3(3f, 1f, 0f);
        Cena("Portais", () =>
        {
            Cenas.Partida("Portais");
            duplicador = new GameObject("Duplicador");
            duplicador.AddComponent<BoxCollider>().isTrigger = true;
            duplicador.AddComponent<Duplicar>();
            Motor.Criar("Saida", duplicador.transform).transform.localPosition = saida;
            GameObject portal = new GameObject("Portal");
            Motor.Criar("Destino", portal.transform).transform.localPosition = saida;
            teleporte = Motor.Criar("Teleporte", portal.transform);
            teleporte.AddComponent<BoxCollider>().isTrigger = true;
            teleporte.AddComponent<Teleportar>();
        });
        jogo.Quadros(2);
        Transform principal = T("J1-Principal"), clone = T("J1-Clone");
        Collider corpo = principal.GetComponent<Collider>();
        // When the main body enters the duplicator, one frame later the clone copy sits at the
        // main copy plus (3, 1) and at depth 0.
        duplicador.SendMessage("OnTriggerEnter", corpo);
        jogo.Quadro();
        Assert.Equal(principal.position.x + 3f, clone.position.x, 4);
        Assert.Equal(principal.position.y + 1f, clone.position.y, 1);
        Assert.Equal(0f, clone.position.z);
        Vector3 antes = principal.position;
        // The teleport acts inside the message call, with no frame needed, and moves the main copy
        // by exactly saida.
        teleporte.SendMessage("OnTriggerEnter", corpo);
        Assert.Equal(antes + saida, principal.position);
        // On leaving the duplicator the clone returns to the main copy's x and to depth 0.5.
        duplicador.SendMessage("OnTriggerExit", corpo);
        jogo.Quadro();
        Assert.Equal(principal.position.x, clone.position.x, 4);
        Assert.Equal(0.5f, clone.position.z);
        jogo.Quadros(30);

        Apertar("DispararJ1");
        Transform diretor = T("Diretor(Clone)");
        Transform metade = diretor.GetChild(0), outra = diretor.GetChild(1);
        Transform cabeca = metade.Find("Cabeca"), outraCabeca = outra.Find("Cabeca");
        // Sends the message with each of the head's two colliders, Ponta first and then Colisor.
        void Passar(GameObject portal, string mensagem)
        {
            portal.SendMessage(mensagem, C(cabeca, "Ponta"));
            portal.SendMessage(mensagem, C(cabeca, "Colisor"));
        }
        // Shots follow the same rule as players: the other half jumps to the head plus (3, 1) at
        // depth 0, and on exit it comes back with depth 0.5.
        Passar(duplicador, "OnTriggerEnter");
        Assert.Equal(cabeca.position.x + 3f, outraCabeca.position.x, 4);
        Assert.Equal(cabeca.position.y + 1f, outraCabeca.position.y, 4);
        Assert.Equal(0f, outra.localPosition.z);
        jogo.Quadro();
        Passar(duplicador, "OnTriggerExit");
        Assert.Equal(cabeca.position.x, outraCabeca.position.x, 4);
        Assert.Equal(cabeca.position.y, outraCabeca.position.y, 4);
        Assert.Equal(0.5f, outra.localPosition.z);

        Passar(duplicador, "OnTriggerEnter");
        Vector3 destino = outraCabeca.position;
        // Inside the duplicator, the teleporter carries the main half to where the other half's
        // head is, not by saida. The halves keep depths 0 and 0.5.
        teleporte.SendMessage("OnTriggerEnter", C(cabeca, "Colisor"));
        Assert.Equal(destino.x, cabeca.position.x, 4);
        Assert.Equal(destino.y, cabeca.position.y, 4);
        Assert.Equal(0f, metade.localPosition.z);
        Assert.Equal(0.5f, outra.localPosition.z);
        Assert.Empty(Motor.Excecoes);
    }

    [Fact]
    public void J23_CameraSegueRastroTomaACorEFumacaToca()
    {
        Transform alvo = null, outro = null;
        Segue camera = null;
        TrailRenderer rastro = null;
        Fumaca fumaca = null;
        Color verde = new Color(0.2f, 0.8f, 0.1f, 1f);
        Cena("Efeitos", () =>
        {
            alvo = new GameObject("Alvo").transform;
            alvo.position = new Vector3(1f, 2f, 0f);
            outro = new GameObject("Outro").transform;
            outro.position = new Vector3(-3f, -1f, 0.5f);
            // The camera follows alvo. The expected positions are the target's x, its y plus 0.35,
            // and z -10 whatever the target's z: Outro at z 0.5 still gives -10.
            camera = new GameObject("Camera").AddComponent<Segue>();
            camera.gameObject.AddComponent<Camera>();
            camera.jogador = alvo.gameObject;
            Texture2D textura = new Texture2D(4, 4);
            textura.SetPixel(2, 1, verde);
            GameObject cauda = new GameObject("Cauda");
            // The only pixel set is (2, 1), the bottom-left corner of the sprite's rect. The
            // trail's start color must equal it, and the end color must be transparent black.
            cauda.AddComponent<SpriteRenderer>().sprite = Sprite.Create(textura, new Rect(2f, 1f, 2f, 2f), new Vector2(0.5f, 0.5f));
            rastro = cauda.AddComponent<TrailRenderer>();
            cauda.AddComponent<CorRastro>();
            fumaca = new GameObject("Fumaca").AddComponent<Fumaca>();
            fumaca.gameObject.AddComponent<ParticleSystem>();
        });
        Motor.Quadro();
        Assert.Equal(new Vector3(1f, 2.35f, -10f), camera.transform.position);
        alvo.position = new Vector3(4f, 0f, 0f);
        Motor.Quadro();
        Assert.Equal(new Vector3(4f, 0.35f, -10f), camera.transform.position);
        // Troca switches the followed object, and the next frame already sits on the new target
        // with the same offsets.
        camera.Troca(outro.gameObject);
        Motor.Quadro();
        Assert.Equal(new Vector3(-3f, -0.65f, -10f), camera.transform.position);

        Assert.Equal(verde, rastro.startColor);
        Assert.Equal(new Color(0f, 0f, 0f, 0f), rastro.endColor);

        ParticleSystem particulas = fumaca.GetComponent<ParticleSystem>();
        // The particles stay off until the MostrarFumaca message, sent by name, starts them at
        // once.
        Assert.False(particulas.isPlaying);
        fumaca.gameObject.SendMessage("MostrarFumaca");
        Assert.True(particulas.isPlaying);
        Assert.Empty(Motor.Excecoes);
    }
}
