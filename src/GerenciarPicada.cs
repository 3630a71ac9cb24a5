/*
 * Applies a contact's damage at most once per contact name and once per parent name. Colidir marks
 * the touching object in listaInimigos, and Danificar marks its parent in listaJogadores before
 * damaging and pushing that parent's GerenciarPersonagem.
 */
using System.Collections.Generic;

using UnityEngine;

public class GerenciarPicada : GerenciarDano
{
    public Dictionary<string, Contato> listaJogadores = new Dictionary<string, Contato>();

    public override void Colidir(GameObject contato, Vector3 velocidadeObjeto)
    {
        if (!listaInimigos.ContainsKey(contato.name))
                listaInimigos.Add(contato.name, new Contato());

        foreach (KeyValuePair<string, Contato> contatoAtual in listaInimigos)
        {
            if (contatoAtual.Key == contato.name && !contatoAtual.Value.desativado)
            {
                contatoAtual.Value.desativado = true;

                // The push force is the object's velocity times 7 times forcaImpacto, so (1, 0, 0)
                // with forcaImpacto 2 gives (14, 0, 0).
                Danificar(contato.transform.parent.gameObject, velocidadeObjeto * 7f * forcaImpacto);
            }
        }
    }

    private void Danificar(GameObject contato, Vector3 forcaEmpurrao)
    {
        // Entries are keyed by name, so two body parts under the same character hit it only once.
        if (!listaJogadores.ContainsKey(contato.name))
            listaJogadores.Add(contato.name, new Contato(-1));

        foreach (KeyValuePair<string, Contato> contatoAtual in listaJogadores)
        {
            if (contatoAtual.Key == contato.name && !contatoAtual.Value.desativado)
            {
                contatoAtual.Value.desativado = true;

                var personagem = contato.GetComponent<GerenciarPersonagem>();

                if (personagem != null)
                {
                    personagem.Danificar(dano);
                    personagem.Empurrar(forcaEmpurrao);
                }
            }
        }
    }
}
