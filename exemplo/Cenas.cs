/*
 * Registers two scene builders with Motor: a match scene named after the planet, and the results
 * scene. Partida builds the shot and director prefabs, the scenery, the floor and the pause menu,
 * then places one player for each tag in Jogadores. Finalizar builds the results objects, with one
 * hidden cage for each of four players.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Video;

/// <summary>
/// The scenes built in code, as the scene files hold them: a match on a planet in the game's test
/// mode (the players placed in the scene) and the results scene "Finalizar".
/// </summary>
public static class Cenas
{
    /// <summary>
    /// Hospedeiro also reads these tags to find the players' copies, so a tag added here is also
    /// searched for contacts there.
    /// </summary>
    public static readonly string[] Jogadores = { "J1", "J2" };

    public static void Registrar(string planeta)
    {
        // The lambda captures planeta, so the match builder gets the planet name, which also names
        // the scenery object.
        Motor.RegistrarCena(planeta, () => Partida(planeta));
        Motor.RegistrarCena("Finalizar", Finalizar);
    }

    public static void Partida(string planeta)
    {
        // Both prefabs are built once and shared by every player placed below.
        GameObject disparo = Prefabs.Disparo(), diretor = Prefabs.Diretor();
        GameObject cenario = new GameObject(planeta) { tag = "Cenario" };
        // Hospedeiro looks this object up by the name "Chao"; without it no copy is held on the
        // floor and no collision messages are sent.
        new GameObject("Chao");
        GerenciarMenuPausa menu = MenuPausa(cenario);
        GameObject personagens = new GameObject("Personagens");
        menu.personagens = personagens.AddComponent<ControlarPartida>();
        for (int i = 0; i < Jogadores.Length; i++)
        {
            // The first player goes to x -2 and every later one to x 2.
            float x = i == 0 ? -2f : 2f;
            GameObject jogador = Prefabs.Colocar(Prefabs.Jogador(Jogadores[i], disparo, diretor), Jogadores[i], personagens.transform, new Vector3(x, 0f, 0f));
            // The start position doubles x: the player at x -2 gets (-4, 1) and the one at x 2
            // gets (4, 1).
            jogador.GetComponent<GerenciarPersonagem>().posicaoPersonagemInicial = new Vector2(x * 2f, 1f);
        }
    }

    /// <summary>The pause menu tagged "Menu", with its hidden panel "Pause" and the lock message "Bloqueio".</summary>
    public static GerenciarMenuPausa MenuPausa(GameObject planeta)
    {
        GameObject objeto = new GameObject("MenuPausa") { tag = "Menu" };
        GerenciarMenuPausa menu = objeto.AddComponent<GerenciarMenuPausa>();
        objeto.AddComponent<GerenciarJogo>();
        objeto.AddComponent<AudioSource>().clip = Prefabs.Som("Pausa");
        menu.video = objeto.AddComponent<VideoPlayer>();
        menu.video.duracao = 600;
        menu.planeta = planeta;
        GameObject painel = Motor.Criar("Pause", objeto.transform, true);
        GameObject bloqueio = Motor.Criar("Bloqueio", painel.transform, true);
        bloqueio.AddComponent<TextMeshProUGUI>();
        AtualizarBloqueioPausa mensagem = bloqueio.AddComponent<AtualizarBloqueioPausa>();
        mensagem.somente = new LocalizedString("Textos", "Somente");
        mensagem.despausa = new LocalizedString("Textos", "Despausa");
        mensagem.segundo = new LocalizedString("Textos", "Segundo");
        // The panel is hidden only after its children are built, so the menu starts closed.
        painel.SetActive(false);
        return menu;
    }

    public static void Finalizar()
    {
        new GameObject("Finalizar").AddComponent<FinalizarPartida>();
        new GameObject("Cenario") { tag = "Cenario" };
        GameObject gaiolas = new GameObject("Gaiolas");
        // Programa later prints the cages that have become active.
        foreach (string nome in new[] { "J1", "J2", "J3", "J4" })
            Motor.Criar(nome, gaiolas.transform).SetActive(false);
    }
}
