/*
 * Builds a scene with a kinematic ship set to swing between heights 1 and 3 and a wheel set to
 * turn about Z. It then runs frames and checks that the ship moves only in y and that the wheel
 * turns 2 degrees a frame, backwards when the direction is reversed and not at all while timeScale
 * is 0.
 */
using UnityEngine;
using Xunit;

public class TestesCenario : TesteMotor
{
    [Fact]
    public void J29_NavioBalancaEntreAsAlturasERodarGiraPorPasso()
    {
        BalancarNavio navio = null;
        Rodar roda = null;
        Cena("Navio", () =>
        {
            navio = new GameObject("Navio").AddComponent<BalancarNavio>();
            navio.transform.position = new Vector3(2.5f, 0.4f, 1f);
            navio.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            navio.alturaMinima = 1f;
            navio.alturaMaxima = 3f;
            navio.intervalo = 1f;
            roda = new GameObject("Roda").AddComponent<Rodar>();
            roda.eixoRotacao = Rodar.Eixo.eixoZ;
            roda.velocidadeRotacao = 2f;
        });
        Motor.Quadro();
        Assert.Equal(3f, navio.transform.position.y, 3);
        Assert.Equal(2f, roda.transform.localEulerAngles.z, 3);
        // At 0.02 seconds a frame, 50 frames make one second, so with intervalo 1 the ship is
        // expected at its lowest height, halfway after 25 more frames and back at the top after 25
        // more.
        Motor.Quadros(50);
        Assert.Equal(1f, navio.transform.position.y, 2);
        Motor.Quadros(25);
        Assert.InRange(navio.transform.position.y, 1.8f, 2.2f);
        Motor.Quadros(25);
        Assert.Equal(3f, navio.transform.position.y, 2);
        Motor.Quadros(10);
        Assert.True(navio.transform.position.y < 3f);
        Assert.Equal(2.5f, navio.transform.position.x);
        Assert.Equal(1f, navio.transform.position.z);

        roda.sentidoRotacao = Rodar.Sentido.AntiHorario;
        float antes = roda.transform.localEulerAngles.z;
        Motor.Quadro();
        Assert.Equal(antes - 2f, roda.transform.localEulerAngles.z, 3);
        Time.timeScale = 0f;
        Motor.Quadros(3);
        Assert.Equal(antes - 2f, roda.transform.localEulerAngles.z, 3);
    }
}
