// Stand-in for Unity's Android bridge: AndroidJavaClass and AndroidJavaObject hand each call to the
// app's Java side stand-in (stubs/Android).
using System;
using AndroidApp;

namespace UnityEngine
{
    public class AndroidJavaException : Exception { public AndroidJavaException(string message) : base(message) { } }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal AndroidJavaObject(string className, bool _) { this.className = className; }
        public void Call(string methodName, params object[] args) { JavaSide.Invoke(className, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)JavaSide.Invoke(className, methodName, args); }
        public void CallStatic(string methodName, params object[] args) { JavaSide.Invoke(className, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)JavaSide.Invoke(className, methodName, args); }
        public T GetStatic<T>(string fieldName) { return (T)JavaSide.GetStatic(className, fieldName); }
        /// <summary>
        /// Does nothing here; Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
