using System;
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

    /// <summary>Registers a scene built in code and loads it, as the engine loads a scene file.</summary>
    protected static void Cena(string nome, Action construir)
    {
        Motor.RegistrarCena(nome, construir);
        Motor.IniciarCena(nome);
    }
}
