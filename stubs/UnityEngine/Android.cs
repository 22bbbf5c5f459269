// Stand-in for the Unity engine (UnityEngine): AndroidJavaObject and AndroidJavaClass; there is no Java here, so each call is logged as class.method(args).
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        internal readonly string javaName;

        internal AndroidJavaObject(string javaName)
        {
            this.javaName = javaName;
        }

        /// <summary>There is no Java reference to release.</summary>
        public void Dispose()
        {
        }

        public void Call(string methodName, params object[] args) => Debug.Log(Describe(methodName, args));

        internal string Describe(string methodName, object[] args) =>
            javaName + "." + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.javaName : a)) + ")";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log(javaName + "." + fieldName);
            return Result<T>(javaName + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            string call = Describe(methodName, args);
            Debug.Log(call);
            return Result<T>(call);
        }

        /// <summary>An object result is named for the expression that gave it.</summary>
        static T Result<T>(string name) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default;
    }
}
