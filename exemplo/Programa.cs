/*
 * Plays one scripted match: J1 runs right, jumps, fires at J2, pauses, lets J2 try to resume and
 * resumes himself, fires again, then waits for the results scene and lists the open cages. Input
 * is set with Input.DefinirEixo and DefinirBotao, and every frame goes through Hospedeiro so floor
 * and hit contacts reach the scripts.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays a match on the engine stand-in, from the match scene to the results: every value printed
/// comes from the game's scripts; the program only gives the input and the contacts.
/// </summary>
public static class Programa
{
    public static void Main()
    {
        // Invariant culture makes the printed decimals use a dot.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Motor.Reiniciar();
        Cenas.Registrar("Acquaria");
        Motor.IniciarCena("Acquaria");
        Hospedeiro jogo = new Hospedeiro();
        // Five frames let the players settle on the floor before they are looked up.
        jogo.Quadros(5);
        GameObject j1 = GameObject.Find("J1"), j2 = GameObject.Find("J2");
        // Child 0 is the main copy, because Jogador creates it before the clone.
        Rigidbody corpo1 = j1.transform.GetChild(0).GetComponent<Rigidbody>();
        GerenciarPersonagem personagem1 = j1.GetComponent<GerenciarPersonagem>();
        GerenciarPersonagem personagem2 = j2.GetComponent<GerenciarPersonagem>();

        Input.DefinirEixo("HorizontalJ1", 1f);
        // The axis is held for 30 frames and released before the position is printed.
        jogo.Quadros(30);
        Input.DefinirEixo("HorizontalJ1", 0f);
        Console.WriteLine($"J1 correu: posição {corpo1.position}, velocidade x {corpo1.velocity.x:F2}");
        Apertar(jogo, "PularJ1");
        Console.WriteLine($"J1 pulou: velocidade vertical {corpo1.velocity.y:F2}");
        // Sixty frames give the jump time to land before firing.
        jogo.Quadros(60);

        Disparar(jogo, personagem1, personagem2);

        Apertar(jogo, "CancelarJ1");
        jogo.Quadros(3);
        TextMeshProUGUI mensagem = GameObject.Find("Bloqueio").GetComponent<TextMeshProUGUI>();
        Console.WriteLine($"J1 pausou: timeScale {Time.timeScale}, mensagem \"{mensagem.text}\"");
        // Whether J2 can lift J1's pause is shown by the printed timeScale.
        Apertar(jogo, "CancelarJ2");
        Console.WriteLine($"J2 tentou continuar: timeScale {Time.timeScale}");
        Apertar(jogo, "CancelarJ1");
        Console.WriteLine($"J1 continuou: timeScale {Time.timeScale}");

        jogo.Quadros(5);
        Disparar(jogo, personagem1, personagem2);

        // Runs at most 200 frames; if the results scene never loads, the loop still stops and
        // prints the current scene's name.
        for (int i = 0; i < 200 && SceneManager.GetActiveScene().name != "Finalizar"; i++) jogo.Quadro();
        Console.WriteLine($"Cena carregada: {SceneManager.GetActiveScene().name}");
        // Sixty frames let the results scene run before its cages are read.
        jogo.Quadros(60);
        Transform gaiolas = GameObject.Find("Gaiolas").transform;
        for (int i = 0; i < gaiolas.childCount; i++)
            if (gaiolas.GetChild(i).gameObject.activeSelf) Console.WriteLine($"Gaiola aberta: {gaiolas.GetChild(i).name}");
    }

    /// <summary>
    /// One frame pressed and one released, so each call takes two frames and gives the button
    /// exactly one press.
    /// </summary>
    private static void Apertar(Hospedeiro jogo, string botao)
    {
        Input.DefinirBotao(botao, true);
        jogo.Quadro();
        Input.DefinirBotao(botao, false);
        jogo.Quadro();
    }

    private static void Disparar(Hospedeiro jogo, GerenciarPersonagem atirador, GerenciarPersonagem alvo)
    {
        Apertar(jogo, "DispararJ1");
        Console.WriteLine($"J1 disparou: projéteis restantes {atirador.ProjeteisRemanescentes()}");
        float vida = alvo.vida;
        // Waits up to 100 frames for the target's life to change; with no hit, the unchanged value
        // is printed.
        for (int i = 0; i < 100 && alvo.vida == vida; i++) jogo.Quadro();
        Console.WriteLine($"J2 foi atingido: vida {alvo.vida}");
    }
}
