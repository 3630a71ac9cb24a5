using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Controla as mordidas do peixe
/// </summary>
public class Peixe_Abocanhar : GerenciarDano
{
    // Lista dos jogadores já atingidos pela mordida
    public Dictionary<string, Contato> listaJogadores = new Dictionary<string, Contato>();
    // Componente responsável por definir os personagens
    private Transform personagens;

    // Transform que define a cabeça do peixe
    [Header("Abertura da boca")]
    public Transform cabeca;
    // Rotação inicial do peixe
    private Vector3 rotacaoInicialCabeca;
    // Transform que define a mandíbula do peixe
    private Transform mandibula;
    // Rotação inicial da mandíbula do peixe
    private Vector3 rotacaoInicialMandibula;

    // Distância mínima onde ele começa a abrir totalmente a boca e ocas a cabeça/pescoço
    public float distanciaSegura;
    // Distância máxima onde ele começa a fechar totalmente a boca e olhar para o respectivo personagem
    public float distanciaInsegura;
    // Angulação que ele pode rotacionar a cabeça (em z) no máximo de distância insegura e mínima segura (0 e 90 graus, respectivamente) e a mandíbula no dobro em relação a cabeça
    public float anguloDeAbertura;
    /// <summary>
    /// Busca os personagens e guarda as rotações iniciais da cabeça e da mandíbula
    /// </summary>
    void Start()
    {
        // faz uma referência ao personagem para achar os personagens
        Adicionar_Peixes referencia = null;
        // This walks up until an Adicionar_Peixes is found. If none exists, pai becomes null and
        // the loop throws.
        Transform pai = transform;
        while (referencia == null) {
            referencia = pai.GetComponent<Adicionar_Peixes>();
            pai = pai.parent;
        }
        personagens = referencia.personagens;

        // pega a mandíbula 
        mandibula = cabeca.GetChild(0);
        // pega a rotação inicial da cabeça e da mandíbula 
        rotacaoInicialCabeca = cabeca.localEulerAngles;
        // The starting angles are cached so each step rebuilds the pose from rest, rather than
        // adding to the last step's rotation.
        rotacaoInicialMandibula = mandibula.localEulerAngles;
    }
    /// <summary>
    /// Cálcula a movimentação da abertura da boca do peixe
    /// </summary>
    void FixedUpdate()
    {
        // Calcula o ângulo de rotação da cabeça em relação ao personagem mais perto
        // Variável para guardar a menor distância entre personagem e beginning da mandíbula
        float? distanciaMinima = null;
        // Personagem escolhido
        Transform personagemMaisPerto = null;
        // Para cada personagem no nivel
        for (int i = 0; i < personagens.childCount; i++)
        {
            Transform personagem = personagens.GetChild(i);
            // Se ele estiver vivo
            if (personagem.gameObject.activeSelf)
            {
                // As with the heron, the first child is used as the character's position.
                personagem = personagem.GetChild(0);
                // escolhe o personagem se for o primeiro a ser avaliado ou se o personagem for mais perto da mandíbula que o último verificado
                bool escolhido = false;
                float? distancia = null;
                // Se personagemMaisPerto for null é o primeiro personagem a ser avaliado
                if (personagemMaisPerto == null)
                {
                    escolhido = true;
                }
                else
                {
                    // a distancia entre o personagem e o início da mandíbula for menor que a minima
                    distancia = Vector3.Distance(mandibula.position, personagem.position);
                    // distanciaMinima is already set by the first candidate, so this comparison
                    // never sees null.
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
                        distanciaMinima = Vector3.Distance(mandibula.position, personagem.position);
                    }
                }
            }
        }

