using UnityEngine;
using UnityEngine.Experimental.U2D.Animation;
/// <summary>
/// Mudar o número de balas que o personagem possui na arma
/// </summary>
public class ContadorTiros : MonoBehaviour
{
    // Seleciona o script dos componentes do personagem
    private GerenciarPersonagem personagem;
    // Número de balas
    private int numTiros;
    // Modificador da roupa da arma do personagem indicando a quantidade de balas
    private SpriteResolver roupaArma;

    /// <summary>
    /// The loop walks up the parents until it finds GerenciarPersonagem. If there is none, pai
    /// becomes null and GetComponent throws.
    /// </summary>
    void Start()
    {
        // seleciona o componente
        roupaArma = GetComponent<SpriteResolver>();
        // Faz o loop até que ache os componentes 
        Transform pai = transform;
        while (personagem == null)
        {
            personagem = pai.GetComponent<GerenciarPersonagem>();
            pai = pai.parent;
        }
        // seleciona o número de projeteis
        numTiros = personagem.ProjeteisRemanescentes();
    }

    /// <summary>
    /// The ammo count is polled each physics step, and the sprite is only changed when the count
    /// differs from the last value seen.
    /// </summary>
    void FixedUpdate()
    {
        // Se o valor do número de tiros de antes, for diferente do valor de agora (1 frame depois) o count dos tiros é mexido
        if (numTiros != personagem.ProjeteisRemanescentes())
        {
            numTiros = personagem.ProjeteisRemanescentes();
            // muda a categoria da arma para o valor de agora ( 1 frame depois)
            roupaArma.SetCategoryAndLabel(numTiros.ToString(), roupaArma.GetLabel());
        }
    }
}
