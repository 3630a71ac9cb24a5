/*
 * On the main menu, holding Escape asks the GerenciarJogo on this object to end the game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuPrincipal : MonoBehaviour
{
    public void Update()
    {
        if(Input.GetKey(KeyCode.Escape))
        {
            GetComponent<GerenciarJogo>().FinalizarJogo();
        }
    }
}
