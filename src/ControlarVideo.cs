/*
 * Keeps one background video object alive across scene loads and fades an intro video out. When a
 * "Video" object loads while another one survives from a previous scene, the newer one hands its
 * buttons and camera to the older one, moves it into the current scene and destroys itself.
 * Registered buttons mark the object to survive the next load. IniciarDesbotamento starts a
 * FixedUpdate fade of the screen material's alpha, which ends by destroying the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControlarVideo : MonoBehaviour
{
    public float tempoDesbotamento = 2;

    public List<Button> botoesRegistrados = new List<Button>();

    public Camera cameraAtual;

    private Color cor = Color.white;

    private bool desbotar;

    private float tempoAtual;

    private MeshRenderer tela;

    private void Awake()
    {
        if (gameObject.CompareTag("IntroVideo"))
        {
            // An intro video replaces any background video that survived from before.
            Destroy(GameObject.FindGameObjectWithTag("Video"));
        }
        if (gameObject.CompareTag("Video"))
        {
            GameObject intro = GameObject.FindGameObjectWithTag("IntroVideo");
            if (intro != null)
            {
                // The surviving intro fades out and gets this scene's camera; parenting and then
                // unparenting moves it into the current scene as a root object.
                intro.GetComponent<ControlarVideo>().IniciarDesbotamento();
                intro.transform.SetParent(transform);
                intro.transform.parent = null;
                intro.GetComponentInChildren<Canvas>().worldCamera = cameraAtual;
            }
            else
            {
                GameObject[] videos = GameObject.FindGameObjectsWithTag("Video");
                // One match means this is the only video, so it wires its own buttons. Two matches
                // mean an older one survived, and that one is kept instead.
                if(videos.Length == 1)
                {
                    RegistrarBotoes(botoesRegistrados);
                }
                if(videos.Length == 2)
                {
                    int anterior = 0;
                    // The order of FindGameObjectsWithTag results is not fixed, so the index of
                    // the other object is picked by comparing against this one.
                    if (videos[0] == gameObject)
                    {
                        anterior = 1;
                    }
                    ControlarVideo videoAntigo = videos[anterior].GetComponent<ControlarVideo>();

                    videoAntigo.RegistrarBotoes(botoesRegistrados);
                    videoAntigo.cameraAtual = cameraAtual;

                    videos[anterior].transform.SetParent(transform);
                    videos[anterior].transform.parent = null;
                    Destroy(gameObject);
                }
            }

        }
        tela = GetComponentInChildren<MeshRenderer>();
    }

    public void RegistrarBotoes(List<Button> botoes)
    {
        foreach(Button b in botoes)
        {
            // Each listener only keeps the object across the next scene load; the click does not
            // load a scene here.
            b.onClick.AddListener(delegate { TransitarCena(); });
        }
    }

    public void TransitarCena()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void IniciarDesbotamento()
    {
        desbotar = true;
        tempoAtual = tempoDesbotamento;
    }

    private void FixedUpdate()
    {
        if (desbotar)
        {
            // With tempoDesbotamento 2 and a 0.02 step, alpha goes 1, 0.99, and so on. It drops
            // below zero after roughly 100 steps, and the object is then destroyed.
            float alfa = tempoAtual / tempoDesbotamento;
            if (alfa < 0)
            {
                cor.a = 0;
                Destroy(gameObject);
            }
            else
            {
                cor.a = alfa;
            }
            tempoAtual -= Time.fixedDeltaTime;
            tela.materials[0].SetColor("_BaseColor", cor);
        }
    }
}
