// Stand-in for the Unity engine (math types), not the engine: Vector2, Vector2Int, Vector3, Quaternion, Color,
// Bounds, Rect, Mathf and Random with the members the project's scripts use, written from Unity's public docs.
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector2Int
    {
        internal int x, y;

        public Vector2Int(int x, int y) { this.x = x; this.y = y; }

        public int this[int index]
        {
            get
            {
                if (index == 0) return x;
                if (index == 1) return y;
                throw new System.IndexOutOfRangeException("Vector2Int index " + index);
            }
            set
            {
                if (index == 0) x = value;
                else if (index == 1) y = value;
                else throw new System.IndexOutOfRangeException("Vector2Int index " + index);
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0f; }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 left => new Vector3(-1f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 down => new Vector3(0f, -1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 back => new Vector3(0f, 0f, -1f);

        internal float Comprimento => System.MathF.Sqrt(x * x + y * y + z * z);

        internal static Vector3 Escalar(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        internal static Vector3 DividirPor(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        internal static float Produto(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        internal static Vector3 Vetorial(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).Comprimento;

        // t is clamped to [0, 1], as the docs say.
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        // Unsigned angle in degrees, 0..180; 0 when either vector is (nearly) zero.
        public static float Angle(Vector3 from, Vector3 to)
        {
            float denominador = from.Comprimento * to.Comprimento;
            if (denominador < 1e-15f) return 0f;
            float cos = System.Math.Clamp(Produto(from, to) / denominador, -1f, 1f);
            return System.MathF.Acos(cos) * Mathf.Rad2Deg;
        }

        // In place; a vector too small to normalise becomes zero.
        public void Normalize()
        {
            float m = Comprimento;
            if (m > 1e-5f) { x /= m; y /= m; z /= m; }
            else { x = 0f; y = 0f; z = 0f; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        // Equal when the squared distance is below 1e-10 (Unity's tolerance idea).
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz < 1e-10f;
        }
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override string ToString() =>
            "(" + x.ToString("F2", CultureInfo.InvariantCulture) + ", " + y.ToString("F2", CultureInfo.InvariantCulture)
            + ", " + z.ToString("F2", CultureInfo.InvariantCulture) + ")";
    }

    public struct Quaternion
    {
        internal float x, y, z, w;

        internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Hamilton product a*b: applied to a vector, b turns first, then a.
        internal static Quaternion Compor(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        internal static Quaternion Inversa(Quaternion q)
        {
            float n2 = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n2 <= 0f) return q;
            return new Quaternion(-q.x / n2, -q.y / n2, -q.z / n2, q.w / n2);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float m = axis.Comprimento;
            if (m < 1e-6f) return identity;
            float meio = angle * Mathf.Deg2Rad * 0.5f;
            float s = System.MathF.Sin(meio) / m;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, System.MathF.Cos(meio));
        }

        // Degrees; turns about Z first, then X, then Y (all about the fixed axes).
        public static Quaternion Euler(float x, float y, float z) =>
            Compor(AngleAxis(y, Vector3.up), Compor(AngleAxis(x, Vector3.right), AngleAxis(z, Vector3.forward)));

        // The angles that Euler would take to give this rotation, each in 0..360.
        public Vector3 eulerAngles
        {
            get
            {
                float n = System.MathF.Sqrt(x * x + y * y + z * z + w * w);
                if (n < 1e-12f) return Vector3.zero;
                float qx = x / n, qy = y / n, qz = z / n, qw = w / n;
                // Rotation matrix entries of R = Ry * Rx * Rz.
                float r12 = 2f * (qy * qz - qw * qx);
                float r02 = 2f * (qx * qz + qw * qy);
                float r22 = 1f - 2f * (qx * qx + qy * qy);
                float r10 = 2f * (qx * qy + qw * qz);
                float r11 = 1f - 2f * (qx * qx + qz * qz);
                float r20 = 2f * (qx * qz - qw * qy);
                float r00 = 1f - 2f * (qy * qy + qz * qz);
                float sx = System.Math.Clamp(-r12, -1f, 1f);
                float ax = System.MathF.Asin(sx), ay, az;
                if (System.MathF.Abs(sx) < 0.99999f)
                {
                    ay = System.MathF.Atan2(r02, r22);
                    az = System.MathF.Atan2(r10, r11);
                }
                else
                {   // Gimbal lock: Z and Y turn about the same axis; put it all in Y.
                    ay = System.MathF.Atan2(-r20, r00);
                    az = 0f;
                }
                return new Vector3(Mathf.Graus360(ax * Mathf.Rad2Deg), Mathf.Graus360(ay * Mathf.Rad2Deg),
                    Mathf.Graus360(az * Mathf.Rad2Deg));
            }
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v' = v + 2w (u x v) + 2 u x (u x v), u the vector part.
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Vetorial(u, v) * 2f;
            return v + t * q.w + Vector3.Vetorial(u, t);
        }

        // Same rotation when |dot| is within 1e-6 of 1 (q and -q turn alike).
        public static bool operator ==(Quaternion a, Quaternion b) =>
            System.MathF.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 1f - 1e-6f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

        public override string ToString() =>
            "(" + x.ToString("F5", CultureInfo.InvariantCulture) + ", " + y.ToString("F5", CultureInfo.InvariantCulture)
            + ", " + z.ToString("F5", CultureInfo.InvariantCulture) + ", " + w.ToString("F5", CultureInfo.InvariantCulture) + ")";
    }

    public struct Color
    {
        internal float r, g, b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1f, 1f, 1f, 1f);

        public override string ToString() =>
            "RGBA(" + r.ToString("F3", CultureInfo.InvariantCulture) + ", " + g.ToString("F3", CultureInfo.InvariantCulture)
            + ", " + b.ToString("F3", CultureInfo.InvariantCulture) + ", " + a.ToString("F3", CultureInfo.InvariantCulture) + ")";
    }

    public struct Bounds
    {
        private Vector3 centro, tamanho;

        internal Bounds(Vector3 center, Vector3 size) { centro = center; tamanho = size; }

        public Vector3 center => centro;
        public Vector3 size => tamanho;
        public Vector3 extents => tamanho * 0.5f;
    }

    public struct Rect
    {
        private float px, py, altura;

        public Rect(float x, float y, float width, float height) { px = x; py = y; altura = height; }

        public float x => px;
        public float y => py;
        public float height => altura;
    }

    public static class Mathf
    {
        internal const float Deg2Rad = System.MathF.PI / 180f;
        internal const float Rad2Deg = 180f / System.MathF.PI;

        internal static float Clamp01(float t) => t < 0f ? 0f : (t > 1f ? 1f : t);

        // Wraps an angle in degrees into 0..360.
        internal static float Graus360(float graus)
        {
            graus %= 360f;
            if (graus < 0f) graus += 360f;
            if (graus >= 360f) graus -= 360f;
            return graus == 0f ? 0f : graus;
        }

        // The shortest difference from current to target, in -180..180.
        internal static float DiferencaAngulo(float current, float target)
        {
            float d = Graus360(target - current);
            return d > 180f ? d - 360f : d;
        }

        public static float Abs(float f) => System.MathF.Abs(f);
        public static float Min(float a, float b) => System.MathF.Min(a, b);
        public static float Log10(float f) => System.MathF.Log10(f);
        public static float Pow(float f, float p) => System.MathF.Pow(f, p);

        // Cubic ease (3t^2 - 2t^3) between from and to, t clamped to [0, 1].
        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }

        public static bool Approximately(float a, float b) =>
            System.MathF.Abs(b - a) < System.MathF.Max(1e-6f * System.MathF.Max(System.MathF.Abs(a), System.MathF.Abs(b)), float.Epsilon * 8f);

        // Critically damped spring toward target (the angle difference taken the short way round), advanced by one
        // fixed step. With w = 2/smoothTime and c = current - target, the exact solution after dt is
        // c' = (c + (v + w c) dt) e^(-w dt) and v' = (v - w (v + w c) dt) e^(-w dt). It stops at the target
        // rather than pass it.
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float dt = Time.fixedDeltaTime;
            float alvo = current + DiferencaAngulo(current, target);
            float omega = 2f / System.MathF.Max(0.0001f, smoothTime);
            float c = current - alvo;
            float k = currentVelocity + omega * c;
            float e = System.MathF.Exp(-omega * dt);
            float resultado = alvo + (c + k * dt) * e;
            currentVelocity = (currentVelocity - omega * k * dt) * e;
            if (c != 0f && (resultado - alvo) * c < 0f)
            {
                resultado = alvo;
                currentVelocity = 0f;
            }
            return resultado;
        }
    }

    public static class Random
    {
        private static global::System.Random gerador = new global::System.Random();

        internal static void Reiniciar(int semente) { gerador = new global::System.Random(semente); }

        // In [0, 1], both ends included.
        public static float value => gerador.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        // min included, max excluded; min when max <= min.
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : gerador.Next(minInclusive, maxExclusive);

        // Both ends may come out; min > max is allowed.
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
