// Stands in for the Java side of Mono.Android that the app calls: Java.Lang (Object, Class, boxed Boolean,
// reflection), Java.IO (File over System.IO, readers and writers over streams), Java.Util.UUID, and the
// Android.Runtime / manifest attributes ([Activity], [Service], [IntentFilter], [GeneratedEnum], [Register]).
using System;
using System.Linq;
using System.Reflection;
using SIO = System.IO;

namespace Java.Lang
{
    /// <summary>Root of every Android object. Class gives a Java-style reflection view over the .NET type.</summary>
    public class Object : IDisposable
    {
        public Class Class => new Class(GetType());
        /// <summary>
        /// Dispose does nothing in this stub; in Mono.Android it releases the object's handle on
        /// its Java peer.
        /// </summary>
        public virtual void Dispose() { }
        public static implicit operator Object(bool v) => new Boolean(v);
    }
    public sealed class Boolean : Object
    {
        public readonly bool Valor;
        public Boolean(bool v) { Valor = v; }
        /// <summary>The class of the primitive boolean.</summary>
        public static Class Type => new Class(typeof(bool));
        public override string ToString() => Valor ? "true" : "false";
    }
    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string m) : base(m) { }
    }

    /// <summary>Java class over a .NET type; fields and methods are found by their exact names.</summary>
    public sealed class Class : Object
    {
        internal readonly System.Type Tipo;
        public Class(System.Type t) { Tipo = t; }
        public string Name => Tipo.FullName;
        const BindingFlags Todos = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public Reflect.Field GetDeclaredField(string name)
        {
            // This stub also searches the base classes, unlike Java's getDeclaredField, which
            // looks only at fields the class itself declares.
            for (var t = Tipo; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Todos | BindingFlags.DeclaredOnly);
                if (f != null) return new Reflect.Field(f);
            }
            throw new NoSuchFieldException(name);
        }

        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes)
        {
            var tipos = (parameterTypes ?? new Class[0]).Select(c => c.Tipo).ToArray();
            // As with fields, base classes are searched too, while Java's getDeclaredMethod looks
            // only at the class itself.
            for (var t = Tipo; t != null; t = t.BaseType)
            {
                var m = t.GetMethod(name, Todos | BindingFlags.DeclaredOnly, null, tipos, null);
                if (m != null) return new Reflect.Method(m);
            }
            throw new NoSuchMethodException(name);
        }
    }
    public class NoSuchFieldException : Exception { public NoSuchFieldException(string m) : base(m) { } }
    public class NoSuchMethodException : Exception { public NoSuchMethodException(string m) : base(m) { } }
    public class IllegalAccessException : Exception { public IllegalAccessException(string m) : base(m) { } }

}

namespace Java.Lang.Reflect
{
    public sealed class Field : Java.Lang.Object
    {
        readonly FieldInfo campo;
        internal Field(FieldInfo f) { campo = f; Accessible = f.IsPublic; }
        public bool Accessible { get; set; }
        public string Name => campo.Name;
        public Java.Lang.Object Get(Java.Lang.Object obj)
        {
            if (!Accessible) throw new IllegalAccessException(campo.Name);
            return Envolver(campo.GetValue(campo.IsStatic ? null : obj));
        }
        /// <summary>
        /// Only null, Java objects and bool are wrapped; any other value, such as an int or a
        /// string, throws InvalidCastException, where Java's reflection would box it.
        /// </summary>
        internal static Java.Lang.Object Envolver(object v) => v switch
        {
            null => null,
            Java.Lang.Object o => o,
            bool b => new Java.Lang.Boolean(b),
            _ => throw new InvalidCastException(v.GetType().Name)
        };
    }
    public sealed class Method : Java.Lang.Object
    {
        readonly MethodInfo metodo;
        internal Method(MethodInfo m) { metodo = m; }
        public string Name => metodo.Name;
        public Java.Lang.Object Invoke(Java.Lang.Object obj, params Java.Lang.Object[] args)
        {
            var valores = (args ?? new Java.Lang.Object[0]).Select(Desenvolver).ToArray();
            // An exception thrown by the called method comes out as itself here, not wrapped in
            // InvocationTargetException as Java does.
            try { return Field.Envolver(metodo.Invoke(metodo.IsStatic ? null : obj, valores)); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
        static object Desenvolver(Java.Lang.Object o) => o switch
        {
            Java.Lang.Boolean b => (object)b.Valor,
            _ => (object)o
        };
    }
}

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid valor;
        UUID(Guid g) { valor = g; }
        public static UUID FromString(string s) => new UUID(Guid.Parse(s));
        public override string ToString() => valor.ToString();
    }
}