        // Atribui para novas variáveis as rotações inicias da cabeça e da mandíbula
        Vector3 rotacaoCabeca = rotacaoInicialCabeca;
        // If no character is close enough, these rest angles are written back, so the mouth closes
        // the moment a player leaves range.
        Vector3 rotacaoMandibula = rotacaoInicialMandibula;
        // Se achou algum personagem
        if (personagemMaisPerto != null)
        {
            // Se a distancia é segura total (ângulo máximo de abertura): distancia for menor ou igual a distancia segura
            if ((float)distanciaMinima < distanciaSegura || Mathf.Approximately((float)distanciaMinima, distanciaSegura))
            {
                // The mouth opens fully within distanciaInsegura and reaches 0 at distanciaSegura,
                // in a straight line between. Example: with the unsafe distance at 2, the safe one
                // at 6 and a distance of 4, the multiplier is 1 - 2/4 = 0.5.
                float multiplicador = 1f;
                // Mas se for maior que distância insegura é um multiplicador
                if (distanciaMinima > distanciaInsegura)
                {
                    // O multiplciador por uma fração entre a subtração da distaincia mínima e a distancia insegura pela distancia segura subtraída pela distancia insegura
                    multiplicador -= ((float)distanciaMinima - distanciaInsegura) / (distanciaSegura - distanciaInsegura);
                }
                // Calcula as rotações da cabeça e da mandíbula a soma da rotação original pelo multiplicador vezes o angulo de abertura máximo. 
                // Como em z o ângulo de rotação da cabeça está invertido, a qmandíbula é exatamente o revertimento da cabeça, fechando neste caso, faz o navlor ficar negativo em relação a original
                rotacaoCabeca.z += anguloDeAbertura * multiplicador;
                // The jaw turns twice the head angle in the opposite direction, so the gap opens
                // on both sides.
                rotacaoMandibula.z -= anguloDeAbertura * multiplicador * 2f;
            }
        }
        cabeca.localEulerAngles = rotacaoCabeca;
        mandibula.localEulerAngles = rotacaoMandibula;
    }

    /// <summary>
    /// Detecta as colisões do peixe
    /// </summary>
    /// <param name="contato">Objeto que colidiu com o peixe</param>
    /// <param name="velocidadeObjeto">Velocidade do objeto na colisão</param>
    public override void Colidir(GameObject contato, Vector3 velocidadeObjeto)
    {
        // adiciona o contato à lista de inimigos
        if (!listaInimigos.ContainsKey(contato.name))
        {
            // Entries are keyed by name, so two contacts with the same name share one entry. Once
            // desativado is set, it is never reset here.
            listaInimigos.Add(contato.name, new Contato());
        }
        // Para cada inimigo da lsita de inimigos
        foreach (KeyValuePair<string, Contato> contatoAtual in listaInimigos)
        {
            // Se o contato já não tiver causado dano e for esse contato
            if (contatoAtual.Key == contato.name && !contatoAtual.Value.desativado)
            {
                // Colide e desativa o contato para que ele não causa novamente mesmo que ainda inicializado
                contatoAtual.Value.desativado = true;
                // Danifica o personagem associado ao contato
                Danificar(contato.transform.parent.gameObject, velocidadeObjeto * forcaImpacto);
            }
        }

    }
    // Se o contato for de um personagem jogavel, causa dano
    void Danificar(GameObject contato, Vector3 forcaEmpurrao)
    {
        // adiciona o contato à lista de jogadores
        if (!listaJogadores.ContainsKey(contato.name))
        {
            // Each player is bitten at most once per name for this fish's lifetime, because
            // desativado is never cleared in this class.
            listaJogadores.Add(contato.name, new Contato(-1));
        }
        // Para cada jogador da lista de jogadores
        foreach (KeyValuePair<string, Contato> contatoAtual in listaJogadores)
        {
            // Se o contato já não tiver causado dano e for esse contato
            if (contatoAtual.Key == contato.name && !contatoAtual.Value.desativado)
            {
                // Colide e desativa o contato para que ele não causa novamente mesmo que ainda inicializado
                contatoAtual.Value.desativado = true;
                // Pega a referência ao script de gerenciamento do personagem
                GerenciarPersonagem referencia;
                referencia = contato.GetComponent<GerenciarPersonagem>();

                // Danifica caso a referencia tenha sido definida
                if (referencia != null)
                {
                    // Damage and knockback only apply when the parent of the contact has a
                    // GerenciarPersonagem. The force is the contact's velocity scaled by
                    // forcaImpacto.
                    referencia.Danificar(dano);
                    referencia.Empurrar(forcaEmpurrao);
                }
            }
        }

    }
}
