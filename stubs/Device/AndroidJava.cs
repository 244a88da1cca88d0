// Stand-in for Unity's Android Java bridge (AndroidJavaClass/AndroidJavaObject): there is no Java
// here, so calls are printed and return the type's default.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { Debug.Log(className + "." + methodName + " (no Java here)"); }
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return default(T); }
        public T CallStatic<T>(string methodName, params object[] args) { Call(methodName, args); return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
