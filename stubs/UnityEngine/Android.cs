// Stand-in for Unity's Java bridge: a fake device whose package queries answer from Application; all else gives defaults.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static int VersionCode = 1;
        public readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        static T Answer<T>(string name)
        {
            // Answers depend on the member name alone, with class and arguments ignored, where
            // Unity's bridge calls into Java.
            object v = name switch
            {
                "getPackageName" => Application.identifier,
                "versionName" => Application.version,
                "versionCode" => VersionCode,
                _ => typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(name) : null
            };
            return v is T t ? t : default;
        }

        public T Get<T>(string field) => Answer<T>(field);
        public T GetStatic<T>(string field) => Answer<T>(field);
        public T Call<T>(string method, params object[] args) => Answer<T>(method);
        public T CallStatic<T>(string method, params object[] args) => Answer<T>(method);
        public void Call(string method, params object[] args) { }
        public void CallStatic(string method, params object[] args) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
