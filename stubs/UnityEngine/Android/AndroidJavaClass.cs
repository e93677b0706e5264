// Stands in for UnityEngine.AndroidJavaClass: a handle on a phone-side class found by its Java name among the classes in this folder.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly Type javaClass;

        public AndroidJavaClass(string className) : base(null)
        {
            javaClass = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (javaClass == null)
            {
                // Throws a plain Exception carrying the Java error text, where Unity throws
                // AndroidJavaException.
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
        }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = javaClass.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                throw new Exception("java.lang.NoSuchFieldError: " + javaClass.FullName + "." + fieldName);
            }
            return Convert<T>(field.GetValue(null));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(javaClass, null, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Convert<T>(Invoke(javaClass, null, methodName, args));
        }
    }
}
