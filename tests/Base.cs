using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an emptied engine; the engine's state is static.</summary>
public abstract class TesteMotor : IDisposable
{
    protected TesteMotor()
    {
        Motor.Reiniciar();
    }

    public void Dispose()
    {
        Motor.Reiniciar();
    }

    /// <summary>The children of a transform, in order.</summary>
    protected static IEnumerable<Transform> Filhos(Transform pai)
    {
        for (int i = 0; i < pai.childCount; i++) yield return pai.GetChild(i);
    }

    /// <summary>Registers a scene built in code and loads it, as the engine loads a scene file.</summary>
    protected static void Cena(string nome, Action construir)
    {
        Motor.RegistrarCena(nome, construir);
        Motor.IniciarCena(nome);
    }
}