namespace Java.Net
{
    /// <summary>A URL as text; Java.Net is imported by the app but only this is offered.</summary>
    public sealed class URL : Java.Lang.Object
    {
        readonly System.Uri uri;
        public URL(string spec) { uri = new System.Uri(spec); }
        public override string ToString() => uri.ToString();
    }
}

namespace Java.IO
{
    /// <summary>java.io.File over System.IO paths.</summary>
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public File(File parent, string child) : this(SIO.Path.Combine(parent.Path, child)) { }
        public File(string parent, string child) : this(SIO.Path.Combine(parent, child)) { }
        public string Path { get; }
        public string AbsolutePath => SIO.Path.GetFullPath(Path);
        public string Parent => SIO.Path.GetDirectoryName(Path);
        public bool Exists() => SIO.File.Exists(Path) || SIO.Directory.Exists(Path);
        public bool Mkdirs()
        {
            if (Exists()) return false;
            SIO.Directory.CreateDirectory(Path);
            return true;
        }
        public override string ToString() => Path;
    }

    public class IOException : Java.Lang.Exception { public IOException(string m) : base(m) { } }

    public abstract class Reader : Java.Lang.Object { public abstract void Close(); }
    public abstract class Writer : Java.Lang.Object
    {
        public abstract void Write(string s);
        public abstract void Flush();
        public abstract void Close();
    }
    public class InputStreamReader : Reader
    {
        internal readonly SIO.StreamReader lector;
        public InputStreamReader(SIO.Stream s) { lector = new SIO.StreamReader(s); }
        public override void Close() => lector.Dispose();
    }
    public class BufferedReader : Reader
    {
        readonly InputStreamReader origen;
        public BufferedReader(InputStreamReader r) { origen = r; }
        /// <summary>True when a read would not block: the stream has bytes waiting.</summary>
        public bool Ready()
        {
            var s = origen.lector.BaseStream;
            return s.CanSeek ? s.Position < s.Length : origen.lector.Peek() >= 0;
        }
        public long Skip(long n)
        {
            long i = 0;
            for (; i < n && origen.lector.Read() >= 0; i++) { }
            return i;
        }
        public override void Close() => origen.Close();
    }
    public class OutputStreamWriter : Writer
    {
        readonly SIO.StreamWriter escritor;
        public OutputStreamWriter(SIO.Stream s) { escritor = new SIO.StreamWriter(s); }
        public override void Write(string s) => escritor.Write(s);
        public override void Flush() => escritor.Flush();
        public override void Close() => escritor.Dispose();
    }
    public class BufferedWriter : Writer
    {
        readonly Writer destino;
        readonly System.Text.StringBuilder pendiente = new System.Text.StringBuilder();
        public BufferedWriter(Writer w) { destino = w; }
        /// <summary>
        /// Text stays in memory until Flush or Close, unlike Java's BufferedWriter, which also
        /// writes out whenever its buffer fills.
        /// </summary>
        public override void Write(string s) => pendiente.Append(s);
        public override void Flush() { destino.Write(pendiente.ToString()); pendiente.Clear(); destino.Flush(); }
        public override void Close() { Flush(); destino.Close(); }
    }
}

namespace Android.Runtime
{
    /// <summary>Runs the app's Resource.UpdateIdValues once, as the generated resource classes ask.</summary>
    public static class ResourceIdManager
    {
        static bool hecho;
        public static void UpdateIdValues()
        {
            if (hecho) return;
            hecho = true;
            Android.Emulacion.Recursos.ClaseR?.GetMethod("UpdateIdValues", BindingFlags.Public | BindingFlags.Static)?.Invoke(null, null);
        }
    }
    [AttributeUsage(AttributeTargets.All)] public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }
}

namespace Android
{
    /// <summary>Manifest permission names.</summary>
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION",
                AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION", Camera = "android.permission.CAMERA",
                WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE", ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
        }
    }
}
