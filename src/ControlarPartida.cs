/*
 * Sets up a match scene. It takes over the character containers carried in from the previous
 * scene, or counts the ones placed in the scene when none were carried, and decides which scenery
 * object stays as the planet. MatarJogador lowers the live player count and stamps the end time
 * once at most one player remains. Update watches that stamp and, one second later, calls the
 * pause menu's EncerrarPartida.
 */
using UnityEngine;

public class ControlarPartida : MonoBehaviour
{
    private float horaFinal;
    private int jogadores;

    public GerenciarMenuPausa menu;

    private void Awake()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("Menu");
        if (obj != null)
        {
            menu = obj.GetComponent<GerenciarMenuPausa>();
        }

        GameObject transitor = GameObject.FindGameObjectWithTag("Transitor");
        if (transitor == null)
        {
            // With no carried object, this one takes the Transitor tag itself and counts only its
            // active children as players.
            tag = "Transitor";

            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf)
                {
                    jogadores++;
                }
            }

            Debug.Log("Modo de Testes! Fique atento e não envie a versão final com os personagens dentro da cena!");
        }
        else
        {
            // Children placed in the scene are removed at once, so only the carried-in containers
            // remain; DestroyImmediate makes childCount fall inside the loop.
            while (transform.childCount > 0)
            {
                DestroyImmediate(transform.GetChild(0).gameObject);
            }

            tag = transitor.tag;
            while (transitor.transform.childCount > 0)
            {
                // Taking child 0 every pass works because SetParent removes it from transitor,
                // which lowers childCount.
                Transform filho = transitor.transform.GetChild(0);
                if (filho.gameObject.activeSelf)
                {
                    jogadores++;
                }

                filho.SetParent(transform);
            }

            Destroy(transitor);
        }

        GameObject planeta = GameObject.FindGameObjectWithTag("Planeta");
        if (planeta == null)
        {
            planeta = GameObject.FindGameObjectWithTag("Cenario");
            DontDestroyOnLoad(planeta);
            planeta.tag = "Planeta";
        }
        else
        {
            DestroyImmediate(GameObject.FindGameObjectWithTag("Cenario"));
            menu.planeta = planeta;
        }
        planeta.SetActive(false);
    }

    public void MatarJogador()
    {
        jogadores--;
        // With 3 players, the second death leaves 1 and records the time; any later death
        // overwrites it.
        if (jogadores <= 1)
        {
            horaFinal = Time.timeSinceLevelLoad;
        }
    }

    private void Update()
    {
        // horaFinal stays 0 until it is set, and the second check treats 0 as "not over"; after
        // the delay the menu call repeats on each frame.
        if(Time.timeSinceLevelLoad > horaFinal + 1f && horaFinal != 0f)
        {
            menu.EncerrarPartida();
        }
    }
}
