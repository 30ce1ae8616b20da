// Stands in for Android.Content (Context, Intent, package manager, content resolver), Android.Content.Res
// (resources, assets, display metrics), Android.OS (Bundle, Environment rooted in the device folder,
// Build, Process, print plumbing types) and Android.Net (Uri, ConnectivityManager, NetworkInfo).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Emulacion;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LocationService = "location", ConnectivityService = "connectivity", PrintService = "print",
            NotificationService = "notification", LayoutInflaterService = "layout_inflater";

        public virtual Java.Lang.Object GetSystemService(string name) => name switch
        {
            LocationService => Android.Locations.LocationManager.Instancia,
            ConnectivityService => Android.Net.ConnectivityManager.Instancia,
            PrintService => Android.Print.PrintManager.Instancia,
            NotificationService => Android.App.NotificationManager.Instancia,
            LayoutInflaterService => new Android.Views.LayoutInflater(this),
            _ => null
        };
        public virtual Res.Resources Resources => Res.Resources.Instancia;
        public virtual Res.AssetManager Assets => Res.AssetManager.Instancia;
        public virtual PM.PackageManager PackageManager => PM.PackageManager.Instancia;
        public virtual string PackageName => PM.PackageManager.Manifiesto.paquete;
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual ContentResolver ContentResolver => ContentResolver.Instancia;
        /// <summary>The app's private databases folder (data/&lt;package&gt;/databases in the device folder), created as Android does.</summary>
        public Java.IO.File GetDatabasePath(string name) => new Java.IO.File(Equipo.Ruta("data", PackageName, "databases", name));
        public string GetString(int resId) => Recursos.Texto(resId);
        /// <summary>
        /// Android throws AndroidRuntimeException when a context that is not an activity starts an
        /// activity without the NewTask flag; no such check is made here, and every context hands
        /// the intent straight to Activity.Lanzar.
        /// </summary>
        public virtual void StartActivity(Intent intent) => Android.App.Activity.Lanzar(intent, null, -1);
        /// <summary>The device grants the app every permission its manifest asks for.</summary>
        public int CheckSelfPermission(string permission) => (int)PM.Permission.Granted;
    }

    public class ContextWrapper : Context { }

    public sealed class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instancia = new ContentResolver();
        /// <summary>Opens the content behind a file:// (or plain path) Uri.</summary>
        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);
    }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, ClearTop = 0x04000000,
        ClearTask = 0x00008000, GrantReadUriPermission = 1, GrantWriteUriPermission = 2
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW", ActionSend = "android.intent.action.SEND",
            ActionMain = "android.intent.action.MAIN", ActionSendto = "android.intent.action.SENDTO",
            ActionDial = "android.intent.action.DIAL", ActionInstallPackage = "android.intent.action.INSTALL_PACKAGE",
            ExtraEmail = "android.intent.extra.EMAIL", ExtraSubject = "android.intent.extra.SUBJECT",
            ExtraText = "android.intent.extra.TEXT", ExtraStream = "android.intent.extra.STREAM",
            CategoryLauncher = "android.intent.category.LAUNCHER";

        public Intent() { }
        public Intent(Context packageContext, Type type) { Componente = type; }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        /// <summary>The activity class this intent names (null for intents that leave the app).</summary>
        public Type Componente { get; set; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public Android.OS.Bundle Extras { get; private set; }

        public Intent SetType(string t) { Type = t; return this; }
        public Intent AddFlags(ActivityFlags f) { Flags |= f; return this; }

        Intent Poner(string k, object v) { (Extras ??= new Android.OS.Bundle()).Poner(k, v); return this; }
        public Intent PutExtra(string name, string value) => Poner(name, value);
        public Intent PutExtra(string name, Java.Lang.Object value) => Poner(name, value);
        public string GetStringExtra(string name) => Extras?.GetString(name);
        /// <summary>The device has one app for each kind of intent, so the chooser hands the intent to it.</summary>
        public static Intent CreateChooser(Intent target, string title) => target;

        /// <summary>
        /// The text is the component's class name or else the action, then data, type and each
        /// extra as key=value; Android's Intent.toString prints a different "Intent { act=... }"
        /// form, so text taken from it will not match the real one.
        /// </summary>
        public override string ToString()
        {
            var s = Componente != null ? Componente.Name : Action;
            if (Data != null) s += " " + Data;
            if (Type != null) s += " type=" + Type;
            if (Extras != null) s += " " + string.Join(" ", Extras.KeySet().Select(k => k + "=" + Android.OS.Bundle.Texto(Extras.Get(k))));
            return s;
        }
    }

    public interface IDialogInterface
    {
        void Dismiss();
        void Cancel();
    }
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }
    [Flags] public enum PackageInfoFlags { MatchDefaultOnly = 0x10000 }

    public sealed class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }
    public sealed class ResolveInfo : Java.Lang.Object
    {
        public string Etiqueta { get; internal set; }
        public override string ToString() => Etiqueta;
    }
    public class NameNotFoundException : Java.Lang.Exception { public NameNotFoundException(string m) : base(m) { } }

    public sealed class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instancia = new PackageManager();
        static (string paquete, string nombre, int codigo)? manifiesto;
        /// <summary>package, versionName and versionCode of Properties/AndroidManifest.xml beside the program.</summary>
        internal static (string paquete, string nombre, int codigo) Manifiesto
        {
            get
            {
                if (manifiesto != null) return manifiesto.Value;
                string paquete = "melmevel", nombre = "1.0"; int codigo = 1;
                var f = Path.Combine(Recursos.Base, "Properties", "AndroidManifest.xml");
                if (File.Exists(f))
                {
                    var m = XDocument.Load(f).Root;
                    paquete = (string)m.Attribute("package") ?? paquete;
                    nombre = (string)m.Attribute(Recursos.A + "versionName") ?? nombre;
                    if (int.TryParse((string)m.Attribute(Recursos.A + "versionCode"), out var c)) codigo = c;
                }
                manifiesto = (paquete, nombre, codigo);
                return manifiesto.Value;
            }
        }
        /// <summary>
        /// flags is ignored, and every package name except the app's own throws
        /// NameNotFoundException, even names Android would find installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var m = Manifiesto;
            if (packageName != m.paquete) throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = m.paquete, VersionName = m.nombre, VersionCode = m.codigo };
        }
        /// <summary>The apps on the device that would take the intent (see Activity.Externa).</summary>
        public IList<ResolveInfo> QueryIntentActivities(Android.Content.Intent intent, PackageInfoFlags flags)
        {
            var quien = Android.App.Activity.AppExterna(intent);
            return quien == null ? new List<ResolveInfo>() : new List<ResolveInfo> { new ResolveInfo { Etiqueta = quien } };
        }
    }
}

