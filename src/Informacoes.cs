/*
 * Inspector-set data: a footstep sound, plus lists of start positions, character and color
 * indices, and playing flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class Informacoes : MonoBehaviour
{
    public AudioClip somPasso;

    public List<Vector3> posicaoInicialPersonagens = new List<Vector3>();

    public List<int> Personagens = new List<int>();

    public List<int> Cores = new List<int>();

    public List<bool> Jogando = new List<bool>();
}
