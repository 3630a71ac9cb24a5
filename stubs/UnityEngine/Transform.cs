// Stand-in for the Unity engine (transforms), not the engine: local position, rotation and scale
// along a parent chain, with the child order kept as the scripts read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [System.NonSerialized] internal Transform pai;
        [System.NonSerialized] internal readonly List<Transform> filhos = new List<Transform>();
        private Vector3 posicaoLocal;
        private Quaternion rotacaoLocal = Quaternion.identity;
        private Vector3 escalaLocal = Vector3.one;

        public Vector3 localPosition { get => posicaoLocal; set => posicaoLocal = value; }
        public Quaternion localRotation { get => rotacaoLocal; set => rotacaoLocal = value; }
        public Vector3 localScale { get => escalaLocal; set => escalaLocal = value; }

        public Vector3 position
        {
            get => pai is null ? posicaoLocal : pai.position + pai.rotation * Vector3.Escalar(pai.lossyScale, posicaoLocal);
            set => posicaoLocal = pai is null ? value : Vector3.DividirPor(Quaternion.Inversa(pai.rotation) * (value - pai.position), pai.lossyScale);
        }

        public Quaternion rotation
        {
            get => pai is null ? rotacaoLocal : Quaternion.Compor(pai.rotation, rotacaoLocal);
            set => rotacaoLocal = pai is null ? value : Quaternion.Compor(Quaternion.Inversa(pai.rotation), value);
        }

        public Vector3 lossyScale => pai is null ? escalaLocal : Vector3.Escalar(pai.lossyScale, escalaLocal);

        public Vector3 localEulerAngles
        {
            get => rotacaoLocal.eulerAngles;
            set => rotacaoLocal = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 right => rotation * Vector3.right;

        public Transform parent
        {
            get => pai;
            set => SetParent(value);
        }

        public int childCount => filhos.Count;

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, unlike Unity,
        /// which throws its own child-out-of-bounds exception.
        /// </summary>
        public Transform GetChild(int index) => filhos[index];

        /// <summary>Moves the transform under p (or to the root of the scene it was in), keeping its world pose.</summary>
        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, pai)) return;
            Vector3 posicao = position, escala = lossyScale;
            Quaternion giro = rotation;
            GameObject raizAnterior = objeto.Raiz;
            if (!(pai is null)) pai.filhos.Remove(this);
            pai = p;
            if (p is null)
            {
                objeto.cena = raizAnterior.cena;
                objeto.prefab = raizAnterior.prefab;
            }
            else p.filhos.Add(this);
            position = posicao;
            rotation = giro;
            localScale = p is null ? escala : Vector3.DividirPor(escala, p.lossyScale);
            Motor.Sincronizar(Motor.ComponentesDaHierarquia(objeto));
        }

        public int GetSiblingIndex() => pai is null ? Motor.IndiceRaiz(objeto) : pai.filhos.IndexOf(this);

        /// <summary>
        /// A root transform is left where it is here, unlike Unity, which moves it among the root
        /// objects of its scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (pai is null) return;
            pai.filhos.Remove(this);
            pai.filhos.Insert(System.Math.Clamp(index, 0, pai.filhos.Count), this);
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; !(t is null); t = t.pai)
                if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        /// <summary>Finds a child by name, or by a path of names "a/b/c"; inactive children count too.</summary>
        public Transform Find(string n)
        {
            Transform atual = this;
            foreach (string parte in n.Split('/'))
            {
                atual = atual.filhos.Find(f => f.objeto.nomeProprio == parte);
                if (atual is null) return null;
            }
            return atual;
        }

        public void Rotate(Vector3 axis, float angle)
            => rotacaoLocal = Quaternion.Compor(rotacaoLocal, Quaternion.AngleAxis(angle, axis));
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        private float largura = 100f, altura = 100f;

        public Rect rect => new Rect(-largura / 2f, -altura / 2f, largura, altura);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) largura = size;
            else altura = size;
        }
    }
}