namespace Android.Content.Res
{
    public sealed class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instancia = new Resources();
        public class NotFoundException : Java.Lang.Exception { public NotFoundException(string m) : base(m) { } }
        /// <summary>The device's screen: a 1080×1920 phone at 420 dpi.</summary>
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
        public string GetString(int id) => Recursos.Texto(id);
    }
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instancia = new AssetManager();
        /// <summary>
        /// Names match without regard to case through Recursos.Activo, and a missing asset throws
        /// Java.IO.IOException; Android's asset names are case-sensitive.
        /// </summary>
        public Stream Open(string fileName) => File.OpenRead(Recursos.Activo(fileName));
    }
}

namespace Android.Util
{
    public sealed class DisplayMetrics : Java.Lang.Object
    {
        public int HeightPixels => 1920;
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> datos = new Dictionary<string, object>();
        internal void Poner(string k, object v) => datos[k] = v;
        public ICollection<string> KeySet() => datos.Keys.ToList();
        public object Get(string key) => datos.TryGetValue(key, out var v) ? v : null;
        public void PutString(string key, string value) => datos[key] = value;
        /// <summary>Like Android, a value of another type reads as null.</summary>
        public string GetString(string key) => Get(key) as string;
        internal static string Texto(object v) => v?.ToString() ?? "null";
    }

    /// <summary>External storage lives in the device folder.</summary>
    public static class Environment
    {
        public const string DirectoryDocuments = "Documents", DirectoryPictures = "Pictures", DirectoryDownloads = "Download";
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(Path.Combine(Equipo.Carpeta, type));
    }

    public enum BuildVersionCodes { O = 26, P = 28 }
    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The device runs Android 9.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;
        /// <summary>Killing the app's own process ends the app (the host process lives on as the phone).</summary>
        public static void KillProcess(int pid)
        {
            if (pid != MyPid()) return;
            Equipo.Terminar("(proceso terminado por la aplicación)");
            // From the UI thread this throws ProcesoTerminado, which the looper and EnHilo
            // swallow, so the rest of the callback never runs; from any other thread the call
            // returns and that thread carries on, where Android would end it along with the
            // process.
            if (Equipo.EnUi) throw new ProcesoTerminado();
        }
    }

    public sealed class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }
        public void Cancel() => IsCanceled = true;
    }

    /// <summary>An open file handed to a print adapter.</summary>
    public sealed class ParcelFileDescriptor : Java.Lang.Object
    {
        internal readonly FileStream Flujo;
        internal ParcelFileDescriptor(FileStream f) { Flujo = f; }
        public void Close() => Flujo.Dispose();
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string texto;
        Uri(string s) { texto = s; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public string Scheme => texto.Contains(':') ? texto.Substring(0, texto.IndexOf(':')) : null;
        /// <summary>The path part (for file:// the file's path).</summary>
        public string Path => System.Uri.TryCreate(texto, UriKind.Absolute, out var u) ? System.Uri.UnescapeDataString(u.AbsolutePath) : texto;
        public override string ToString() => texto;
    }

    public sealed class NetworkInfo : Java.Lang.Object
    {
        /// <summary>
        /// Both read the network switch at each call, so an instance fetched earlier follows later
        /// switches, where Android's NetworkInfo keeps the state it had when it was fetched.
        /// </summary>
        public bool IsConnected => Equipo.Red;
        public bool IsConnectedOrConnecting => Equipo.Red;
    }
    public sealed class ConnectivityManager : Java.Lang.Object
    {
        internal static readonly ConnectivityManager Instancia = new ConnectivityManager();
        /// <summary>Null while the device's network switch is off.</summary>
        public NetworkInfo ActiveNetworkInfo => Equipo.Red ? new NetworkInfo() : null;
    }
}
