// Stands in for Unity's Android Java bridge (AndroidJavaObject/AndroidJavaClass/AndroidJNI): calls go to C# stand-ins registered by Java class name.
using System;
using System.Collections.Generic;
using UnityEngine.Android;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Java-side stand-ins: class name -> (method or field name, arguments) -> result. Unknown classes and methods do nothing.</summary>
        internal static readonly Dictionary<string, Func<string, object[], object>> JavaClasses = new Dictionary<string, Func<string, object[], object>>
        {
            ["com.unity3d.player.UnityPlayer"] = (name, args) => name == "currentActivity" ? new AndroidJavaObject("android.app.Activity") : null,
            ["android.app.Activity"] = (name, args) => name == "getWindow" ? new AndroidJavaObject("android.view.Window") : null,
            ["com.aug_sdkcall.UnityCallAug"] = UnityCallAug.Invoke,
            ["com.aug_payfunc.aug_paysdk.PayCalls"] = PayCalls.Invoke,
        };

        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            // Arguments are ignored; no Java object is created.
            this.className = className;
        }

        object Invoke(string name, object[] args)
        {
            return JavaClasses.TryGetValue(className, out var javaClass) ? javaClass(name, args) : null;
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);
        /// <summary>
        /// An unknown class or method, or a result of another type, gives default here; Unity
        /// throws an AndroidJavaException for a missing Java method.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) => Invoke(methodName, args) is T t ? t : default;
        public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Invoke(methodName, args) is T t ? t : default;
        public T GetStatic<T>(string fieldName) => Invoke(fieldName, null) is T t ? t : default;

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() => 0;
    }
}
