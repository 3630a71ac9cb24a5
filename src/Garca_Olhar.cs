using UnityEngine;
/// <summary>
/// Controla o ato virar a cabeça em direção ao personagem mais proximo
/// </summary>
public class Garca_Olhar : MonoBehaviour
{
    // Objeto interno que serve para calcular a posição dos olhos e a direção da cabeça
    public Transform pescoco;
    // Lista dos personagens dentro do nível
    public Transform personagens;
    // Script responsável por mover o pássaro
    private Garca_Voar voo;
    // Componente responsável por animar o pássaro
    private Animator animador;
    // Angulação de rotação do pássaro
    private float angulo;
    // Tempo de suavização da rotação da cabeça
    [RangeAttribute(0f,1f)]
    public float tempoRotacaoCabeca = 0.2f;
    // Velocidade de rotação
    private float velocidadeRotacao;
    void Start()
    {
        // Seleciona os componentes
        voo = GetComponent<Garca_Voar>();
        animador = GetComponent<Animator>();
    }
    /// <summary>
    /// Only characters in front of the heron's direction of travel are considered. If none qualify,
    /// the head eases back to angle 0.
    /// </summary>
    void FixedUpdate()
    {
        // Calcula o ângulo de rotação da cabeça em relação ao personagem mais perto
        // Variável para guardar a menor distância entre personagem e meio do olho
        float? distanciaMinima = null;
        // Personagem escolhido
        Transform personagemMaisPerto = null;
        // Para cada personagem no nivel
        for (int i = 0; i < personagens.childCount; i++)
        {
            Transform personagem = personagens.GetChild(i);
            // se o personagem estiver vivo
            if (personagem.gameObject.activeSelf)
            {
                // The first child is taken as the character's position, so each entry in
                // personagens must have at least one child.
                personagem = personagem.GetChild(0);
                // Verifca se tem a frente dele
                bool a_frente_do_seu_olhar = false;
                // sentido true means flying left, so "in front" means a smaller x.
                if (voo.sentido)
                {
                    if (personagem.position.x < pescoco.position.x)
                    {
                        a_frente_do_seu_olhar = true;
                    }
                }
                else
                {
                    if (personagem.position.x > pescoco.position.x)
                    {
                        a_frente_do_seu_olhar = true;
                    }
                }
                // escolhe o personagem se:
                if (a_frente_do_seu_olhar)
                {
                    // for o primeiro de todos
                    bool escolhido = false;
                    float? distancia = null;
                    if (personagemMaisPerto == null)
                    {
                        escolhido = true;
                    }
                    else
                    {
                        // ou se a distancia entre o personagem e o olho for menor que a minima
                        distancia = Vector3.Distance(pescoco.position, personagem.position);
                        // For the first candidate the distance is computed further down, so
                        // distanciaMinima is never null by the time this comparison runs.
                        if (distancia < distanciaMinima)
                        {
                            escolhido = true;
                        }
                    }
                    if (escolhido)
                    {
                        personagemMaisPerto = personagem;
                        if (distancia != null)
                        {
                            distanciaMinima = distancia;
                        }
                        else
                        {
                            distanciaMinima = Vector3.Distance(pescoco.position, personagem.position);
                        }
                    }
                }
            }
        }
        // Calcula o angulo de rotação da cabeça
        float anguloAlvo = 0;
        // Se achou algum personagem mais perto
        if (personagemMaisPerto != null)
        {
            // criar linha dos olhos até o personagem
            Vector3 dirPersonagem = personagemMaisPerto.position - pescoco.position;
            // z is dropped so that depth does not affect the angle in the 2D plane.
            dirPersonagem.z = 0;
            // Calcula um vetor olhando para o lado olhando para o lado da esquerda ou seja, o 180º sendo a ausencia de rotação baseado na esquerda
            Vector3 dirLadoAberto = transform.right * -1f;
            // Calcula a angulação baseado no multiplicador de posição em y para que ele calcule usando trigonometria o angulo entre o vetor direção do personagem e vetor lado aberto direção da esquerda
            anguloAlvo = Vector3.Angle(dirPersonagem, dirLadoAberto) * (personagemMaisPerto.position.y < pescoco.position.y ? -1 : 1);
        }
        // Calcula uma rotação suavizada para o angulo calcula anteriormente
        angulo = Mathf.SmoothDampAngle(angulo, anguloAlvo, ref velocidadeRotacao, tempoRotacaoCabeca);
        //Muda o valor da estado da animação baseado na rotação da cabeça suavizada calculada antes
        animador.SetFloat("Angulo", angulo);
    }
}
