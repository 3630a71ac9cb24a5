using UnityEngine;

/// <summary>
/// Colours the trail with the sprite's first pixel, fading to an unset colour.
/// </summary>
public class CorRastro : MonoBehaviour
{

    TrailRenderer rastro;
    SpriteRenderer textura;

    public Color cor;
    /// <summary>
    /// Never assigned, so it holds default(Color), all channels zero, which fades the trail to
    /// fully transparent black.
    /// </summary>
    Color transparente;
    // Start is called before the first frame update
    void Start()
    {
        textura = GetComponent<SpriteRenderer>();//Acessa a textura do objeto, que no caso seria o de pegar
        rastro = GetComponent<TrailRenderer>(); //Acessa o rastro desse objeto, no caso o da trilha
        // Reads the bottom-left pixel of the sprite's region in its texture; GetPixel requires the
        // texture to be readable.
        cor = textura.sprite.texture.GetPixel((int)textura.sprite.textureRect.x, (int)textura.sprite.textureRect.y);//Pega uma cor específica pelas coordenadas da textura
        rastro.startColor = cor; //Define a cor de início para a trilha
        rastro.endColor = transparente; //Define a cor do fim para a trilha
    }

}
