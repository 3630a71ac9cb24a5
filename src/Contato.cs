/*
 * Holds a contact count and a flag marking that the hit for that contact is spent.
 */
using UnityEngine;

public class Contato
{
    public int contatos;
    public bool desativado;

    public Contato(){
        contatos = 0;
        desativado = false;
    }

    public Contato(int pontosContato){
        contatos = pontosContato;
        desativado = false;
    }
}
