/*
 * Builds the game's objects in code. Each root comes from Motor.CriarPrefab and its children from
 * Motor.Criar. Colocar instantiates a prefab into the scene. Cenas builds the shot and the
 * director once and passes both to Jogador: the director goes to the player's GerenciarPersonagem,
 * and the shot goes to each copy's Disparar. Each player gets a main copy on layer 12, with
 * sounds, and a clone on layer 13 without them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.U2D.Animation;

/// <summary>
/// The game's prefabs built in code, as the prefab files hold them: the player with its two copies,
/// the shot with its two halves, and the shot director.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// One layer is even and one odd, because Hospedeiro only lets heads and copies of the same
    /// parity touch.
    /// </summary>
    public const int CamadaPrincipal = 12, CamadaClone = 13;

    /// <summary>The director that a player's first shot of a pair creates (GerenciarPersonagem.disparo).</summary>
    public static GameObject Diretor()
    {
        GameObject diretor = Motor.CriarPrefab("Diretor");
        diretor.AddComponent<DiretorDisparos>();
        return diretor;
    }

    /// <summary>One shot: GerenciarDisparo over two bodies (head and tail), each with its collider child.</summary>
    public static GameObject Disparo()
    {
        GameObject disparo = Motor.CriarPrefab("Disparo");
        GerenciarDisparo gerente = disparo.AddComponent<GerenciarDisparo>();
        gerente.dano = 5f;
        gerente.forcaImpacto = 2f;
        Rigidbody cabeca = Metade(disparo.transform, "Cabeca");
        Rigidbody cauda = Metade(disparo.transform, "Cauda");
        // The joint sits on the head and holds the tail as its connected body.
        cabeca.gameObject.AddComponent<FixedJoint>().connectedBody = cauda;
        GameObject ponta = Motor.Criar("Ponta", cabeca.transform);
        // Hospedeiro sends OnTriggerEnter to this trigger and to the head's Colisor.
        ponta.AddComponent<BoxCollider>().isTrigger = true;
        ponta.AddComponent<DanificarInimigos>();
        GameObject rastro = Motor.Criar("Rastro", cauda.transform);
        // TrailRenderer drops points older than this, so the trail keeps 0.3 seconds of positions.
        rastro.AddComponent<TrailRenderer>().time = 0.3f;
        rastro.AddComponent<SpriteResolver>().SetCategoryAndLabel("Rastro", "1");
        return disparo;
    }

    private static Rigidbody Metade(Transform disparo, string nome)
    {
        GameObject metade = Motor.Criar(nome, disparo);
        Rigidbody corpo = metade.AddComponent<Rigidbody>();
        // AddForce divides by mass, so an impulse of 100 changes a half's velocity by 1; without
        // gravity, a half keeps its speed between forces.
        corpo.mass = 100f;
        corpo.useGravity = false;
        metade.AddComponent<SpriteRenderer>();
        // The sprite category is the half's own name, "Cabeca" or "Cauda", with label "1".
        metade.AddComponent<SpriteResolver>().SetCategoryAndLabel(nome, "1");
        // Hospedeiro looks for the child named "Colisor" under the head to send trigger messages.
        GameObject colisor = Motor.Criar("Colisor", metade.transform);
        colisor.AddComponent<BoxCollider>().isTrigger = true;
        colisor.AddComponent<ManejarProjetil>();
        return corpo;
    }

    /// <summary>A player: the root tagged J1..J4 and its main (even layer) and clone (odd layer) copies.</summary>
    public static GameObject Jogador(string tag, GameObject disparo, GameObject diretor)
    {
        GameObject jogador = Motor.CriarPrefab(tag);
        // The root and both copies carry the same tag; Hospedeiro tells the copies apart from the
        // root only by their Mover.
        jogador.tag = tag;
        GerenciarPersonagem personagem = jogador.AddComponent<GerenciarPersonagem>();
        // GerenciarPersonagem.disparo gets the director, while the shot itself goes to each copy's
        // Disparar.
        personagem.disparo = diretor;
        personagem.escalaInicial = Vector3.one;
        jogador.AddComponent<Controle>();
        jogador.AddComponent<Pausar>();
        Copia(jogador.transform, tag + "-Principal", tag, CamadaPrincipal, true, disparo);
        // The clone sits 0.5 ahead in z. The frozen z speed keeps it there, and Hospedeiro's
        // contact test ignores z.
        Copia(jogador.transform, tag + "-Clone", tag, CamadaClone, false, disparo).transform.localPosition = new Vector3(0f, 0f, 0.5f);
        return jogador;
    }

    private static GameObject Copia(Transform jogador, string nome, string tag, int camada, bool comSons, GameObject disparo)
    {
        GameObject copia = Motor.Criar(nome, jogador);
        copia.tag = tag;
        copia.layer = camada;
        Rigidbody corpo = copia.AddComponent<Rigidbody>();
        // Copies move only in the x-y plane and never turn, since Avancar zeroes these speed
        // components each step.
        corpo.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX
            | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        copia.AddComponent<BoxCollider>();
        copia.AddComponent<Animator>();
        if (comSons)
        {
            // Only the main copy gets sources, so each sound plays once per player instead of once
            // per copy.
            foreach (string som in new[] { "Passo-Concreto", "Pulo", "Dano-1", "Morte-1", "Disparar", "Escudo" })
                copia.AddComponent<AudioSource>().clip = Som(som);
            // Two libraries, Dano and Morte, each holding the clips "-1" and "-2".
            foreach (string biblioteca in new[] { "Dano", "Morte" })
            {
                BibliotecaSons sons = copia.AddComponent<BibliotecaSons>();
                sons.nomeBiblioteca = biblioteca;
                sons.sons.Add(Som(biblioteca + "-1"));
                sons.sons.Add(Som(biblioteca + "-2"));
            }
        }
        copia.AddComponent<Mover>();
        copia.AddComponent<Olhar>();
        Disparar gatilho = copia.AddComponent<Disparar>();
        gatilho.projetil = disparo;
        gatilho.cor = "1";
        GameObject ponta = Motor.Criar("PontaArma", copia.transform);
        // The gun tip's layer depends on the copy's parity: the main copy on 12 gets 10, and the
        // clone on 13 gets 9.
        ponta.layer = camada % 2 == 0 ? 10 : 9;
        ponta.AddComponent<BoxCollider>().isTrigger = true;
        ponta.transform.localPosition = new Vector3(-0.5f, 0.5f, 0f);
        ponta.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
        // This tip is the only entry in projeteisAtuais.
        gatilho.projeteisAtuais = new List<Transform> { ponta.transform };
        Escudo escudo = copia.AddComponent<Escudo>();
        escudo.escudo = Motor.Criar("Escudo", copia.transform);
        escudo.escudo.SetActive(false);
        escudo.tempoDuracao = 1f;
        escudo.tempoEspera = 2f;
        Motor.Criar("Vida", copia.transform).AddComponent<SpriteRenderer>();
        // A bone chain root, torso, head: the torso sits 0.5 above the copy, and the head 0.8
        // above the torso.
        Transform torso = Motor.Criar("torso", Motor.Criar("root", copia.transform).transform).transform;
        Motor.Criar("head", torso).transform.localPosition = new Vector3(0f, 0.8f, 0f);
        torso.localPosition = new Vector3(0f, 0.5f, 0f);
        return copia;
    }

    /// <summary>A short clip with that name: the scripts tell their sounds apart by the clip's name.</summary>
    public static AudioClip Som(string nome) => AudioClip.Create(nome, 22050, 1, 44100, false);

    /// <summary>Places a copy of a prefab in the scene being built, as the scene file would hold it.</summary>
    public static GameObject Colocar(GameObject prefab, string nome, Transform pai, Vector3 posicao)
    {
        GameObject objeto = Object.Instantiate(prefab, posicao, Quaternion.identity);
        // Renaming drops the name Instantiate gives, so GameObject.Find("J1") and Find("J2") find
        // the placed players.
        objeto.name = nome;
        if (pai != null) objeto.transform.SetParent(pai);
        return objeto;
    }
}
