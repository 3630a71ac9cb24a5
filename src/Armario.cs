/*
 * Holds one character's outfits and a parallel list of which outfits are claimed, so pickers can
 * step through the free ones in a ring and claim or release them. Claiming through BloquearRoupa
 * also makes GerenciarSelecoes move any other unlocked player showing that outfit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.U2D.Animation;
public class Armario : MonoBehaviour
{
    public GerenciarSelecoes gerente;
    public List<SpriteLibraryAsset> listaRoupas = new List<SpriteLibraryAsset>();
    private List<bool> roupasUsadas = new List<bool>();
    public GameObject personagem;
    public int numProjeteis;
    public List<string> caminhosArmas;
    public List<string> caminhosEscudos;
    /// <summary>
    /// Guards the one-time filling of roupasUsadas, because BuscarRoupa and BloquearRoupa may call
    /// Awake before Unity does.
    /// </summary>
    private bool inicializou;
    private void Awake() {
        if(!inicializou)
        {
            inicializou = true;
            for(int i = 0; i < listaRoupas.Count; i++)
            {
                roupasUsadas.Add(false);
            }
        }
    }
    public int EncontrarPosicaoRoupa(string nome) {
        for(int i = 0; i < listaRoupas.Count; i++)
        {
            if(listaRoupas[i].name.Equals(nome))
            {
                return i;
            }
        }
        Debug.Log("Erro! Roupa não encontrada!");
        return -1;
    }
    /// <summary>
    /// Steps from posicaoAtual in the given direction, wrapping around, and returns the first free
    /// index. It gives up with -1 after tamanho steps, so the start slot is never checked: with 4
    /// outfits and a start of 3, incremental tries 0, 1 and 2, then returns -1.
    /// </summary>
    public int PegarProximaRoupa(int posicaoAtual, bool sentidoIncremental)
    {
        int tamanho = listaRoupas.Count;
        SpriteLibraryAsset retorno = null;
        int contador = 0;
        while(retorno == null)
        {
            if(sentidoIncremental)
            {
                //Incremental
                if((++posicaoAtual) >= tamanho)
                {
                    posicaoAtual = 0;
                }
            }
            else
            {
                //Decremental
                if((--posicaoAtual) < 0)
                {
                    posicaoAtual = (tamanho-1);
                }
            }
            contador++;
            //Quebrar laço caso não tenha opções
            if(contador >= tamanho)
            {
                return -1;
            }
            retorno = BuscarRoupa(posicaoAtual);
        }
        return posicaoAtual;
    }
    public SpriteLibraryAsset BuscarRoupa(int posicao)
    {
        if(!inicializou)
        {
            Awake();
        }
        // Indices past the end of the list and claimed outfits both come back as null.
        if(posicao < roupasUsadas.Count && !roupasUsadas[posicao])
        {
            return listaRoupas[posicao];
        }
        return null;
    }
    public bool BloquearRoupa(string jogador, int posicaoRoupa)
    {
        if(!inicializou)
        {
            Awake();
        }
        // Fails with no side effects when the outfit is already claimed.
        if(roupasUsadas[posicaoRoupa])
        {
            return false;
        }
        roupasUsadas[posicaoRoupa] = true;
        gerente.TrocarDemaisJogadores(jogador, this.transform, posicaoRoupa);
        return true;
    }
    public void DesbloquearRoupa(int posicao)
    {
		roupasUsadas[posicao] = false;
    }
}
