/*
 * A record of a surface normal, a disabled flag and a contact count that starts at zero.
 */
using UnityEngine;

//Utilizado no gerenciador de contatos
internal class Normais
{
    public int contatos;
    public Vector3 normal;
    public bool desativado;

    public Normais(Vector3 normal, bool desativado)
    {
        contatos = 0;
        this.normal = normal;
        this.desativado = desativado;
    }
}
