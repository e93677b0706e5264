// Stands in for UnityEngine.AndroidJavaObject: a handle on a phone-side object (the classes in this folder, named as the Java ones), called by method name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly object javaObject;

        internal AndroidJavaObject(object javaObject)
        {
            this.javaObject = javaObject;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(javaObject.GetType(), javaObject, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Convert<T>(Invoke(javaObject.GetType(), javaObject, methodName, args));
        }

        public void Dispose()
        {
        }

        // As JNI: the method is found by name and argument count; a missing one throws.
        internal static object Invoke(Type type, object target, string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            MethodInfo method = type.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
            }
            return method.Invoke(target, args);
        }

        internal static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)(value == null ? null : new AndroidJavaObject(value));
            }
            return (T)value;
        }
    }
}
