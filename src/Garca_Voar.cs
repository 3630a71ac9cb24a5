using UnityEngine;
/// <summary>
/// Mova o pássaro de um lado para o outro do cenário
/// </summary>
public class Garca_Voar : MonoBehaviour
{
    // Componente interno
    private Rigidbody corpo;

    // Ponta do pé direito, usada para saber se o pássaro atravessou
    public Transform pontaPeDireito;
    // Limites horizontais
    public Transform cenarioEsquerda;
    /// <summary>
    /// Each bound comes from the outer edge of its own marker object, treated as a unit quad scaled
    /// in x.
    /// </summary>
    public Transform cenarioDireita;
    // COordenadas dos limites horizontais
    private float limiteEsquerda;
    private float limiteDireita;

    // velocidade que ele movimentará em x
    [RangeAttribute(0f, 10f)]
    public float velocidade = 1f;
    // sentido que ele se movimentará em x. Verdadeira esquerda, falso direita
    public bool sentido = true;
    // Altura máxima e mínima em que ele pode surgir no cenário
    [Header("Limites")]
    public float cima = 2.5f;
    public float baixo = -3.5f;
    // Tempo maximo e minimo que ele permanecerá fora da tela do cenário
    [Header("Tempo fora da tela")]
    public float tempoMinimo = 1f;
    public float tempoMaximo = 10f;
    // Intervalo de tempo escolhido para permanecer fora da tela no cenário
    private float tempoRestanteFora;
    // caixa de som
    private AudioSource caixaSom;
    // indica se foi tocado um som especifico de que ta entrando
    private bool tocouSom;

    /// <summary>
    /// Calcula uma posição em y randomica, calcula os limites horizontais e sorte o lado que ele irá surgir
    /// </summary>
    void Start()
    {
        // seleciona o corpo rigido
        corpo = GetComponent<Rigidbody>();
        // calcula limites horizontais esquerdo
        limiteEsquerda = cenarioEsquerda.localPosition.x - (cenarioEsquerda.localScale.x / 2f);
        // calcula limites horizontais direito
        limiteDireita = cenarioDireita.localPosition.x + (cenarioDireita.localScale.x / 2f);
        // Sorteia em um dos limites
        SorteiaLado();
        // sorteia uma posição em y randomica
        NovaPosicao();
        // calcula o tempo do pássaro entrar na tela
        tempoRestanteFora = Random.Range(tempoMinimo, tempoMaximo);
        // seleciona o som a ser usado pelo pássaro
        caixaSom = GetComponent<AudioSource>();

    }
    /// <summary>
    /// Sorteia um dos lados horizontais que o pássaro vai surgir
    /// </summary>
    void SorteiaLado()
    {
        // Escolhe entre 50/50 % de chance e se cair do lado direito fica exatamente igual inverte o X e sua rotação em y
        if (Random.value > 0.5f)
        {
            // Mirroring x assumes the heron was placed on the left side around x 0. Inverter then
            // flips sentido and the facing to match.
            transform.localPosition = new Vector3(transform.localPosition.x * -1f, transform.localPosition.y, transform.localPosition.z);
            Inverter();
        } 
    }
    /// <summary>
    /// Verifica se o pássaro inteiro atravessou a área do cenário
    /// </summary>
    bool Atravessou()
    {
        // Verifica pelo ponto do pé direito, dependendo do seu sentido, se atravessou do outro lado
        if (sentido && pontaPeDireito.position.x > limiteEsquerda)
        {
            // The right foot tip is the reference point, so the heron has crossed only when that
            // point passes the far edge, not when its centre does.
            return false;
        }
        else if (!sentido && pontaPeDireito.position.x < limiteDireita)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sorteia randomicamente uma posição em y dentro dos seus limites em cima e em baixo
    /// </summary>
    void NovaPosicao()
    {
        Vector3 pos = transform.localPosition;
        // y é totalmne aleatório
        pos.y = Random.Range(baixo, cima);
        transform.localPosition = pos;
    }
    /// <summary>
    /// Inverte o sentido e a rotação dele em y
    /// </summary>
    private void Inverter()
    {
        // With the Y rotation at 180 the sprite is mirrored to face right. At 0 it faces left,
        // which matches sentido true meaning leftward travel.
        sentido = !sentido;
        // faz a rotação ir para o lado esquerdo
        if (sentido) {
            transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
        // faz a rotação ir para o lado direito
        else
        {
            transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        }
    }
    /// <summary>
    /// Toca o som de chegada com um pitch randomico, uma única vez por entrada
    /// </summary>
    private void TocarSom()
    {
        // caso já tenha tocado o som não faz nada
        if (!tocouSom)
        {
            tocouSom = true;
            // altera o pitch randomicamente
            caixaSom.pitch = Random.Range(0.8f, 1.2f);
            // toca o som da chegada
            caixaSom.Play();
        }
    }
    /// <summary>
    /// Movimenta o pássaro no cenário de um lado horizontal para o outro
    /// </summary>
    void FixedUpdate()
    {
        // caso o tempeo seja maior que 0 o pássaro não vai se movimentar ainda, tempo de espera
        if (tempoRestanteFora > 0f)
        {
            corpo.velocity = Vector3.zero;
            tempoRestanteFora -= Time.fixedDeltaTime;
            // caso esteja prestes a deixar o pássaro entrar no cenário toca o som da chegada 
            if (tempoRestanteFora < 0.5f)
            {
                // This plays once, in the last half second of the wait, because tocouSom stops
                // repeats until the next crossing.
                TocarSom();
            }
        }
        // se acabou o tempo de espera movimenta o rigid body
        else
        {
            // Velocity is set every physics step, so outside forces cannot change the path. A
            // negative x goes left when sentido is true.
            corpo.velocity = new Vector3(velocidade * (sentido ? -1 : 1), 0f, 0f);
        }
        // caso já tenha atravessado a área por completo, reinicia as propriedades para o sorteamento de novas propriedades e vetores de voo
        if (Atravessou())
        {
            // After a crossing the heron stays at its exit x. Inverter makes it fly back, so it
            // re-enters from the side where it left.
            tocouSom = false;
            NovaPosicao();
            Inverter();
            tempoRestanteFora = Random.Range(tempoMinimo, tempoMaximo);
        }
    }

}
