/*
 * Launches the two bodies under the first child once, as soon as the shield object becomes active,
 * and then starts the tutorial's advance countdown.
 */
using UnityEngine;

public class ArremessarTutorial : MonoBehaviour
{
    public ControlarTutorial gerenteTutorial;
    public GameObject escudoJogador;
    // Start is called before the first frame update
    void Start()
    {
        Transform disparoJogador = transform.GetChild(0);
        GerenciarDisparo daParede = disparoJogador.GetComponent<GerenciarDisparo>();
        daParede.diretor = GetComponent<DiretorDisparos>();
    }

    /// <summary>
    /// Horizontal impulse of 800 along x, applied to each of the two bodies.
    /// </summary>
    Vector3 forcaDisparo = new Vector3(800, 0.0f, 0.0f);
    bool disparou;

    private void FixedUpdate()
    {
        if (escudoJogador.activeSelf && !disparou)
        {
            Transform disparoJogador = transform.GetChild(0);
            Rigidbody rbSku = disparoJogador.GetChild(0).GetComponent<Rigidbody>();
            Rigidbody rbEvee = disparoJogador.GetChild(1).GetComponent<Rigidbody>();
            rbSku.useGravity = true;
            rbEvee.useGravity = true;
            rbSku.AddForce(forcaDisparo, ForceMode.Impulse);
            rbEvee.AddForce(forcaDisparo, ForceMode.Impulse);
            gerenteTutorial.IniciarProximo();
            // Latches so the launch and the countdown start happen only on the first qualifying
            // physics step.
            disparou = true;
        }
    }
}
