// Stand-in for Unity's AndroidJavaObject / AndroidJavaClass: calls reach the C# stand-ins of the Java classes (stubs/Java).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>
        /// Only these three Java class names resolve; any other name throws.
        /// </summary>
        static readonly Dictionary<string, Type> s_classes = new Dictionary<string, Type>
        {
            { "com.unity3d.player.UnityPlayer", typeof(JavaSide.UnityPlayer) },
            { "com.valnovik.pushservice.PSInit", typeof(JavaSide.PSInit) },
            { "com.valnovik.pushservice.PSReceiver", typeof(JavaSide.PSReceiver) },
        };

        protected readonly Type m_type;
        protected readonly object m_object;

        internal AndroidJavaObject(object obj)
        {
            m_object = obj;
            m_type = obj.GetType();
        }

        protected AndroidJavaObject(string className)
        {
            if (!s_classes.TryGetValue(className, out m_type))
                throw new UnityException("java.lang.ClassNotFoundException: " + className);
        }

        public T Call<T>(string methodName, params object[] args) => Wrap<T>(Invoke(m_object, methodName, args));

        public void Call(string methodName, params object[] args) => Invoke(m_object, methodName, args);

        protected object Invoke(object target, string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            // Overloads are told apart by argument count alone, not by the argument types Unity
            // uses to pick a JNI signature.
            MethodInfo m = m_type.GetMethods(flags).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null)
                throw new UnityException("java.lang.NoSuchMethodError: " + m_type.Name + "." + methodName);
            object[] plain = args.Select(a => a is AndroidJavaObject j ? j.m_object : a).ToArray();
            try { return m.Invoke(target, plain); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Throw(e.InnerException); throw; }
        }

        protected static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return value == null ? default(T) : (T)(object)new AndroidJavaObject(value);
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo f = m_type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (f == null)
                throw new UnityException("java.lang.NoSuchFieldError: " + m_type.Name + "." + fieldName);
            return Wrap<T>(f.GetValue(null));
        }

        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Invoke(null, methodName, args));

        public void CallStatic(string methodName, params object[] args) => Invoke(null, methodName, args);
    }
}
