// Stand-in for the engine's inspector attributes (SerializeField, Header, Space) and AOT.MonoPInvokeCallback.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : System.Attribute
    {
        /// <summary>
        /// Unity stores this argument, as Space stores its height; both stubs drop it.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : System.Attribute
    {
        public SpaceAttribute(float height) { }
    }
}

namespace AOT
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : System.Attribute
    {
        public MonoPInvokeCallbackAttribute(System.Type type) { }
    }
}
