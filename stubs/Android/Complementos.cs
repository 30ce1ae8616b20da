// Stands in for the libraries beside Mono.Android that the app calls: Firebase Iid and Messaging (a token kept in
// the device folder; pushes typed on the device reach the app's messaging [Service]), Google Play Services
// availability, Plugin.CurrentActivity, Plugin.Media (the camera/gallery return the device's photo),
// Plugin.Connectivity (follows the device's network switch), and the Resource classes of PCLCrypto, PCLStorage and
// SQLite.Net.Platform.XamarinAndroid(N) that the app's Resource.UpdateIdValues assigns.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Emulacion;

namespace Firebase.Iid
{
    /// <summary>The instance id and its FCM token, kept under firebase/ in the device folder.</summary>
    public sealed class FirebaseInstanceId : Java.Lang.Object
    {
        static readonly FirebaseInstanceId unica = new FirebaseInstanceId();
        public static FirebaseInstanceId Instance => unica;
        static string Archivo(string n) => Equipo.Ruta("firebase", n);
        static string Leer(string n) => File.Exists(Archivo(n)) ? File.ReadAllText(Archivo(n)) : null;

        public string Id
        {
            get
            {
                lock (unica)
                {
                    var id = Leer("iid");
                    if (id != null) return id;
                    id = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Substring(0, 11).Replace('+', '-').Replace('/', '_');
                    File.WriteAllText(Archivo("iid"), id);
                    return id;
                }
            }
        }
        /// <summary>The app's token as GetToken made it; null before that.</summary>
        public string Token => Leer("token");
        /// <summary>Blocking: the app's token, made when missing; a new one is told to the app's INSTANCE_ID_EVENT service.</summary>
        public string GetToken(string authorizedEntity, string scope)
        {
            string t;
            lock (unica)
            {
                t = Leer("token");
                if (t != null) return t;
                var r = new byte[105]; Random.Shared.NextBytes(r);
                t = Id + ":APA91b" + Convert.ToBase64String(r).Replace('+', '-').Replace('/', '_').TrimEnd('=');
                File.WriteAllText(Archivo("token"), t);
            }
            Task.Run(() =>
            {
                var tipo = Equipo.ServicioPara("com.google.firebase.INSTANCE_ID_EVENT");
                if (tipo == null) return;
                var s = (FirebaseInstanceIdService)Activator.CreateInstance(tipo, true);
                s.OnCreate(); s.OnTokenRefresh(); s.OnDestroy();
            });
            return t;
        }
        /// <summary>Blocking: forgets the instance id and every token.</summary>
        public void DeleteInstanceId()
        {
            lock (unica)
                foreach (var f in Directory.GetFiles(Path.GetDirectoryName(Archivo("iid")))) File.Delete(f);
        }
    }

