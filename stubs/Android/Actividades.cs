// Stands in for Android.App: Activity with its lifecycle and the task's back stack, Application,
// Fragment / DialogFragment / FragmentManager / FragmentTransaction, Dialog, AlertDialog, DatePickerDialog,
// the ActionBar with tabs, notifications (Notification.Builder, NotificationManager, channels,
// PendingIntent) and Service. Start/finish/commit are posted to the main looper as Android does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Emulacion;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public class Application : ContextWrapper
    {
        static readonly Application unica = new Application();
        public static Context Context => unica;
    }

    public class Activity : ContextWrapper
    {
        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        /// <summary>Dialogs shown over this activity, the last on top.</summary>
        public readonly List<Dialog> Ventanas = new List<Dialog>();
        /// <summary>Root of the content view.</summary>
        public View Contenido { get; private set; }
        Activity origen; int codigo = -1; Result resultado = Result.Canceled; Intent datosResultado;
        bool reanudada, detenida;
        FragmentManager fm; ActionBar barra; Window ventana;

        public Application Application => (Application)Android.App.Application.Context;
        public Window Window => ventana ??= new Window();
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public MenuInflater MenuInflater => new MenuInflater();
        public FragmentManager FragmentManager => fm ??= new FragmentManager(this);
        public ActionBar ActionBar => barra ??= new ActionBar(this);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public void SetContentView(int layoutResID)
        {
            Contenido = Inflador.Inflar(this, layoutResID, null, false);
            Window.ConContenido = true;
        }
        public View FindViewById(int id) => Contenido?.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public bool RequestWindowFeature(WindowFeatures featureId) => Window.RequestFeature(featureId);
        /// <summary>
        /// Does nothing in this stub. In Android it makes the system call OnCreateOptionsMenu and
        /// OnPrepareOptionsMenu again, so a menu refresh that relies on it does not happen here.
        /// </summary>
        public void InvalidateOptionsMenu() { }
        public void RunOnUiThread(Action action) => Equipo.EnUiOPublicar(action);

        /// <summary>The device grants requested permissions: the answer arrives on the looper.</summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            Equipo.Publicar(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(_ => Android.Content.PM.Permission.Granted).ToArray()));

        /// <summary>False: the device grants permissions without asking, so no rationale is ever needed.</summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;
        public override void StartActivity(Intent intent) => Lanzar(intent, this, -1);
        public void StartActivityForResult(Intent intent, int requestCode) => Lanzar(intent, this, requestCode);
        public void SetResult(Result resultCode) { resultado = resultCode; datosResultado = null; }
        public void SetResult(Result resultCode, Intent data) { resultado = resultCode; datosResultado = data; }

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Equipo.Publicar(() => Cerrar(this));
        }
        /// <summary>Finishes the activities this one started with StartActivityForResult(requestCode).</summary>
        public void FinishActivity(int requestCode)
        {
            foreach (var a in Equipo.Pila.Where(a => a.origen == this && a.codigo == requestCode).ToList()) a.Finish();
        }

        // ---- the task's stack ----------------------------------------------------------------
        static bool SinHistoria(Activity a) => a.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true;

        internal static void Lanzar(Intent intent, Activity desde, int codigo)
        {
            if (intent.Componente == null) { Externa(intent, desde, codigo); return; }
            if (!typeof(Activity).IsAssignableFrom(intent.Componente))
                throw new ActivityNotFoundException("Unable to find explicit activity class " + intent.Componente.FullName);
            Equipo.Publicar(() => Iniciar(intent, desde, codigo));
        }

        static void Iniciar(Intent intent, Activity desde, int codigo)
        {
            Equipo.Terminado = false;
            if ((intent.Flags & ActivityFlags.ClearTop) != 0)
            {
                int i = Equipo.Pila.FindLastIndex(a => a.GetType() == intent.Componente);
                if (i >= 0)
                {
                    var fuera = Equipo.Pila.Skip(i).ToList();
                    if (Equipo.Actual.reanudada) Equipo.Actual.Pausar();
                    Equipo.Pila.RemoveRange(i, fuera.Count);
                    foreach (var a in fuera.AsEnumerable().Reverse()) a.Destruir();
                }
            }
            var anterior = Equipo.Actual;
            var nueva = (Activity)Activator.CreateInstance(intent.Componente, true);
            nueva.Intent = intent;
            if (codigo >= 0) { nueva.origen = desde; nueva.codigo = codigo; }
            if (anterior != null && anterior.reanudada) anterior.Pausar();
            Equipo.Pila.Add(nueva);
            Equipo.MenuAbierto = null;
            nueva.OnCreate(null);
            if (nueva.IsFinishing) return;   // Finish() in OnCreate: it never shows; Cerrar runs next
            nueva.OnStart();
            nueva.OnResume();
            nueva.reanudada = true;
            if (anterior != null && Equipo.Pila.Contains(anterior))
            {
                anterior.Detener();
                if (SinHistoria(anterior)) { Equipo.Pila.Remove(anterior); anterior.Destruir(); }
            }
        }

        void Pausar() { reanudada = false; OnPause(); }
        void Detener() { if (!detenida) { detenida = true; OnStop(); } }
        void Destruir()
        {
            if (IsDestroyed) return;
            if (reanudada) Pausar();
            Detener();
            Ventanas.Clear();
            IsDestroyed = true;
            OnDestroy();
        }
        void Reanudar(Activity volviendo)
        {
            if (detenida) { detenida = false; OnRestart(); OnStart(); }
            if (volviendo != null && volviendo.origen == this && volviendo.codigo >= 0)
                OnActivityResult(volviendo.codigo, volviendo.resultado, volviendo.datosResultado);
            OnResume();
            reanudada = true;
        }

        static void Cerrar(Activity a)
        {
            int i = Equipo.Pila.IndexOf(a);
            if (i < 0) return;
            bool arriba = i == Equipo.Pila.Count - 1;
            if (a.reanudada) a.Pausar();
            Equipo.Pila.RemoveAt(i);
            if (arriba)
            {
                Equipo.MenuAbierto = null;
                Equipo.Actual?.Reanudar(a);
            }
            else if (a.origen != null && Equipo.Pila.Contains(a.origen) && a.codigo >= 0)
                a.origen.OnActivityResult(a.codigo, a.resultado, a.datosResultado);
            a.Destruir();
            if (Equipo.Pila.Count == 0) Equipo.Aviso("(la aplicación se ha cerrado)");
        }

        /// <summary>Which app on the device takes an intent that leaves this app; null if none.</summary>
        internal static string AppExterna(Intent i)
        {
            var esquema = i.Data?.Scheme?.ToLowerInvariant();
            switch (i.Action)
            {
                case Android.Provider.MediaStore.ActionImageCapture: return "Cámara";
                case Intent.ActionView when esquema is "http" or "https": return i.Data.ToString().Contains("play.google.com") ? "Play Store" : "Navegador";
                case Intent.ActionView when esquema == "market": return "Play Store";
                case Intent.ActionView when esquema is "geo" or "google.navigation": return "Mapas";
                case Intent.ActionView when i.Data != null || i.Type != null: return "Visor";
                case Intent.ActionSend: case Intent.ActionSendto: return "Correo";
                case Intent.ActionDial: return "Teléfono";
                case Intent.ActionInstallPackage: return "Instalador";
                default: return null;
            }
        }

        /// <summary>
        /// An intent for another app: the device shows it on the screen; that app comes to the front and the user
        /// comes back. The camera stores the device's current photo at EXTRA_OUTPUT and answers Ok.
        /// </summary>
        static void Externa(Intent intent, Activity desde, int codigo)
        {
            var app = AppExterna(intent) ?? throw new ActivityNotFoundException("No Activity found to handle " + intent);
            Equipo.Aviso("→ " + app + ": " + intent);
            var res = Result.Canceled;
            if (app == "Cámara" && Equipo.Foto != null)
            {
                if (intent.Extras?.Get(Android.Provider.MediaStore.ExtraOutput) is Android.Net.Uri destino)
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(destino.Path));
                    System.IO.File.Copy(Equipo.Foto, destino.Path, true);
                }
                res = Result.Ok;
            }
            if (desde == null) return;
            Equipo.Publicar(() =>
            {
                if (!Equipo.Pila.Contains(desde)) return;
                bool arriba = Equipo.Actual == desde;
                if (arriba && desde.reanudada) { desde.Pausar(); desde.Detener(); }
                if (arriba)
                {
                    desde.detenida = false; desde.OnRestart(); desde.OnStart();
                    if (codigo >= 0) desde.OnActivityResult(codigo, res, null);
                    desde.OnResume(); desde.reanudada = true;
                }
            });
        }
    }

    public class ActivityNotFoundException : Java.Lang.Exception { public ActivityNotFoundException(string m) : base(m) { } }

    public class AndroidRuntimeException : Java.Lang.Exception { public AndroidRuntimeException(string m) : base(m) { } }

    // ---- fragments -----------------------------------------------------------------------------
    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public Bundle Arguments { get; set; }
        public bool RetainInstance { get; set; }
        public string Tag { get; internal set; }
        public View View { get; internal set; }
        public FragmentManager FragmentManager => Activity?.FragmentManager;
        internal int Contenedor;

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        internal virtual void Montar(Activity a)
        {
            Activity = a;
            OnCreate(null);
            var padre = Contenedor != 0 ? a.FindViewById(Contenedor) as ViewGroup : null;
            View = OnCreateView(new LayoutInflater(a), padre, null);
            if (View != null) padre?.AddView(View);
        }
        internal virtual void Desmontar()
        {
            if (Activity == null) return;
            if (View != null) (View.Parent as ViewGroup)?.RemoveView(View);
            Activity.FragmentManager.Fragmentos.Remove(this);
            Activity = null;
        }
    }

    public enum DialogFragmentStyle { Normal = 0, NoTitle = 1, NoFrame = 2, NoInput = 3 }

    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }
        public DialogFragmentStyle Estilo { get; private set; }
        /// <summary>
        /// The theme argument is ignored in this stub, and later only NoTitle changes the dialog.
        /// Android applies the theme and the NoFrame and NoInput styles as well.
        /// </summary>
        public void SetStyle(DialogFragmentStyle style, int theme) => Estilo = style;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public void Show(FragmentTransaction transaction, string tag) { transaction.Add(this, tag); transaction.Commit(); }
        public virtual void Dismiss()
        {
            if (Dialog != null && Dialog.IsShowing) Dialog.Dismiss();
            else if (Activity != null) { var a = Activity; Equipo.Publicar(() => Desmontar()); }
        }

        internal override void Montar(Activity a)
        {
            if (Contenedor != 0) { base.Montar(a); return; }
            Activity = a;
            OnCreate(null);
            Dialog = OnCreateDialog(null);
            Dialog.Fragmento = this;
            if (Estilo == DialogFragmentStyle.NoTitle) Dialog.SinTitulo = true;
            View = OnCreateView(new LayoutInflater(a), null, null);
            if (View != null) Dialog.SetContentView(View);
            Dialog.Show();
        }
        internal void Cerrado() => Equipo.Publicar(() => Desmontar());
    }

    public sealed class FragmentManager : Java.Lang.Object
    {
        readonly Activity actividad;
        internal readonly List<Fragment> Fragmentos = new List<Fragment>();
        internal FragmentManager(Activity a) { actividad = a; }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(actividad);
    }

    public sealed class FragmentTransaction : Java.Lang.Object
    {
        readonly Activity actividad;
        readonly List<Action> pasos = new List<Action>();
        bool hecha;
        internal FragmentTransaction(Activity a) { actividad = a; }
        FragmentManager Fm => actividad.FragmentManager;

        FragmentTransaction Paso(Action a) { pasos.Add(a); return this; }
        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);
        FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Paso(() =>
        {
            if (Fm.Fragmentos.Contains(fragment)) throw new Java.Lang.Exception("Fragment already added");
            fragment.Tag = tag; fragment.Contenedor = containerViewId;
            Fm.Fragmentos.Add(fragment);
            fragment.Montar(actividad);
        });
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag = null) => Paso(() =>
        {
            foreach (var f in Fm.Fragmentos.Where(f => f.Contenedor == containerViewId && f != fragment).ToList()) f.Desmontar();
            if (!Fm.Fragmentos.Contains(fragment)) { fragment.Tag = tag; fragment.Contenedor = containerViewId; Fm.Fragmentos.Add(fragment); fragment.Montar(actividad); }
        });
        public int Commit()
        {
            if (hecha) throw new Java.Lang.Exception("commit already called");
            hecha = true;
            var lista = pasos.ToList();
            Equipo.Publicar(() => { if (!actividad.IsDestroyed) foreach (var p in lista) p(); });
            // Always 0 in this stub. Android returns the back stack entry's id, or a negative
            // number when the transaction was not added to the back stack.
            return 0;
        }
        internal void Ejecutar() { hecha = true; foreach (var p in pasos) p(); }
    }

    // ---- windows and dialogs -------------------------------------------------------------------
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) { Context = context; }
        public Context Context { get; }
        internal DialogFragment Fragmento;
        public bool SinTitulo { get; internal set; }
        public string Titulo { get; private set; }
        public View Contenido { get; protected set; }
        public bool Cancelable { get; private set; } = true;
        public bool IsShowing { get; private set; }

        Activity Duenia => Context as Activity ?? Equipo.Actual;
        public void SetTitle(string title) => Titulo = title;
        public void SetContentView(View view) => Contenido = view;

        public virtual void Show()
        {
            if (!Equipo.EnUi) { Equipo.Publicar(Show); return; }
            var a = Duenia;
            if (IsShowing || a == null || a.IsDestroyed) return;
            IsShowing = true;
            a.Ventanas.Add(this);
        }
        public void Dismiss() => Cerrar();
        public void Cancel() => Cerrar();
        void Cerrar()
        {
            if (!IsShowing) return;
            IsShowing = false;
            foreach (var a in Equipo.Pila) a.Ventanas.Remove(this);
            (Duenia)?.Ventanas.Remove(this);
            Fragmento?.Cerrado();
        }

        /// <summary>Buttons the device can press on this dialog (text → action).</summary>
        public virtual IEnumerable<(string texto, Action pulsar)> Botones() =>
            (Contenido?.Todas() ?? Enumerable.Empty<View>()).OfType<Android.Widget.Button>()
                .Where(b => b.Mostrada).Select(b => (b.Text, (Action)(() => b.PerformClick())));
        public virtual string Mensaje => null;
    }

    public class AlertDialog : Dialog
    {
        public const int ButtonPositive = -1, ButtonNegative = -2, ButtonNeutral = -3;
        readonly SortedDictionary<int, (string texto, EventHandler<DialogClickEventArgs> accion)> botones =
            new SortedDictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
        string mensaje;
        internal int Icono;
        protected AlertDialog(Context context) : base(context) { }
        public void SetMessage(string message) => mensaje = message;
        public void SetIcon(int iconId) => Icono = iconId;
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(ButtonPositive, text, handler);
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => botones[whichButton] = (text, handler);
        public void SetView(View view) => Contenido = view;
        public override string Mensaje => mensaje;
        public override IEnumerable<(string texto, Action pulsar)> Botones() =>
            botones.Select(kv => (kv.Value.texto, (Action)(() => { kv.Value.accion?.Invoke(this, new DialogClickEventArgs(kv.Key)); Dismiss(); })))
                .Concat(base.Botones());

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog d;
            public Builder(Context context) { d = new AlertDialog(context); }
            /// <summary>
            /// Returns the same dialog on every call in this stub. In Android, each Create builds a
            /// new AlertDialog.
            /// </summary>
            public AlertDialog Create() => d;
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        public interface IOnDateSetListener { void OnDateSet(Android.Widget.DatePicker view, int year, int month, int dayOfMonth); }
        public Android.Widget.DatePicker DatePicker { get; }
        readonly IOnDateSetListener oyente;

        /// <summary>monthOfYear counts from 0, as in Android.</summary>
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            oyente = listener;
            DatePicker = new Android.Widget.DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            SetView(DatePicker);
            SetButton(ButtonPositive, "Aceptar", (s, e) => Fijada());
            SetButton(ButtonNegative, "Cancelar", null);
        }

        public void UpdateDate(int year, int month, int dayOfMonth) => DatePicker.UpdateDate(year, month, dayOfMonth);
        void Fijada() => oyente?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth);
    }

    // ---- action bar ------------------------------------------------------------------------------
    public enum ActionBarNavigationMode { Standard = 0, List = 1, Tabs = 2 }
    public sealed class ActionBar : Java.Lang.Object
    {
        readonly Activity actividad;
        public readonly List<Tab> Pestanas = new List<Tab>();
        public Tab Elegida { get; private set; }
        internal ActionBar(Activity a) { actividad = a; }
        public ActionBarNavigationMode NavigationMode { get; set; }
        /// <summary>
        /// These display setters are empty in this stub, so the title, the up/home button, the logo
        /// and the background never change, unlike the Android ActionBar.
        /// </summary>
        public void SetDisplayShowTitleEnabled(bool v) { }
        public void SetDisplayHomeAsUpEnabled(bool v) { }
        public void SetHomeButtonEnabled(bool v) { }
        public void SetDisplayUseLogoEnabled(bool v) { }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { }
        public Tab NewTab() => new Tab(this);
        public void AddTab(Tab tab)
        {
            Pestanas.Add(tab);
            if (Elegida == null) Elegir(tab);
        }
        /// <summary>Selecting a tab runs TabUnselected / TabSelected with a transaction committed right after.</summary>
        internal void Elegir(Tab tab)
        {
            var ft = actividad.FragmentManager.BeginTransaction();
            // Only TabSelected is raised in this stub. Android also raises TabUnselected on the
            // tab being left, and TabReselected when the current tab is chosen again; here that
            // case simply returns.
            if (Elegida == tab) return;
            Elegida = tab;
            tab.Selected(ft);
            ft.Ejecutar();
        }

        public class TabEventArgs : EventArgs
        {
            public TabEventArgs(FragmentTransaction ft) { FragmentTransaction = ft; }
            public FragmentTransaction FragmentTransaction { get; }
        }
        public sealed class Tab : Java.Lang.Object
        {
            readonly ActionBar barra;
            internal Tab(ActionBar b) { barra = b; }
            public string Text { get; private set; }
            public int Icono { get; private set; }
            public Tab SetText(string text) { Text = text; return this; }
            public Tab SetIcon(int resId) { Icono = resId; return this; }
            public void Select() => barra.Elegir(this);
            public event EventHandler<TabEventArgs> TabSelected;
            internal void Selected(FragmentTransaction ft) => TabSelected?.Invoke(this, new TabEventArgs(ft));
        }
    }

    // ---- services and notifications --------------------------------------------------------------
    public class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
    }

    [Flags] public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000 }
    public sealed class PendingIntent : Java.Lang.Object
    {
        static readonly Dictionary<int, PendingIntent> vigentes = new Dictionary<int, PendingIntent>();
        public Intent Intent { get; private set; }
        readonly Context contexto;
        PendingIntent(Context c, Intent i) { contexto = c; Intent = i; }
        /// <summary>
        /// In this stub an existing PendingIntent is matched by requestCode alone, and the context
        /// and the Immutable, OneShot and NoCreate flags are ignored. Android also compares the
        /// Intent itself (action, data, component and so on), and with NoCreate it returns null
        /// instead of creating a new one.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (vigentes)
            {
                if (vigentes.TryGetValue(requestCode, out var p) && (flags & PendingIntentFlags.CancelCurrent) == 0)
                {
                    if ((flags & PendingIntentFlags.UpdateCurrent) != 0) p.Intent = intent;
                    return p;
                }
                return vigentes[requestCode] = new PendingIntent(context, intent);
            }
        }
        public void Send() => Activity.Lanzar(Intent, null, -1);
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }
    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
    }

    public sealed class Notification : Java.Lang.Object
    {
        internal string Titulo, Texto, Canal;
        internal PendingIntent Intencion;
        internal bool AutoCancelar;
        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            public Builder(Context context) { }
            public Builder(Context context, string channelId) { n.Canal = channelId; }
            /// <summary>
            /// SetSmallIcon, SetLargeIcon and SetSound store nothing in this stub, whereas Android
            /// shows the icons and plays the sound.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetLargeIcon(Android.Graphics.Bitmap icon) => this;
            public Builder SetContentTitle(string title) { n.Titulo = title; return this; }
            public Builder SetContentText(string text) { n.Texto = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancelar = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.Intencion = intent; return this; }
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Notification Build() => n;
        }
    }

    public sealed class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instancia = new NotificationManager();
        readonly Dictionary<string, NotificationChannel> canales = new Dictionary<string, NotificationChannel>();
        public static NotificationManager FromContext(Context context) => Instancia;
        public void CreateNotificationChannel(NotificationChannel channel) { lock (canales) canales.TryAdd(channel.Id, channel); }
        /// <summary>Shows (or replaces, for the same id) a notification in the device's shade.</summary>
        public void Notify(int id, Notification notification)
        {
            if ((int)Build.VERSION.SdkInt >= 26 && (notification.Canal == null || !canales.ContainsKey(notification.Canal)))
            {
                Equipo.Aviso("(notificación descartada: sin canal " + notification.Canal + ")");
                return;
            }
            lock (Equipo.Notificaciones)
            {
                Equipo.Notificaciones.RemoveAll(x => x.Id == id);
                Equipo.Notificaciones.Add(new Notificacion
                {
                    Id = id, Titulo = notification.Titulo, Texto = notification.Texto, Canal = notification.Canal,
                    Intencion = notification.Intencion, AutoCancelar = notification.AutoCancelar
                });
            }
            Equipo.Aviso("notificación: " + notification.Titulo + " | " + notification.Texto);
        }
    }
}
