using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// controla o movimento da cobra
/// </summary>
public class ControlarCobra : MonoBehaviour
{
    // GameObject Diretor
    [Header("Corpo")]
    public GameObject diretorCobra;
    // GameObject que representa a cabeça da cobra. 
    public GameObject cabecaCobra;
    // GameObject que representa as partes do corpo da cobra
    public GameObject corpoCobra;
    // GameObject que representa a cauda da cobra
    public GameObject caudaCobra;
    // Número de segmentos do corpo atual
    private int tamanhoCorpo;
    // Posição no scene da nova cobra
    private Vector3 proximaPosicao;
    // Quaternion que irá definir a direção inicial da cobra
    private Quaternion rotacaoInicial;
    // Componente que vai movimentar a cobra
    private Rigidbody corpoRigidoDiretor;
    // Velocidade linear da cobra
    private float velocidadeLinear;
    // Velocidade angular da cobra
    private float velocidadeAngular;
    // Tamanho mínimo de segmentos do corpo da cobra
    [RangeAttribute(1f, 100f)]
    public int tamanhoCorpoMinimo = 1;
    // Tamanho máximo de segmentos do corpo da cobra
    [RangeAttribute(1f, 100f)]
    public int tamanhoCorpoMaximo = 10;
    // Incremento do número de segmentos do corpo da cobra
    [RangeAttribute(1f, 5f)]
    public int incrementoSegmentos = 2;
    // Lista de segmentos do corpo da cobra
    private List<SegmentoCorpo> corpo = new List<SegmentoCorpo>();
    /// <summary>
    /// Movement speeds are sampled once per crossing in Direcionar; the angular speed gets a random
    /// sign, so the snake can curve either way.
    /// </summary>
    [Header("Movimento")]
    // Velocidade mínima da cobra rastejar
    public float velocidadeLinearMinima = 1f;
    // Velocidade máxima da cobra rastejar
    public float velocidadeLinearMaxima = 10f;
    // Velocidade angular miníma autononmo da cobra
    public float velocidadeAngularMinima = 0.1f;
    // Velocidade angular máxima da cobra
    public float velocidadeAngularMaxima = 1f;
    // Fundo do nível
    [Header("Limites Do Cenário")]
    public Transform fundo;
    // Posição dos personagens
    public Transform personagens;
    // Lado da tela em que a cobra será desenhada
    private int ladoTela;
    // Coordenadas de limites da tela
    private float limiteEsquerda, limiteDireita, limiteCima, limiteBaixo;
    // Coordenadas limites apra fazer a cobra entrar na tela
    [Header("Limites do Surgimento Dentro da Tela")]
    public float esquerda = -6f;
    public float direita = 6f;
    public float cima = 3f;
    public float baixo = -3f;
    // Tamanho da cabeça da cobra
    private Vector3 tamanhoCabeca;
    // Tempo mínimo que a cobra ficará fora da tela após desaparecer em algum dos lados do cenário
    [Header("Tempo fora da tela")]
    public float tempoMinimo;
    // Tempo máximo que a cobra ficará fora da tela após desaparecer em algum dos lados do cenário
    public float tempoMaximo;
    // Tempo em que a cobra ficará fora da tela após desaparecer em algum dos lados do cenário
    private float tempoRestanteFora;
    // Caixa de som da cobra
    private AudioSource caixaSom;
    // Sons da cobra quando está dentro da tela
    [Header("Sons")]
    public List<AudioClip> sonsDentro = new List<AudioClip>();
    // Sons da cobra quando ela está em algum dos lados do cenário esperando para entrar
    public List<AudioClip> sonsVindo = new List<AudioClip>();
    // Indica se já tocou o som decidido quando a cobra for aparecer na tela
    private bool tocouSomDentro;
    // Indica se já tocou o som decidido quando a cobra estiver nos lados do cenário esperando para entrar
    private bool tocouSomVindo;
    /// <summary>
    /// Order matters here: the bounds and the head size must exist before PosicionaAoLado uses
    /// them, and the director must exist before AumentarCorpo attaches the head's joint to it.
    /// </summary>
    void Start()
    {
        // Calculando os limites do cenário
        limiteEsquerda = fundo.localPosition.x - (fundo.localScale.x / 2f);
        // The background is treated as a unit quad, so its scale is its size in world units. With
        // a position x of 0 and a scale x of 20, the edges fall at -10 and 10.
        limiteDireita = fundo.localPosition.x + (fundo.localScale.x / 2f);
        limiteCima = fundo.localPosition.y + (fundo.localScale.y / 2f);
        limiteBaixo = fundo.localPosition.y - (fundo.localScale.y / 2f);
        // Calculando o tamanho da cabeça da cobra
        for (int i = 0; i < cabecaCobra.transform.childCount; i++)
        {
            // Only the head's direct children are measured. The tallest renderer wins, so
            // tamanhoCabeca is the bounds size of that one child, not the combined size.
            Renderer renderizador = cabecaCobra.transform.GetChild(i).GetComponent<Renderer>();
            if (renderizador != null)
            {
                if (renderizador.bounds.size.y > tamanhoCabeca.y)
                {
                    tamanhoCabeca = renderizador.bounds.size;
                }
            }
        }
        // Calcula qual o lado do cenário em que a cobra irá surgir e calcula um vetor de rotação da cobra (em z) e do ponto inicial de criação
        Direcionar();
        // Posiciona a cobra totalemnte ao lado do cenário
        PosicionaAoLado();
        // Posiciona a cobra dentro do cenário
        NovaPosicao();
        // Calcula um número de segmentos do corpo da cobra
        tamanhoCorpo = tamanhoCorpoMinimo;
        // Aumenta o corpo para alcançar o número especificado
        AumentarCorpo();
        // Calcula um tempo da cobra ficar fora da tela
        tempoRestanteFora = Random.Range(tempoMinimo, tempoMaximo);
        // Seleciona a caixa de som
        caixaSom = GetComponent<AudioSource>();
    }
    /// <summary>
    /// Calcula qual o lado do cenário em que a cobra irá surgir e calcula um vetor de rotação da cobra (em z) e do ponto inicial de criação
    /// </summary>
    private void Direcionar()
    {
        // Random.Range on ints excludes the upper value, so ladoTela is always 0 to 3. It picks
        // one of the four branches below.
        ladoTela = Random.Range(0, 4);
        if (ladoTela == 0)
        {
            // Surge pela esquerda e olha para a direita
            rotacaoInicial = Quaternion.Euler(0f, 0f, 0f);
        }
        else if (ladoTela == 1)
        {
            // Surge pela direita e olha para a esquerda
            rotacaoInicial = Quaternion.Euler(0f, 0f, 180f);
        }
        else if (ladoTela == 2)
        {
            // Surge por cima e olha para baixo
            rotacaoInicial = Quaternion.Euler(0f, 0f, 270f);
        }
        else if (ladoTela == 3)
        {
            // Surge por baixo e olha para cima
            rotacaoInicial = Quaternion.Euler(0f, 0f, 90f);
        }
        // If the minimum is greater than the maximum, Random.Range still returns a value between
        // the two, so the inspector order is not enforced.
        velocidadeLinear = Random.Range(velocidadeLinearMinima, velocidadeLinearMaxima);
        velocidadeAngular = Random.Range(velocidadeAngularMinima, velocidadeAngularMaxima);
        // Half the time the angular speed is flipped to negative, which makes the snake turn
        // clockwise.
        velocidadeAngular *= Random.value < 0.5f ? 1 : -1;
    }
    /// <summary>
    /// Posiciona a cobra totalmente fora do cenário, no lado sorteado, afastada pelo tamanho da cabeça
    /// </summary>
    private void PosicionaAoLado()
    {
        if (ladoTela == 0)
        {
            // The head width is also used as the margin on the top and bottom sides
            // (tamanhoCabeca.x). This way the head starts fully past the edge, whatever the
            // rotation.
            proximaPosicao = new Vector3(limiteEsquerda - tamanhoCabeca.x, 0f, proximaPosicao.z);
        }
        else if (ladoTela == 1)
        {
            proximaPosicao = new Vector3(limiteDireita + tamanhoCabeca.x, 0f, proximaPosicao.z);
        }
        else if (ladoTela == 2)
        {
            // On the vertical sides the offset still uses x, because the snake is rotated 90 or
            // 270 degrees and its length lies along its local x.
            proximaPosicao = new Vector3(0f, limiteCima + tamanhoCabeca.x, proximaPosicao.z);
        }
        else if (ladoTela == 3)
        {
            proximaPosicao = new Vector3(0f, limiteBaixo - tamanhoCabeca.x, proximaPosicao.z);
        }
    }
    /// <summary>
    /// Recalcula onde os segmentos da cobra pode ser desenhados em seu próximo spawn
    /// </summary>
    /// <param name="tamanho">Tamanho do segmento que será desenhado</param>
    /// <returns>Nova posiçao da cobra (multiplicada pelo tamanho do objeto)</returns>
    private Vector3 CalcularProximaPosicao(Vector3 tamanho)
    {
        // se o lado da tela for qualquer um dos lados esquerdo apenas volta o valor de x para a posição da cobra no cenário (em x) mais o tamanho do seu corpo/cabeça
        if (ladoTela == 0)
        {
            // Each call moves proximaPosicao one step further away from the screen, opposite to
            // the facing direction, so the segments line up behind the head. The field itself
            // changes, not just the returned value.
            proximaPosicao.x -= tamanho.x;
        }
        else if (ladoTela == 1)
        {
            proximaPosicao.x += tamanho.x;
        }
        // se o lado da tela for qualquer um dos onferiores apenas volta o valor de y para a posição da cobra no cenário (em y) mais o tamanho do seu corpo/cabeça
        else if (ladoTela == 2)
        {
            // Vertical sides also step by tamanho.x, for the same rotation reason as in
            // PosicionaAoLado.
            proximaPosicao.y += tamanho.x;
        }
        else if (ladoTela == 3)
        {
            proximaPosicao.y -= tamanho.x;
        }
        return proximaPosicao;
    }
    /// <summary>
    /// Sorteia a posição de entrada ao longo do lado escolhido e cria o diretor que movimenta a cobra
    /// </summary>
    void NovaPosicao()
    {
        // Only the axis along the edge is randomised. The other coordinate keeps the off-screen
        // offset set by PosicionaAoLado.
        Vector3 pos = proximaPosicao;
        // nos lados esquerdo e direito o y é aleatório
        if (ladoTela < 2)
        {
            pos.y = Random.Range(baixo, cima);
        }
        // em cima e embaixo o x é aleatório
        else
        {
            pos.x = Random.Range(esquerda, direita);
        }
        proximaPosicao = pos;

        // The new director is created before the old one is destroyed, so corpoRigidoDiretor
        // always points to a live object when the head's joint is connected.
        GameObject diretor = Instantiate(diretorCobra, proximaPosicao, rotacaoInicial, transform);
        diretor.name = "Diretor";
        // destrói o antigo corpo rígido da cabeça da cobra
        if (corpoRigidoDiretor != null)
        {
            Destroy(corpoRigidoDiretor.gameObject);
        }
        // pega a referência do componente que movimenta a cobra
        corpoRigidoDiretor = diretor.GetComponent<Rigidbody>();
    }
    /// <summary>
    /// Calcula o incremento dos segmentos do corpo e gera o corpo da cobra de acordo com seu tamanho no momento
    /// </summary>
    void AumentarCorpo()
    {
        // These clamps run every rebuild, so inspector values below 1 or an inverted min/max are
        // corrected at runtime.
        if (tamanhoCorpoMinimo < 1)
        {
            tamanhoCorpoMinimo = 1;
        }

        if (tamanhoCorpoMaximo < tamanhoCorpoMinimo)
        {
            tamanhoCorpoMaximo = tamanhoCorpoMinimo;
        }
        // incrementa o tamanho do corpo sem passar do máximo
        tamanhoCorpo += incrementoSegmentos;
        // The size grows by incrementoSegmentos per crossing and then stays at the maximum.
        // Example: with min 1, step 2 and max 10, the sizes go 3, 5, 7, 9, 10, 10.
        if (tamanhoCorpo > tamanhoCorpoMaximo)
        {
            tamanhoCorpo = tamanhoCorpoMaximo;
        }
        // Montando o segmento da cabeça
        SegmentoCorpo cabeca = NovoSegmentoCobra(cabecaCobra, "Cabeca");
        //Ajusta a junta da cabeça com o diretor
        cabeca.junta.connectedBody = corpoRigidoDiretor;
        // Cria os segmentos frontais da cobra
        for (int i = 0; i < tamanhoCorpo - 2; i++)
        {
            // corpo already holds the new segment at this point, so Count - 2 is the segment just
            // in front of it. On the first pass that is the head.
            SegmentoCorpo segmento = NovoSegmentoCobra(corpoCobra, "Corpo (" + corpo.Count + ")");
            // Ajusta a junta do segmento a frente dele
            segmento.junta.connectedBody = corpo[corpo.Count - 2].corpoRigido;
        }
        // Cria o segmento da cauda ligado ao segmento a frente dele
        if (tamanhoCorpo > 1)
        {
            // The tail is counted in tamanhoCorpo, as is the head, which is why the loop above
            // creates tamanhoCorpo - 2 middle segments.
            SegmentoCorpo cauda = NovoSegmentoCobra(caudaCobra, "Cauda");
            // Ajusta a junta do segmento a frente dele
            cauda.junta.connectedBody = corpo[corpo.Count - 2].corpoRigido;
        }
    }
    /// <summary>
    /// Calcula um novo segmento do corpo da cobra
    /// </summary>
    /// <param name="parteCorpo">Objeto que representará o segmento do corpo</param>
    /// <param name="nome">Nome do segmento do corpo</param>
    /// <returns>Segmento criado</returns>
    SegmentoCorpo NovoSegmentoCobra(GameObject parteCorpo, string nome)
    {
        // Despite its name, this holds the spawn position, not a size.
        Vector3 proximoTamanho;
        // Clcula a próxima posição se for a cabeça
        if (parteCorpo == cabecaCobra)
        {
            // The head takes the current position as it is and does not advance proximaPosicao, so
            // the first body segment is offset from the head's position.
            proximoTamanho = proximaPosicao;
        }
        // Calcula a próxima posição se for o corpo(no próprio objetío temos um renderizador)
        else if (parteCorpo.GetComponent<Renderer>() != null)
        {
            // Only extents (half the size) are used as the step, so neighbouring segments overlap
            // by about half their length.
            proximoTamanho = CalcularProximaPosicao(parteCorpo.GetComponent<Renderer>().bounds.extents);
        }
        // Calcula a próxima posição se for a cauda (os renderizadores ficam nos filhos do objeto)
        else
        {
            Vector3 tamanho = new Vector3();
            for (int i = 0; i < parteCorpo.transform.childCount; i++)
            {
                Renderer renderizador = parteCorpo.transform.GetChild(i).GetComponent<Renderer>();
                if (renderizador.bounds.extents.x > tamanho.x)
                {
                    // The widest child's extents are the step distance for the tail.
                    tamanho = renderizador.bounds.extents;
                }
            }
            proximoTamanho = CalcularProximaPosicao(tamanho);
        }
        // Montando o segmento do corpo
        GameObject segmento = Instantiate(parteCorpo, proximoTamanho, rotacaoInicial, transform);
        segmento.name = nome;
        // Conecta com o script que define suas propriedades
        SegmentoCorpo corpo = new SegmentoCorpo(segmento.transform, fundo);
        // Adiciona a lista interna
        this.corpo.Add(corpo);

        // The caller wires the joint. The segment's own constructor does not connect it.
        return corpo;
    }
    /// <summary>
    /// Destroi o corpo da cobra e limpa a lista dele. Chamada antes da remontagem do corpo
    /// </summary>
    void DiminuirCorpo()
    {
        // Destroi os objetos-segmentos na cena
        for (int i = 0; i < corpo.Count; i++)
        {
            // Destroy takes effect at the end of the frame. The list is cleared right away so
            // Atravessou and movement no longer see the old segments.
            Destroy(corpo[i].gameObject);
        }
        // Limpa a lista deles
        corpo.Clear();
    }
    /// <summary>
    /// Sorteia os sons que a cobra pode emitir em ambas as situações (dentro do cenário e ainda vindo de seus lados)
    /// </summary>
    /// <param name="dentro">Indica se é para usar a lista de sons  dentro do cenário</param>
    void SortearSom(bool dentro)
    {
        //Se está dentro usa a lista que tem em sons dentro
        if (dentro)
        {
            // Random.Range with ints excludes the upper bound, so any valid index can be chosen.
            // An empty list makes this indexing throw.
            caixaSom.clip = sonsDentro[Random.Range(0, sonsDentro.Count)];
        }
        // se não usa a lista dos outros sons
        else
        {
            caixaSom.clip = sonsVindo[Random.Range(0, sonsVindo.Count)];
        }
    }
    /// <summary>
    /// Movimenta a cabeça e o corpo e controla os sons da cobra enquanto estão na tela (fora do tempo que eles estão nos lados do cenário)
    /// </summary>
    void FixedUpdate()
    {
        // Se o tempo restante de estar fora (dos lados) do cenário for maior que 0 
        if (tempoRestanteFora > 0f)
        {
            // parar o movimento do diretor que puxa a cabeça e todo o corpo
            corpoRigidoDiretor.velocity = Vector3.zero;
            // While the snake waits off screen, the director is held still so the jointed body
            // does not drift in.
            tempoRestanteFora -= Time.fixedDeltaTime;
            // se estiver perto do tempo de acabar, a cobra toca o som escolhido da lista de sons vindo, isso se ele ainda não tiver tocado aquele som
            if (tempoRestanteFora < (0.2f + caixaSom.clip.length) && !tocouSomVindo)
            {
                tocouSomVindo = true;
                caixaSom.Play();
            }
        }
        // Se tiver acabado de estar fora (do lados do cenário)
        else
        {
            // Movimenta o diretor da cabeça
            corpoRigidoDiretor.velocity = corpoRigidoDiretor.transform.right * velocidadeLinear;
            // Movimenta todas as outras partes do corpo
            for (int i = 0; i < corpo.Count; i++)
            {
                // Each segment is pushed along its own facing, so the body follows the director's
                // curve as well as the joints.
                corpo[i].corpoRigido.velocity = corpo[i].transform.right * velocidadeLinear;
            }
            // Pega a velocidade angular do diretor
            Vector3 vA = corpoRigidoDiretor.angularVelocity;
            // Ajusta o vetor dependo da direção escolhida 
            vA.z = velocidadeAngular;
            // Only z is overwritten, which keeps the turning in the 2D plane and leaves x and y as
            // the physics set them.
            corpoRigidoDiretor.angularVelocity = vA;

            // Se não tiver tocado o som de quando ele entrar na tela faça:
            if (!tocouSomDentro)
            {
                // libera o som de quando a cobra estiver vindo
                tocouSomVindo = false;
                // marca que o som de quando a cobra estiver dentro do cenário já tocou
                tocouSomDentro = true;
                // manda sortear um som da lista dos sons dentro do cenário
                SortearSom(true);
                // inicia o som
                caixaSom.Play();
            }
        }
        // Se a cobra tiver atravessado da área de um lado do cenário ao outro
        if (Atravessou())
        {
            // destrói seus segmentos e limpar a lista
            DiminuirCorpo();
            // Calcula qual o lado do cenário em que a cobra irá surgir e calcula um vetor de rotação da cobra (em z) e do ponto inicial de criação
            Direcionar();
            // Posiciona a cobra totalemnte ao lado do cenário
            PosicionaAoLado();
            // Posiciona a cobra dentro do cenário
            NovaPosicao();
            // monta um corpo maior para a cobra
            AumentarCorpo();
            // sortear um novo som da cobra para quando ela estiver vindo
            SortearSom(false);
            // libera o som de quando ela estiver dentro
            tocouSomDentro = false;
            // calcula de novo o tempo que ela vai ficar fora somando a duração do som
            tempoRestanteFora = Random.Range(tempoMinimo + caixaSom.clip.length, tempoMaximo + caixaSom.clip.length);
        }
    }

    /// <summary>
    /// Verifica que a cobra atravessou a área da tela do cenário de um lado para o outro
    /// </summary>
    private bool Atravessou()
    {
        // With an empty body this returns true, which would trigger a rebuild every step.
        bool saiu = true;
        // Se todos os segmentos tiverem fora da tela então a cobra atravessou
        for (int i = 0; i < corpo.Count; i++)
        {
            if (!corpo[i].Saiu())
            {
                // Every segment is checked with no early exit, because Saiu also hides each
                // segment that has left.
                saiu = false;
            }
        }
        return saiu;
    }
}