    public class FirebaseInstanceIdService : Android.App.Service
    {
        public virtual void OnTokenRefresh() { }
    }
}

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notificacion;
        /// <param name="titulo">null for a data-only message, which has no notification.</param>
        public RemoteMessage(string titulo, string cuerpo)
        {
            notificacion = titulo == null ? null : new Notification(titulo, cuerpo);
        }
        public Notification GetNotification() => notificacion;

        public class Notification : Java.Lang.Object
        {
            internal Notification(string t, string b) { Title = t; Body = b; }
            public string Title { get; }
            public string Body { get; }
        }
    }

    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }

        /// <summary>
        /// A push from the device: the app's [Service] with the MESSAGING_EVENT filter is created and gets the
        /// message on a worker thread, as FCM does. Returns false when the app has no such service.
        /// </summary>
        public static bool Entregar(string titulo, string cuerpo, int esperaMs = 60000)
        {
            var tipo = Equipo.ServicioPara("com.google.firebase.MESSAGING_EVENT");
            if (tipo == null) return false;
            var t = Task.Run(() =>
            {
                var s = (FirebaseMessagingService)Activator.CreateInstance(tipo, true);
                s.OnCreate();
                s.OnMessageReceived(new RemoteMessage(titulo, cuerpo));
                s.OnDestroy();
            });
            try { t.Wait(esperaMs); } catch (AggregateException e) { Equipo.Aviso("!! push: " + e.InnerException?.Message); }
            return true;
        }
    }
}

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0, ServiceMissing = 1, ServiceVersionUpdateRequired = 2, ServiceDisabled = 3, ServiceInvalid = 9;
    }
    /// <summary>The device has current Google Play services.</summary>
    public sealed class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
        public int IsGooglePlayServicesAvailable(Android.Content.Context context) => ConnectionResult.Success;
        public bool IsUserResolvableError(int errorCode) => errorCode is ConnectionResult.ServiceMissing or ConnectionResult.ServiceVersionUpdateRequired or ConnectionResult.ServiceDisabled;
        public string GetErrorString(int errorCode) => errorCode switch
        {
            ConnectionResult.Success => "SUCCESS",
            ConnectionResult.ServiceMissing => "SERVICE_MISSING",
            ConnectionResult.ServiceVersionUpdateRequired => "SERVICE_VERSION_UPDATE_REQUIRED",
            ConnectionResult.ServiceDisabled => "SERVICE_DISABLED",
            ConnectionResult.ServiceInvalid => "SERVICE_INVALID",
            _ => "UNKNOWN_ERROR_CODE(" + errorCode + ")"
        };
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity { Android.App.Activity Activity { get; set; } }
    public static class CrossCurrentActivity
    {
        sealed class Actual : ICurrentActivity
        {
            Android.App.Activity fijada;
            /// <summary>The one set last, else the activity in front.</summary>
            public Android.App.Activity Activity
            {
                get => fijada != null && !fijada.IsDestroyed ? fijada : Equipo.Actual;
                set => fijada = value;
            }
        }
        public static ICurrentActivity Current { get; } = new Actual();
    }
}

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public sealed class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
        public void Dispose() { }
    }
    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync();
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;
    public static class CrossMedia
    {
        /// <summary>The device's camera and gallery: both hand back the photo set with the device's "photo" command.</summary>
        sealed class Medios : IMedia
        {
            public bool IsCameraAvailable => true;
            public bool IsPickPhotoSupported => true;

            /// <summary>Saved where the plugin saves: the app's external Pictures/&lt;Directory&gt;/&lt;Name&gt;.</summary>
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                var foto = Equipo.Foto;
                if (foto == null || !File.Exists(foto)) { Equipo.Aviso("cámara: cancelada"); return Task.FromResult<MediaFile>(null); }
                var paquete = Android.Content.PM.PackageManager.Manifiesto.paquete;
                var nombre = options?.Name ?? "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg";
                var dir = Path.Combine(Equipo.Carpeta, "Android", "data", paquete, "files", "Pictures", options?.Directory ?? "");
                Directory.CreateDirectory(dir);
                var destino = Path.Combine(dir, nombre);
                for (int i = 1; File.Exists(destino); i++)
                    destino = Path.Combine(dir, Path.GetFileNameWithoutExtension(nombre) + "_" + i + Path.GetExtension(nombre));
                File.Copy(foto, destino);
                Equipo.Aviso("cámara: " + Path.GetRelativePath(Equipo.Carpeta, destino));
                return Task.FromResult(new MediaFile(destino));
            }
            public Task<MediaFile> PickPhotoAsync()
            {
                var foto = Equipo.Foto;
                if (foto == null || !File.Exists(foto)) { Equipo.Aviso("galería: cancelada"); return Task.FromResult<MediaFile>(null); }
                Equipo.Aviso("galería: " + Path.GetFileName(foto));
                return Task.FromResult(new MediaFile(Path.GetFullPath(foto)));
            }
        }
        public static IMedia Current { get; } = new Medios();
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs { public bool IsConnected { get; set; } }
    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);
    public interface IConnectivity
    {
        bool IsConnected { get; }
        event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;
    public static class CrossConnectivity
    {
        sealed class Conectividad : IConnectivity
        {
            public bool IsConnected => Equipo.Red;
            public event ConnectivityChangedEventHandler ConnectivityChanged;
            internal void Avisar(bool conectado) =>
                Equipo.Publicar(() => ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = conectado }));
        }
        static readonly Conectividad actual = new Conectividad();
        public static IConnectivity Current => actual;
        /// <summary>The device's network switch changed: listeners hear it on the main looper.</summary>
        internal static void Avisar(bool conectado) => actual.Avisar(conectado);
    }
}

// Resource classes of the libraries the original app linked; Resource.UpdateIdValues fills them in.
namespace PCLCrypto { public partial class Resource { public partial class String { public static int ApplicationName, Hello; } } }
namespace PCLStorage { public partial class Resource { public partial class String { public static int ApplicationName, Hello; } } }
namespace SQLite.Net.Platform.XamarinAndroid { public partial class Resource { public partial class String { public static int ApplicationName, Hello; } } }
namespace SQLite.Net.Platform.XamarinAndroidN { public partial class Resource { public partial class String { public static int ApplicationName, Hello; } } }
