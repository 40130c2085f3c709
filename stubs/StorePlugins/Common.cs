// Stand-in for the store plug-ins' common pattern and result types.
namespace SA.Common.Pattern
{
    // One instance per type, made on first use.
    public abstract class Singleton<T> where T : Singleton<T>, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}

namespace SA.Common.Models
{
    // Every request to the stand-ins succeeds.
    public class Result
    {
        public bool IsSucceeded { get { return true; } }
    }
}
