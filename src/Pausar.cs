/*
 * Lets each player toggle the pause menu with its Cancelar button, suffixed by the object's tag,
 * or with its Controle flag. The menu reference is looked up every frame until the parent's
 * ControlarPartida provides one.
 */
using UnityEngine;

public class Pausar : MonoBehaviour
{
    private GerenciarMenuPausa menu;
    private Controle controle;
    private bool pausar;
    private bool pressionando;
    void Start()
    {
        controle = GetComponent<Controle>();
    }

    void Update()
    {
        if(menu == null)
        {
            menu = transform.parent.GetComponent<ControlarPartida>()?.menu;
        }
        else
        {
            string nomeBotao = "Cancelar" + gameObject.tag;
            pausar = Input.GetButton(nomeBotao);
            if(pausar || controle.pausar)
            {
                pausar = true;
            }
            // Edge detection: only the first frame of a held press counts, and pressionando resets
            // once the input is released.
            if(pausar)
            {
                if(!pressionando)
                {
                    pressionando = true;
                }
                else
                {
                    pausar = false;
                }
            }
            else
            {
                pressionando = false;
            }
            if(pausar)
            {
                if(menu.Pausado())
                {
                    menu.Continuar(gameObject);
                }
                else
                {
                    menu.Pausar(gameObject);
                }
            }
        }
    }
}
