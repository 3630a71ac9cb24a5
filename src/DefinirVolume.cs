/*
 * Links a UI slider to the mixer volume named after this object, loading the current value at
 * Start and forwarding later changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefinirVolume : MonoBehaviour
{
    public GerenciarVolume gerente;
    public void AlterarVolume(float volume)
    {
        gerente.AlterarVolume(volume, name);
    }
    void Start()
    {
        GetComponent<Slider>().value = gerente.PegarVolume(name);
    }
}
