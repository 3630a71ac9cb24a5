/*
 * Drives the character-selection scene, where four caged players cycle fighters with a horizontal
 * axis and outfits with a vertical one. A player locks a choice by firing and unlocks it by
 * jumping, and the start prompt shows with two locked players but not with one. Selecao registers
 * the Personagens scene and a minimal Acquaria scene; the tests start Personagens directly or
 * arrive through a rematch, then feed input through Mexer. Choices are written to Informacoes,
 * which the tests read back. Starting moves the locked players and the selection root on to
 * Acquaria, while unlocked slots are removed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.U2D.Animation;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TestesSelecao : TesteMotor
{
    /// <summary>
    /// Wardrobe order: index 0 is Sapo and 1 is Garca, matching posicaoPersonagem.
    /// </summary>
    static readonly string[] Lutadores = { "Sapo", "Garca" };
    /// <summary>
    /// Cage background colour of an unlocked slot.
    /// </summary>
    static readonly Color Cinza = new Color(0.5f, 0.5f, 0.5f, 1f);
    /// <summary>
    /// The selection manager of the scene built last; Vaga reads the slots from its object's
    /// children.
    /// </summary>
    GerenciarSelecoes gerente;
    /// <summary>
    /// The Informacoes built with the Cenario tag inside Personagens.
    /// </summary>
    Informacoes inf;
    /// <summary>
    /// Counts clicks of the back button.
    /// </summary>
    int voltas;

    /// <summary>Registers "Personagens" in test mode (the planet in it): two wardrobes of three outfits,
    /// four caged slots, J1/J2 on Sapo 0/1 and J3/J4 on Garca 0/1; and the planet's scene "Acquaria".</summary>
    void Selecao()
    {
        // Acquaria needs only one object, which is enough for a scene change to land on.
        Motor.RegistrarCena("Acquaria", () => new GameObject("Chao"));
        Motor.RegistrarCena("Personagens", () =>
        {
            GameObject disparo = Prefabs.Disparo(), diretor = Prefabs.Diretor();
            inf = Planeta("Cenario");
            // Tagged Transitor; J12 later finds this root in DontDestroyOnLoad after the change to
            // Acquaria.
            GameObject raiz = new GameObject("Selecao") { tag = "Transitor" };
            gerente = raiz.AddComponent<GerenciarSelecoes>();
            raiz.AddComponent<GerenciarJogo>();
            gerente.cameraPrincipal = new GameObject("Camera").AddComponent<Camera>();
            gerente.aviso = new GameObject("Aviso");
            gerente.iniciar = new GameObject("Iniciar");
            gerente.voltar = new GameObject("Voltar").AddComponent<Button>();
            // Cancelar should click voltar, and this listener lets J12 count the click.
            gerente.voltar.onClick.AddListener(() => voltas++);
            gerente.armarios = new GameObject("Armarios").transform;
            foreach (string nome in Lutadores)
            {
                Armario a = Motor.Criar(nome, gerente.armarios).AddComponent<Armario>();
                a.gerente = gerente;
                // Assets are named fighter-1 to fighter-3, and Vestido compares against these
                // names.
                for (int r = 1; r <= 3; r++) a.listaRoupas.Add(new SpriteLibraryAsset(nome + "-" + r));
                // The wardrobe's model is the main copy of a player prefab, renamed and given a
                // child named after the fighter. Vestido looks for that child on dressed copies.
                a.personagem = Prefabs.Jogador("J1", disparo, diretor).transform.GetChild(0).gameObject;
                a.personagem.name = nome;
                Motor.Criar(nome, a.personagem.transform);
                Selecionavel(a.personagem.transform, true);
                // Projectile count is the name length minus one: 3 for Sapo and 4 for Garca, which
                // J11 checks after switching to Garca.
                a.numProjeteis = nome.Length - 1;
                a.caminhosArmas = new List<string> { "PontaArma" };
                a.caminhosEscudos = new List<string> { "Escudo" };
            }
            Transform gaiolas = new GameObject("Gaiolas").transform;
            for (int i = 0; i < 4; i++)
            {
                string tag = "J" + (i + 1);
                // Slots J1 to J4 sit at x = -3, -1, 1, 3 under the selection root, so Vaga(i) is
                // slot i while all four remain.
                GameObject j = Prefabs.Colocar(Prefabs.Jogador(tag, disparo, diretor), tag, raiz.transform, new Vector3(2f * i - 3f, -1f, 0f));
                j.transform.localScale = Vector3.one * 2f;
                foreach (Transform copia in Filhos(j.transform)) Selecionavel(copia, false);
                // i / 2 picks the wardrobe and i % 2 the outfit, giving J1 Sapo-1, J2 Sapo-2, J3
                // Garca-1 and J4 Garca-2.
                j.AddComponent<SpriteLibrary>().spriteLibraryAsset = gerente.armarios.GetChild(i / 2).GetComponent<Armario>().listaRoupas[i % 2];
                j.AddComponent<AudioSource>();
                SelecionarPersonagem s = j.AddComponent<SelecionarPersonagem>();
                s.gaiola = Motor.Criar(tag, gaiolas);
                // The grey background marks an unlocked cage; locking turns it to corAtivado.
                Motor.Criar("Fundo", s.gaiola.transform).AddComponent<MeshRenderer>().material.SetColor("_BaseColor", Cinza);
                s.nome = new GameObject("Nome" + tag).AddComponent<TextMeshProUGUI>();
                s.somSelecao = Prefabs.Som("Selecao");
                s.somBloqueio = Prefabs.Som("Bloqueio");
            }
        });
    }

    /// <summary>A copy as the selection shows it: weapon sprite, fighting scripts off, no gravity, health bar hidden.</summary>
    static void Selecionavel(Transform copia, bool ligado)
    {
        // The weapon sprite starts on label 1, and Vestido expects the label to follow the outfit
        // number.
        copia.Find("PontaArma").gameObject.AddComponent<SpriteResolver>().SetCategoryAndLabel("Arma", "1");
        copia.Find("Vida").gameObject.SetActive(false);
        copia.GetComponent<Rigidbody>().useGravity = false;
        // ligado is true only for wardrobe models. Slot copies keep these scripts off until the
        // match starts, which J12 checks.
        copia.GetComponent<Olhar>().enabled = copia.GetComponent<Mover>().enabled = ligado;
        copia.GetComponent<Disparar>().enabled = copia.GetComponent<Escudo>().enabled = ligado;
    }

    static Informacoes Planeta(string tag)
    {
        GameObject p = new GameObject("Acquaria") { tag = tag };
        Motor.Criar("Planeta", p.transform);
        Motor.Criar("Final", p.transform).AddComponent<Canvas>();
        Informacoes i = p.AddComponent<Informacoes>();
        i.somPasso = Prefabs.Som("Passo-Grama");
        // Four start positions, one per slot.
        for (int k = 0; k < 4; k++) i.posicaoInicialPersonagens.Add(new Vector3(k, 1f, 0f));
        return i;
    }

    /// <summary>
    /// The index follows the current children, so it shifts when a slot is removed: after J2 goes,
    /// Vaga(1) is J3.
    /// </summary>
    SelecionarPersonagem Vaga(int i) => gerente.transform.GetChild(i).GetComponent<SelecionarPersonagem>();

    static Color Fundo(SelecionarPersonagem s) => s.gaiola.transform.Find("Fundo").GetComponent<Renderer>().material.GetColor("_BaseColor");

    /// <summary>
    /// Holds the axis for the given frames, then releases it and runs two more frames so the
    /// release is seen before the next input.
    /// </summary>
    static void Mexer(string eixo, float valor = 1f, int quadros = 2)
    {
        Input.DefinirEixo(eixo, valor);
        Motor.Quadros(quadros);
        Input.DefinirEixo(eixo, 0f);
        Motor.Quadros(2);
    }

    static void Vestido(SelecionarPersonagem s, string lutador, int roupa)
    {
        Assert.Equal(lutador, s.nome.text);
        // Outfit indices are zero-based and asset names one-based, so roupa 1 means Garca-2.
        Assert.Equal(lutador + "-" + (roupa + 1), s.GetComponent<SpriteLibrary>().spriteLibraryAsset.name);
        foreach (Transform copia in Filhos(s.transform))
        {
            Assert.NotNull(copia.Find(lutador));
            Assert.Equal((roupa + 1).ToString(), copia.Find("PontaArma").GetComponent<SpriteResolver>().GetLabel());
        }
    }

    [Fact]
    public void J11_HorizontalTrocaLutadorEVerticalPulaRoupaOcupada()
    {
        Selecao();
        Motor.IniciarCena("Personagens");
        Motor.Quadro();
        SelecionarPersonagem j1 = Vaga(0);
        Transform antiga = j1.transform.GetChild(0);
        // Holding right for six frames moves J1 from Sapo to Garca once and replaces both copies:
        // the old child is destroyed and two new ones take its place.
        Mexer("HorizontalJ1", 1f, 6);
        Assert.True(antiga == null);
        Assert.Equal(2, j1.transform.childCount);
        Assert.Equal(1, j1.posicaoPersonagem);
        Vestido(j1, "Garca", 0);
        Assert.Equal(4, j1.GetComponent<GerenciarPersonagem>().ProjeteisRemanescentes());
        Transform principal = j1.transform.GetChild(0), clone = j1.transform.GetChild(1);
        // The new copies keep J1's naming, tag and layers. Only the main copy carries the sound
        // sources and sound libraries.
        Assert.Equal(("J1-Principal", "J1", 12, 10, 11), (principal.name, principal.tag, principal.gameObject.layer,
            principal.Find("PontaArma").gameObject.layer, principal.Find("Escudo").gameObject.layer));
        Assert.Equal(("J1-Clone", "J1", 13, 9, 11), (clone.name, clone.tag, clone.gameObject.layer,
            clone.Find("PontaArma").gameObject.layer, clone.Find("Escudo").gameObject.layer));
        Assert.Equal(6, principal.GetComponents<AudioSource>().Length);
        Assert.Equal(2, principal.GetComponents<BibliotecaSons>().Length);
        Assert.Null(clone.GetComponent<AudioSource>());
        Assert.Null(clone.GetComponent<BibliotecaSons>());
        Assert.False(principal.GetComponent<Mover>().enabled || principal.GetComponent<Escudo>().enabled);

        // J3 holds Garca outfit 0 without locking, so J1 may sit on it. Moving up goes to outfit 1
        // and plays the selection sound.
        Mexer("VerticalJ1", 1f, 6);
        Vestido(j1, "Garca", 1);
        Assert.Equal("Selecao", j1.GetComponent<AudioSource>().clip.name);
        // Once J3 locks Garca outfit 0, J1's cycle runs 1, then 2, then wraps past 0 back to 1.
        Mexer("DispararJ3");
        Mexer("VerticalJ1");
        Vestido(j1, "Garca", 2);
        Mexer("VerticalJ1");
        Vestido(j1, "Garca", 1);
        // Moving left brings J1 back to Sapo with outfit 0.
        Mexer("HorizontalJ1", -1f);
        Assert.Equal((0, 0), (j1.posicaoPersonagem, j1.posicaoRoupa));
        Vestido(j1, "Sapo", 0);
    }

    [Fact]
    public void J12_BloqueioEmpurraOutroEIniciarLevaAoPlaneta()
    {
        Selecao();
        Motor.IniciarCena("Personagens");
        Motor.Quadro();
        SelecionarPersonagem j1 = Vaga(0), j2 = Vaga(1), j3 = Vaga(2);
        Assert.True(gerente.aviso.activeSelf && !gerente.iniciar.activeSelf);
        // Cancelar clicks voltar once.
        Mexer("Cancelar", 1f, 1);
        Assert.Equal(1, voltas);

        // J1 moves to Sapo outfit 1 and locks it, and Informacoes stores fighter 0, outfit 1,
        // playing.
        Mexer("VerticalJ1");
        Mexer("DispararJ1");
        Assert.True(j1.mudancasBloqueadas);
        Assert.Equal(j1.corAtivado, Fundo(j1));
        Assert.Equal((0, 1, true), (inf.Personagens[0], inf.Cores[0], inf.Jogando[0]));
        Assert.Equal("Bloqueio", j1.GetComponent<AudioSource>().clip.name);
        // J2 sat on that outfit unlocked and is pushed on to outfit 2. J1, now locked, ignores the
        // horizontal axis.
        Assert.Equal(2, j2.posicaoRoupa);
        Assert.False(j2.mudancasBloqueadas);
        Mexer("HorizontalJ1");
        Assert.Equal(0, j1.posicaoPersonagem);

        // A second lock swaps the warning for the start prompt. Jumping then unlocks J3, clears
        // Jogando and restores the grey background.
        Mexer("DispararJ3");
        Assert.True(!gerente.aviso.activeSelf && gerente.iniciar.activeSelf);
        Assert.Equal((1, 0, true), (inf.Personagens[2], inf.Cores[2], inf.Jogando[2]));
        Mexer("PularJ3");
        Assert.False(j3.mudancasBloqueadas || inf.Jogando[2]);
        Assert.Equal(Cinza, Fundo(j3));
        Assert.True(gerente.aviso.activeSelf && !gerente.iniciar.activeSelf);
        // With only one player locked, Iniciar does nothing: all four slots and their cages
        // remain.
        Mexer("Iniciar");
        Assert.Equal(4, gerente.transform.childCount);
        Assert.True(j1.gaiola.activeSelf);

        // After J3 locks again, starting removes the unlocked slots J2 and J4 on the next frame
        // and hides the cages, so J3 becomes child 1.
        Mexer("DispararJ3");
        Vector3 inicio = j3.transform.position;
        Input.DefinirEixo("Iniciar", 1f);
        Motor.Quadro();
        Assert.True(j2 == null);
        Assert.Equal(2, gerente.transform.childCount);
        Assert.False(j1.gaiola.activeSelf || j3.gaiola.activeSelf || Vaga(1) != j3);
        Transform t1 = j1.transform, t3 = j3.transform;
        // After 25 frames J3's x is about half its slot value (from 1 to about 0.5) while the
        // scene is still Personagens. Thirty more frames reach Acquaria.
        Motor.Quadros(25);
        Assert.InRange(t3.position.x / inicio.x, 0.4f, 0.6f);
        Assert.Equal("Personagens", SceneManager.GetActiveScene().name);
        Motor.Quadros(30);
        Assert.Equal("Acquaria", SceneManager.GetActiveScene().name);
        Assert.Empty(Motor.Excecoes);
        // The selection root and the planet both end in DontDestroyOnLoad. Each player is reset to
        // the origin and unit scale, loses its selection component, and has copies ready to fight.
        Assert.Equal("DontDestroyOnLoad", gerente.gameObject.scene.name);
        GameObject planeta = GameObject.FindGameObjectWithTag("Planeta");
        Assert.Equal("DontDestroyOnLoad", planeta.scene.name);
        Assert.Equal(Vector3.zero, t3.position);
        Assert.Equal(Vector3.one, t3.localScale);
        Assert.True(j1 == null && t1.GetComponent<SelecionarPersonagem>() == null);
        foreach (Transform t in new[] { t1, t3 })
            foreach (Transform copia in Filhos(t))
            {
                Assert.True(copia.GetComponent<Rigidbody>().useGravity && copia.Find("Vida").gameObject.activeSelf);
                Assert.True(copia.GetComponent<Mover>().enabled && copia.GetComponent<Olhar>().enabled && copia.GetComponent<Escudo>().enabled);
                // Disparar.cor is the outfit index plus one, as text: J1 locked outfit 1 and J3
                // outfit 0.
                Assert.Equal(t == t1 ? "2" : "1", copia.GetComponent<Disparar>().cor);
            }
    }

    [Fact]
    public void J13_RevancheDevolveLutadorERoupaBloqueados()
    {
        GerenciarJogo jogo = null;
        Informacoes carregado = null;
        // Finalizar holds a planet from a past match, where J1 played Garca in outfit 2 and J2
        // played Sapo in outfit 2; J3 and J4 did not play.
        Motor.RegistrarCena("Finalizar", () =>
        {
            carregado = Planeta("Planeta");
            carregado.Personagens.AddRange(new[] { 1, 0, 2, 3 });
            carregado.Cores.AddRange(new[] { 2, 2, 0, 0 });
            carregado.Jogando.AddRange(new[] { true, true, false, false });
            jogo = new GameObject("Finalizar").AddComponent<GerenciarJogo>();
            jogo.gameObject.AddComponent<FinalizarPartida>();
        });
        Motor.IniciarCena("Finalizar");
        Motor.Quadro();
        // The rematch is requested before Selecao registers Personagens, and the scene change then
        // builds that scene.
        jogo.GetComponent<FinalizarPartida>().IniciarRevanche();
        Selecao();
        jogo.TrocarCena("Personagens");
        Motor.Quadro();

        // The inf built in Personagens is gone. The kept planet now carries the Cenario tag and
        // has moved into Personagens.
        Assert.True(inf == null);
        Assert.Equal(carregado.gameObject, GameObject.FindGameObjectWithTag("Cenario"));
        Assert.Equal("Personagens", carregado.gameObject.scene.name);
        SelecionarPersonagem j1 = Vaga(0), j2 = Vaga(1), j3 = Vaga(2);
        // Players who played come back locked on their fighter and outfit. J3 keeps its default
        // Garca outfit 0, unlocked and grey.
        Assert.Equal((1, 2, true), (j1.posicaoPersonagem, j1.posicaoRoupa, j1.mudancasBloqueadas));
        Vestido(j1, "Garca", 2);
        Assert.Equal(j1.corAtivado, Fundo(j1));
        Assert.Equal((0, 2, true), (j2.posicaoPersonagem, j2.posicaoRoupa, j2.mudancasBloqueadas));
        Assert.Equal((1, 0, false), (j3.posicaoPersonagem, j3.posicaoRoupa, j3.mudancasBloqueadas));
        Assert.Equal(Cinza, Fundo(j3));
        // One frame later the two locks show the start prompt.
        Motor.Quadro();
        Assert.True(gerente.iniciar.activeSelf);
        Assert.Empty(Motor.Excecoes);
    }
}
