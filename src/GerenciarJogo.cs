/*
 * Lets UI events load a scene by name or quit the application; the log line marks the quit, which
 * the editor ignores.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GerenciarJogo : MonoBehaviour
{
    public void TrocarCena(string cena)
    {
        SceneManager.LoadScene(cena);
    }

    public void FinalizarJogo()
    {
        Debug.Log("====================================== Jogo Encerrado ======================================");
        Application.Quit();
    }
}
