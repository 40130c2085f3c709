// Stand-in for UnityEngine.Quaternion: a rotation kept as its Euler angles in degrees.
namespace UnityEngine
{
    public struct Quaternion
    {
        Vector3 angles;

        public static Quaternion identity { get { return new Quaternion(); } }

        public Vector3 eulerAngles
        {
            get { return angles; }
            set { angles = Normalized(value); }
        }

        public static Quaternion Euler(Vector3 euler)
        {
            Quaternion rotation = new Quaternion();
            rotation.eulerAngles = euler;
            return rotation;
        }

        // The vector turned by the angles: about z, then x, then y, as the engine applies Euler angles.
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Vector3 a = rotation.angles * (Mathf.PI / 180f);
            float cz = Mathf.Cos(a.z), sz = Mathf.Sin(a.z);
            Vector3 p = new Vector3(point.x * cz - point.y * sz, point.x * sz + point.y * cz, point.z);
            float cx = Mathf.Cos(a.x), sx = Mathf.Sin(a.x);
            p = new Vector3(p.x, p.y * cx - p.z * sx, p.y * sx + p.z * cx);
            float cy = Mathf.Cos(a.y), sy = Mathf.Sin(a.y);
            return new Vector3(p.x * cy + p.z * sy, p.y, -p.x * sy + p.z * cy);
        }

        internal static Vector3 Normalized(Vector3 euler)
        {
            return new Vector3(Mathf.Repeat(euler.x, 360f), Mathf.Repeat(euler.y, 360f), Mathf.Repeat(euler.z, 360f));
        }
    }
}
