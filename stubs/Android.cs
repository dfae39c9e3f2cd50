// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): records the calls made on the Java
// objects; startActivity prints the intent it is given.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName == "startActivity" && args.Length > 0 && args[0] is AndroidJavaObject intent)
            {
                System.Console.Out.WriteLine("startActivity " + intent.className + ": " + string.Join("; ", intent.calls));
            }
        }

        /// <summary>Records the call; a call that answers a Java object answers this one (like Intent's setters).</summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return this is ReturnType self ? self : default(ReturnType);
        }

        /// <summary>A string field answers "className.field"; an object field a new object named after the field.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(string))
            {
                return (FieldType)(object)(className + "." + fieldName);
            }
            if (typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(fieldName);
            }
            return default(FieldType);
        }

        void Record(string methodName, object[] args)
        {
            IEnumerable<string> values = (args ?? new object[0]).Select(a => System.Convert.ToString(a, CultureInfo.InvariantCulture));
            calls.Add(methodName + "(" + string.Join(", ", values) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
