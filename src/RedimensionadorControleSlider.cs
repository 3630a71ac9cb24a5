/*
 * Every frame, makes this slider handle 1.4 times as tall as its parent and as wide as it is tall,
 * which keeps it square.
 */
using UnityEngine;

public class RedimensionadorControleSlider : MonoBehaviour
{
    public void Update() {
        float multiplicador = 1.4f;
        RectTransform transformar = (RectTransform)transform;
        transformar.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ((RectTransform)transform.parent).rect.height * multiplicador);
        transformar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, transformar.rect.height);
    }
}
