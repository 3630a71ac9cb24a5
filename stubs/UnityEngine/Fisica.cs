// Stand-in for the Unity engine (physics), not the engine: bodies that move by velocity, gravity and
// forces, colliders, joints that hold their settings, the layer matrix and the layer names. Nothing is
// detected here: contact messages are sent by the host, as the physics engine would send them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1 }

    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public enum CollisionDetectionMode { Discrete = 0, ContinuousSpeculative = 3 }

    public class Rigidbody : Component
    {
        [NonSerialized] Vector3 velocidade;
        [NonSerialized] Vector3 velocidadeAngular;

        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;

        public Vector3 velocity { get => velocidade; set => velocidade = value; }

        // Radians per second, about the world axes.
        public Vector3 angularVelocity { get => velocidadeAngular; set => velocidadeAngular = value; }

        // The body's pose is its transform's: the last write of either wins.
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            Vector3 mudanca = force / mass;
            velocidade += mode == ForceMode.Impulse ? mudanca : mudanca * Time.fixedDeltaTime;
        }

        // The force is given in the body's own axes.
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            AddForce(rotation * force, mode);

        public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) =>
            AddRelativeForce(new Vector3(x, y, z), mode);

        public void MovePosition(Vector3 position) => transform.position = position;

        // One physics step: gravity, frozen axes, then the move and the turn.
        internal void Avancar(float dt)
        {
            if (useGravity) velocidade += Physics.gravity * dt;
            velocidade = Travar(velocidade, RigidbodyConstraints.FreezePositionX,
                RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
            velocidadeAngular = Travar(velocidadeAngular, RigidbodyConstraints.FreezeRotationX,
                RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);
            transform.position += velocidade * dt;
            float radianos = velocidadeAngular.Comprimento * dt;
            if (radianos > 0f)
                transform.rotation = Quaternion.Compor(
                    Quaternion.AngleAxis(radianos * Mathf.Rad2Deg, velocidadeAngular), transform.rotation);
        }

        Vector3 Travar(Vector3 v, RigidbodyConstraints x, RigidbodyConstraints y, RigidbodyConstraints z)
        {
            if ((constraints & x) != 0) v.x = 0f;
            if ((constraints & y) != 0) v.y = 0f;
            if ((constraints & z) != 0) v.z = 0f;
            return v;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The Rigidbody on this object or on the nearest ancestor; null for a static collider.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody corpo = t.GetComponent<Rigidbody>();
                    if (corpo != null) return corpo;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider { }

    public struct ContactPoint
    {
        readonly Vector3 normalContato;
        internal ContactPoint(Vector3 normal) { normalContato = normal; }
        public Vector3 normal => normalContato;
    }

    // Message argument of OnCollisionEnter/Stay/Exit; the host builds it with one contact.
    public class Collision
    {
        readonly GameObject outro;
        readonly ContactPoint contato;

        public Collision(GameObject outro, Vector3 normal)
        {
            this.outro = outro;
            contato = new ContactPoint(normal);
        }

        public GameObject gameObject => outro;

        public ContactPoint GetContact(int index)
        {
            if (index != 0) throw new ArgumentOutOfRangeException(nameof(index), "this collision has one contact");
            return contato;
        }
    }

    public struct JointLimits
    {
        public float min;
        public float max;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 axis = Vector3.right;
        public bool enableCollision;
        public bool enablePreprocessing = true;
    }

    public class HingeJoint : Joint
    {
        public bool useLimits;
        public JointLimits limits;
    }

    public class FixedJoint : Joint { }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // The project ships no layer collision matrix, so Unity's default holds: every pair of layers collides.
        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            Conferir(layer1);
            Conferir(layer2);
            return false;
        }

        static void Conferir(int camada)
        {
            if (camada < 0 || camada > 31) throw new ArgumentOutOfRangeException(nameof(camada), "layers go from 0 to 31");
        }

        // Called by the frame loop once per frame when timeScale > 0, after FixedUpdate.
        internal static void Passo(float dt)
        {
            foreach (Rigidbody corpo in Motor.Vivos<Rigidbody>())
                if (!corpo.isKinematic) corpo.Avancar(dt);
            foreach (TrailRenderer rastro in Motor.Vivos<TrailRenderer>())
                if (rastro.enabled) rastro.Anotar();
        }

        internal static void Reiniciar()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }

    public struct LayerMask
    {
        static string[] nomes;

        // The index of the named layer in the project's settings file; -1 when no layer has that name.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            nomes ??= LerCamadas(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"));
            return Array.IndexOf(nomes, layerName);
        }

        // The items of the `layers:` list, in order; an empty item keeps its slot.
        static string[] LerCamadas(string arquivo)
        {
            List<string> lista = new List<string>();
            bool dentro = false;
            foreach (string linha in File.ReadAllLines(arquivo))
            {
                string texto = linha.Trim();
                if (texto == "layers:") { dentro = true; continue; }
                if (!dentro) continue;
                if (!texto.StartsWith("-")) break;
                lista.Add(texto.Substring(1).Trim());
            }
            return lista.ToArray();
        }
    }
}
