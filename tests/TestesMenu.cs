/*
 * xUnit tests drive the simulated engine through the menu flow. Each test builds a scene with
 * `Cena` and a setup lambda, steps frames with `Motor.Quadro` or `Motor.Quadros`, and then checks
 * state. Three behaviours are covered: Escape quits and stops frames, scene changes happen at
 * frame end while persistent objects survive, and the music slider drives the mixer in decibels.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TestesMenu : TesteMotor
{
    [Fact]
    public void J05_EscapeNoMenuEncerraOJogoEOsQuadrosParam()
    {
        // Captured by the setup lambda so the test can read the rotation after the scene is built.
        Transform contador = null;
        Cena("Menu", () =>
        {
            GameObject menu = new GameObject("Menu");
            menu.AddComponent<GerenciarJogo>();
            menu.AddComponent<MenuPrincipal>();
            contador = new GameObject("Contador").transform;
            // A nonzero spin makes any frame that still runs change the rotation, which the final
            // check relies on.
            contador.gameObject.AddComponent<Rodar>().velocidadeRotacao = 10f;
        });
        Motor.Quadro();
        Assert.False(Motor.Encerrado);
        Input.DefinirTecla(KeyCode.Escape, true);
        Motor.Quadro();
        Assert.True(Motor.Encerrado);
        Quaternion giro = contador.rotation;
        Motor.Quadros(5);
        // The rotation is equal after five more frames, so no update ran once `Motor.Encerrado`
        // became true.
        Assert.True(giro == contador.rotation);
    }

    [Fact]
    public void J06_TrocarCenaCarregaNoFimDoQuadroEMantemOsPersistentes()
    {
        GerenciarJogo jogo = null;
        GameObject persistente = null;
        Motor.RegistrarCena("Menu", () => new GameObject("DoMenu"));
        Cena("Introducao", () =>
        {
            jogo = new GameObject("Jogo").AddComponent<GerenciarJogo>();
            persistente = new GameObject("Radio");
            // An unusual layer lets the check after the load show that the same object survived
            // with its state.
            persistente.layer = 7;
        });
        Object.DontDestroyOnLoad(persistente);
        Motor.Quadros(10);
        // Time has to advance first; otherwise the reset to 0 after the load could not be told
        // apart from no change.
        Assert.True(Time.timeSinceLevelLoad > 0.1f);

        jogo.TrocarCena("Menu");
        // `TrocarCena` does not tear the scene down at once: the caller still exists and the old
        // scene stays active until the next frame.
        Assert.NotNull(jogo.gameObject);
        Assert.Equal("Introducao", SceneManager.GetActiveScene().name);
        Motor.Quadro();
        // Unity's overloaded equality makes a destroyed component compare equal to null.
        Assert.True(jogo == null);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(0f, Time.timeSinceLevelLoad);
        Assert.Equal(7, GameObject.Find("Radio").layer);
        Assert.NotNull(GameObject.Find("DoMenu"));

        // An unregistered name has to leave the active scene and its objects untouched after the
        // next frame.
        GameObject.Find("DoMenu").AddComponent<GerenciarJogo>().TrocarCena("Inexistente");
        Motor.Quadro();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("DoMenu"));
    }

    [Fact]
    public void J09_VolumeEmDecibeisESliderQuadrado()
    {
        AudioMixer mixer = new AudioMixer();
        mixer.ExporParametro("VolumeMusica", 0f);
        GerenciarVolume gerente = null;
        RectTransform controle = null;
        Cena("Opcoes", () =>
        {
            gerente = new GameObject("Volume").AddComponent<GerenciarVolume>();
            gerente.mixer = mixer;
            GameObject barra = new GameObject("Barra", typeof(RectTransform));
            ((RectTransform)barra.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 20f);
            controle = (RectTransform)Motor.Criar("Controle", barra.transform, true).transform;
            controle.gameObject.AddComponent<RedimensionadorControleSlider>();
        });
        // The first slider is wired to the manager before the frame, so its change reaches the
        // mixer.
        DefinirVolume slider = NovoSlider(gerente);
        Motor.Quadro();
        slider.AlterarVolume(0.1f);
        mixer.GetFloat("VolumeMusica", out float decibeis);
        // A slider value of 0.1 gives −20 dB, which equals 20·log10(0.1).
        Assert.Equal(-20f, decibeis, 3);

        DefinirVolume outro = NovoSlider(gerente);
        Motor.Quadro();
        // The second slider starts at 0.1 rather than a default, so a new slider reads back the
        // stored volume when it activates.
        Assert.Equal(0.1f, outro.GetComponent<Slider>().value, 4);
        Assert.Equal(28f, controle.rect.height, 3);
        Assert.Equal(28f, -2f * controle.rect.x, 3);
    }

    /// <summary>
    /// Builds a slider object while it is inactive, so its components only start after `gerente`
    /// and the value listener are set.
    /// </summary>
    private static DefinirVolume NovoSlider(GerenciarVolume gerente)
    {
        GameObject objeto = new GameObject("Musica");
        // Components added to an inactive object defer their activation callbacks until
        // `SetActive(true)` below.
        objeto.SetActive(false);
        DefinirVolume volume = objeto.AddComponent<DefinirVolume>();
        volume.gerente = gerente;
        objeto.AddComponent<Slider>().aoMudarValor = volume.AlterarVolume;
        objeto.SetActive(true);
        return volume;
    }
}
