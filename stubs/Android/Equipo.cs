// Stands in for the phone under Mono.Android: the main (UI) looper thread, the process's activity stack,
// the device's sensors and switches (network, GPS fix, camera photo, paired printers), the device folder
// that holds external storage, and what the system shows outside the app (toasts, notifications,
// intents handed to other apps). Also the resource system (R ids, res/ files, assets) and the layout
// inflater that builds views from res/layout.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Emulacion
{
    /// <summary>Thrown on the UI thread when the app kills its own process: nothing after the call runs.</summary>
    public sealed class ProcesoTerminado : Exception { public ProcesoTerminado() : base("process killed") { } }

    public sealed class Notificacion
    {
        public int Id;
        public string Titulo, Texto, Canal;
        public PendingIntent Intencion;
        public bool AutoCancelar;
    }

    public static class Equipo
    {
        // ---- device folder -------------------------------------------------------------------
        static string carpeta;
        /// <summary>Root of the device's storage. Set by the host, or DISPOSITIVO_CARPETA, or ./dispositivo.</summary>
        public static string Carpeta
        {
            get
            {
                if (carpeta == null)
                    FijarCarpeta(System.Environment.GetEnvironmentVariable("DISPOSITIVO_CARPETA") ?? "dispositivo");
                return carpeta;
            }
        }
        public static void FijarCarpeta(string ruta)
        {
            carpeta = Path.GetFullPath(ruta);
            Directory.CreateDirectory(carpeta);
        }
        public static string Ruta(params string[] partes)
        {
            var r = Path.Combine(new[] { Carpeta }.Concat(partes).ToArray());
            Directory.CreateDirectory(Path.GetDirectoryName(r));
            return r;
        }

        /// <summary>The app's assembly (holds the R class and the activities). Found by search if not set.</summary>
        public static Assembly Aplicacion { get; set; }

        // ---- device switches -----------------------------------------------------------------
        static bool red = true;
        public static bool Red
        {
            get => red;
            set
            {
                if (red == value) return;
                red = value;
                Conectar(value);
                Plugin.Connectivity.CrossConnectivity.Avisar(value);
            }
        }
        /// <summary>
        /// Without network no request leaves the phone: HTTP (HttpClient, HttpWebRequest, so RestSharp) goes through a
        /// proxy where nothing listens, not bypassed for loopback. The system's proxies are kept for the whole host
        /// process, which may run several app processes.
        /// </summary>
        static void Conectar(bool conectada)
        {
            var dominio = AppDomain.CurrentDomain;
            if (dominio.GetData("Equipo.proxies") == null)
                dominio.SetData("Equipo.proxies", new[] { System.Net.Http.HttpClient.DefaultProxy, System.Net.WebRequest.DefaultWebProxy });
            var sistema = (System.Net.IWebProxy[])dominio.GetData("Equipo.proxies");
            var sinRed = new System.Net.WebProxy("http://127.0.0.1:9/", false);
            System.Net.Http.HttpClient.DefaultProxy = conectada ? sistema[0] : sinRed;
            System.Net.WebRequest.DefaultWebProxy = conectada ? sistema[1] : sinRed;
        }
        public static readonly List<string> Impresoras = new List<string>();
        /// <summary>The picture the camera / gallery returns next (null: the user cancels).</summary>
        public static string Foto;

        // ---- what the system shows ------------------------------------------------------------
        static readonly List<string> avisos = new List<string>();
        public static void Aviso(string texto) { lock (avisos) avisos.Add(texto); }
        public static List<string> TomarAvisos() { lock (avisos) { var l = avisos.ToList(); avisos.Clear(); return l; } }
        public static readonly List<Notificacion> Notificaciones = new List<Notificacion>();

        // ---- process ------------------------------------------------------------------------
        public static readonly List<Activity> Pila = new List<Activity>();
        public static Activity Actual => Pila.Count > 0 ? Pila[Pila.Count - 1] : null;
        public static Android.Widget.PopupMenu MenuAbierto;
        public static bool Terminado;

        /// <summary>Starts an activity (or hands an intent to another app) as the system would.</summary>
        public static void Lanzar(Intent intent) => Activity.Lanzar(intent, null, -1);

        /// <summary>A fresh device state: nothing running, network on, no photo, no printers, no notifications.</summary>
        public static void Reiniciar()
        {
            foreach (var a in Pila) a.Ventanas.Clear();
            Pila.Clear(); MenuAbierto = null; Terminado = false; Foto = null; red = true; Conectar(true);
            lock (Impresoras) Impresoras.Clear();
            lock (Notificaciones) Notificaciones.Clear();
            TomarAvisos();
        }

        /// <summary>Ends the process: no callbacks, the stack and windows are gone.</summary>
        public static void Terminar(string motivo)
        {
            foreach (var a in Pila) a.Ventanas.Clear();
            Pila.Clear();
            MenuAbierto = null;
            Terminado = true;
            Aviso(motivo);
        }

        // ---- main looper ----------------------------------------------------------------------
        static readonly BlockingCollection<Action> cola = new BlockingCollection<Action>();
        static Thread hilo;
        static int pendientes;
        static long ultimo = System.Environment.TickCount64;

        public static bool EnUi => Thread.CurrentThread == hilo;

        sealed class ContextoUi : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Publicar(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (EnUi) d(state); else EnHilo(() => { d(state); return 0; });
            }
            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>The phone's language (DISPOSITIVO_IDIOMA, else Spanish, as the app's users have it). Spanish
        /// dates are written dd/MM/yyyy, as on the phones the app was written for (the app compares such text).</summary>
        public static System.Globalization.CultureInfo Idioma { get; } = CrearIdioma(System.Environment.GetEnvironmentVariable("DISPOSITIVO_IDIOMA") ?? "es-ES");
        static System.Globalization.CultureInfo CrearIdioma(string nombre)
        {
            var idioma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.GetCultureInfo(nombre).Clone();
            if (idioma.TwoLetterISOLanguageName == "es") idioma.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
            return idioma;
        }

        /// <summary>Starts the main looper thread once; the process takes the phone's language.</summary>
        public static void Arrancar()
        {
            lock (cola)
            {
                if (hilo != null) return;
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = Idioma;
                hilo = new Thread(() =>
                {
                    SynchronizationContext.SetSynchronizationContext(new ContextoUi());
                    foreach (var accion in cola.GetConsumingEnumerable())
                    {
                        // An exception from posted work ends the app through Fallo, yet this loop
                        // keeps taking work, so actions posted afterwards still run, where
                        // Android's crash ends the process and its looper; ProcesoTerminado needs
                        // no report, as KillProcess calls Terminar before throwing it.
                        try { accion(); }
                        catch (ProcesoTerminado) { }
                        catch (Exception e) { Fallo(e); }
                        finally { Interlocked.Decrement(ref pendientes); ultimo = System.Environment.TickCount64; }
                    }
                }) { IsBackground = true, Name = "main" };
                hilo.Start();
            }
        }

        /// <summary>An exception escaped to the looper: the app stops, as Android does.</summary>
        public static void Fallo(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Terminar("!! la aplicación se ha detenido: " + e.GetType().Name + ": " + e.Message +
                     "\n   " + string.Join("\n   ", (e.StackTrace ?? "").Split('\n').Take(6).Select(l => l.Trim())));
        }

        /// <summary>Posts work to the main looper (Handler.post).</summary>
        public static void Publicar(Action a)
        {
            Arrancar();
            Interlocked.Increment(ref pendientes);
            ultimo = System.Environment.TickCount64;
            cola.Add(a);
        }

        /// <summary>Runs on the UI thread now if already there, else posts it.</summary>
        public static void EnUiOPublicar(Action a) { if (EnUi) a(); else Publicar(a); }

        /// <summary>Runs f on the UI thread and waits for its result; its exception is rethrown to the caller.</summary>
        public static T EnHilo<T>(Func<T> f, int esperaMs = 120000)
        {
            if (EnUi) return f();
            T r = default;
            Exception ex = null;
            using var hecho = new ManualResetEventSlim();
            Publicar(() =>
            {
                try { r = f(); }
                catch (ProcesoTerminado) { }
                catch (Exception e) { ex = e; }
                finally { hecho.Set(); }
            });
            if (!hecho.Wait(esperaMs)) throw new TimeoutException("the UI thread did not answer in " + esperaMs + " ms");
            if (ex != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex).Throw();
            return r;
        }

        /// <summary>Waits until the looper has nothing queued and nothing was posted for quietoMs.</summary>
        public static void Asentar(int quietoMs = 200, int maxMs = 15000)
        {
            var fin = System.Environment.TickCount64 + maxMs;
            while (System.Environment.TickCount64 < fin)
            {
                if (Volatile.Read(ref pendientes) == 0 && ThreadPool.PendingWorkItemCount == 0 &&
                    System.Environment.TickCount64 - Volatile.Read(ref ultimo) >= quietoMs) return;
                Thread.Sleep(20);
            }
        }

        // ---- services ------------------------------------------------------------------------
        /// <summary>Finds the [Service] class whose [IntentFilter] lists the action.</summary>
        public static Type ServicioPara(string accion) =>
            TiposApp().FirstOrDefault(t => t.GetCustomAttribute<ServiceAttribute>() != null &&
                t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions?.Contains(accion) == true));

        public static IEnumerable<Type> TiposApp()
        {
            var a = Aplicacion ?? Recursos.ClaseR?.Assembly;
            if (a == null) return Enumerable.Empty<Type>();
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }

    /// <summary>The resource system: the app's R class, res/ files copied beside the program, assets.</summary>
    public static class Recursos
    {
        static Type claseR;
        public static Type ClaseR
        {
            get
            {
                if (claseR != null) return claseR;
                var asms = Equipo.Aplicacion != null ? new[] { Equipo.Aplicacion } : AppDomain.CurrentDomain.GetAssemblies();
                foreach (var a in asms.Where(x => x != typeof(Recursos).Assembly && !x.IsDynamic))
                {
                    Type[] ts;
                    try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(t => t != null).ToArray(); }
                    var r = ts.FirstOrDefault(t => t.Name == "Resource" && !t.IsNested && t.GetNestedType("Layout") != null);
                    if (r != null) { Equipo.Aplicacion ??= a; return claseR = r; }
                }
                return null;
            }
        }

        static Dictionary<string, Dictionary<string, int>> porNombre;
        static Dictionary<string, Dictionary<int, string>> porNumero;
        static void Cargar()
        {
            if (porNombre != null) return;
            var pn = new Dictionary<string, Dictionary<string, int>>();
            var pi = new Dictionary<string, Dictionary<int, string>>();
            foreach (var n in ClaseR?.GetNestedTypes() ?? new Type[0])
            {
                var d = new Dictionary<string, int>();
                var i = new Dictionary<int, string>();
                foreach (var f in n.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var v = (int)(f.IsLiteral ? f.GetRawConstantValue() : f.GetValue(null));
                    d[f.Name] = v;
                    i.TryAdd(v, f.Name);
                }
                pn[n.Name] = d; pi[n.Name] = i;
            }
            porNombre = pn; porNumero = pi;
        }

        /// <summary>Name of an id in the R class (clase: "Layout", "Id", ...); null if unknown.</summary>
        public static string Nombre(string clase, int id)
        {
            Cargar();
            return porNumero.TryGetValue(clase, out var d) && d.TryGetValue(id, out var n) ? n : null;
        }
        /// <summary>Class and name of any resource id.</summary>
        public static (string clase, string nombre) Buscar(int id)
        {
            Cargar();
            foreach (var kv in porNumero) if (kv.Value.TryGetValue(id, out var n)) return (kv.Key, n);
            return (null, null);
        }
        public static int Id(string clase, string nombre)
        {
            Cargar();
            if (nombre == null || !porNombre.TryGetValue(clase, out var d)) return -1;
            if (d.TryGetValue(nombre, out var v)) return v;
            var k = d.Keys.FirstOrDefault(x => string.Equals(x, nombre, StringComparison.OrdinalIgnoreCase));
            return k == null ? -1 : d[k];
        }

        /// <summary>Folder where Resources/ and Assets/ were copied.</summary>
        public static string Base
        {
            get
            {
                foreach (var d in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(ClaseR?.Assembly.Location ?? "") })
                    if (!string.IsNullOrEmpty(d) && Directory.Exists(Path.Combine(d, "Resources"))) return d;
                return AppContext.BaseDirectory;
            }
        }

        /// <summary>res/&lt;tipo&gt;/&lt;nombre&gt;.* matched without regard to case.</summary>
        public static string Archivo(string tipo, string nombre)
        {
            var dir = Path.Combine(Base, "Resources", tipo);
            if (nombre == null || !Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), nombre, StringComparison.OrdinalIgnoreCase));
        }
        public static string Activo(string nombre)
        {
            var dir = Path.Combine(Base, "Assets");
            var f = Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .FirstOrDefault(x => string.Equals(Path.GetRelativePath(dir, x).Replace('\\', '/'), nombre, StringComparison.OrdinalIgnoreCase)) : null;
            return f ?? throw new Java.IO.IOException(nombre);
        }

        static Dictionary<string, string> valores;
        /// <summary>res/values/*.xml entries as "tipo/nombre" → text.</summary>
        public static string Valor(string tipo, string nombre)
        {
            if (valores == null)
            {
                var v = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                var dir = Path.Combine(Base, "Resources", "values");
                if (Directory.Exists(dir))
                    foreach (var f in Directory.GetFiles(dir, "*.xml"))
                        try
                        {
                            foreach (var e in XDocument.Load(f).Root.Elements())
                            {
                                var n = (string)e.Attribute("name");
                                if (n != null) v.TryAdd(e.Name.LocalName + "/" + n, e.Value.Trim());
                            }
                        }
                        catch (System.Xml.XmlException) { }
                valores = v;
            }
            return valores.TryGetValue(tipo + "/" + nombre, out var s) ? Resolver(s) : null;
        }

        /// <summary>Resolves "@string/x" (and "@color/x") references; other text is returned as is.</summary>
        public static string Resolver(string texto)
        {
            // References into the android: namespace come back as their literal text, where
            // Android resolves them to framework resources; a local reference with no entry in
            // values/ also comes back unchanged.
            if (texto == null || !texto.StartsWith("@") || !texto.Contains('/') || texto.StartsWith("@android:")) return texto;
            var p = texto.TrimStart('@', '+').Split('/', 2);
            return Valor(p[0], p[1]) ?? texto;
        }

        /// <summary>Context.GetString: the id's name (in R.String or wherever it lives) read from values/.</summary>
        public static string Texto(int id)
        {
            var (clase, nombre) = Nombre("String", id) is string s ? ("String", s) : Buscar(id);
            if (nombre == null) throw new Android.Content.Res.Resources.NotFoundException("String resource ID #0x" + id.ToString("x"));
            return Valor(clase.ToLowerInvariant(), nombre) ?? Valor("string", nombre) ?? Valor("color", nombre)
                ?? throw new Android.Content.Res.Resources.NotFoundException("String resource ID #0x" + id.ToString("x") + " (" + nombre + ")");
        }

        internal static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        public static XElement Xml(string tipo, int id, string clase)
        {
            var nombre = Nombre(clase, id) ?? throw new Android.Content.Res.Resources.NotFoundException(clase + " resource ID #0x" + id.ToString("x"));
            var f = Archivo(tipo, nombre) ?? throw new Android.Content.Res.Resources.NotFoundException("res/" + tipo + "/" + nombre);
            return XDocument.Load(f).Root;
        }
    }

    /// <summary>Builds views from res/layout XML.</summary>
    public static class Inflador
    {
        static Dictionary<string, Type> tipos;
        static Type TipoDe(string etiqueta, bool tieneHijos)
        {
            if (tipos == null)
            {
                tipos = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                foreach (var t in typeof(View).Assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.IsPublic))
                {
                    tipos.TryAdd(t.FullName, t);
                    if (t.Namespace is "Android.Widget" or "Android.Views" or "Android.Webkit") tipos.TryAdd(t.Name, t);
                }
            }
            if (tipos.TryGetValue(etiqueta, out var r)) return r;
            var propio = Equipo.TiposApp().FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && string.Equals(t.FullName, etiqueta, StringComparison.OrdinalIgnoreCase));
            // A tag that matches no view class here gives a plain View, or a ViewGroup when the
            // element has children, where Android's inflater throws InflateException for a class
            // it cannot find.
            return propio ?? (tieneHijos ? typeof(ViewGroup) : typeof(View));
        }

        public static View Inflar(Context ctx, int layoutId, ViewGroup padre, bool adjuntar)
        {
            var raiz = Recursos.Xml("layout", layoutId, "Layout");
            if (raiz.Name.LocalName == "merge")
            {
                // Only a missing parent throws here; Android also throws when attachToRoot is
                // false, while this path adds the merged children to padre whatever adjuntar is.
                if (padre == null) throw new Android.Views.InflateException("<merge /> needs a parent");
                foreach (var e in raiz.Elements()) Crear(ctx, e, padre);
                return padre;
            }
            var v = Crear(ctx, raiz, null);
            // When padre is given but adjuntar is false, the view comes back bare: no layout
            // parameters are taken from padre, as Android's inflater would do.
            if (padre != null && adjuntar) { padre.AddView(v); return padre; }
            return v;
        }

        static View Crear(Context ctx, XElement e, ViewGroup padre)
        {
            var tag = e.Name.LocalName;
            // requestFocus elements are dropped, so the enclosing view does not take focus as it
            // would on Android.
            if (tag == "requestFocus") return null;
            if (tag == "include")
            {
                var nombre = ((string)e.Attribute("layout"))?.Split('/').Last();
                var inc = Recursos.Archivo("layout", nombre) ?? throw new Android.Views.InflateException("include " + nombre);
                var v0 = Crear(ctx, XDocument.Load(inc).Root, padre);
                var idInc = (string)e.Attribute(Recursos.A + "id");
                // Only the include's android:id overrides the included root's id; Android also
                // applies the include's layout_* attributes and visibility, which are ignored
                // here.
                if (idInc != null && v0 != null) v0.Id = Recursos.Id("Id", idInc.Split('/').Last());
                return v0;
            }
            if (tag == "view") tag = (string)e.Attribute("class") ?? "View";
            var tipo = TipoDe(tag, e.HasElements);
            var v = (View)Activator.CreateInstance(tipo, ctx);
            v.Etiqueta = tag.Split('.').Last();
            string At(string n) => (string)e.Attribute(Recursos.A + n);

            // From the XML only id, visibility, enabled, onClick, src, text, hint, a password
            // inputType and checked reach the view; sizes, margins, styles and every other
            // attribute are dropped, since the view is built from the context alone with no
            // attribute set.
            var id = At("id");
            if (id != null) { v.NombreId = id.Split('/').Last(); v.Id = Recursos.Id("Id", v.NombreId); }
            v.Visibility = At("visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
            if (At("enabled") == "false") v.Enabled = false;
            // The handler is looked up on the context at each click and may be private; when no
            // method with one View parameter exists the click does nothing, while Android requires
            // a public method and throws IllegalStateException.
            if (At("onClick") is string metodo)
                v.Click += (s, a) => ctx.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(View) }, null)?.Invoke(ctx, new object[] { v });
            if (At("src") is string src) v.Imagen = src;
            if (v is Android.Widget.TextView tv)
            {
                if (At("text") is string tx) tv.Text = Recursos.Resolver(tx);
                if (At("hint") is string h) tv.Hint = Recursos.Resolver(h);
                // Any inputType containing that text, such as textPassword or numberPassword,
                // becomes a text password; every other inputType is ignored.
                if (At("inputType") is string it && it.Contains("assword")) tv.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
            }
            if (v is Android.Widget.CompoundButton cb && At("checked") == "true") cb.Checked = true;

            padre?.AddView(v);
            if (v is ViewGroup g)
                foreach (var h in e.Elements()) Crear(ctx, h, g);
            return v;
        }

        /// <summary>Items of res/menu/&lt;name&gt;.xml added to a menu.</summary>
        public static void InflarMenu(int menuId, Android.Views.IMenu menu)
        {
            var m = (Android.Views.Menu)menu;
            void Agregar(XElement raiz, int grupo)
            {
                foreach (var e in raiz.Elements())
                {
                    string At(string n) => (string)e.Attribute(Recursos.A + n);
                    // A group without an id gets GroupId -1, the value Recursos.Id returns for a
                    // null name, where Android gives such items Menu.NONE, which is 0.
                    if (e.Name.LocalName == "group") { Agregar(e, Recursos.Id("Id", At("id")?.Split('/').Last())); continue; }
                    if (e.Name.LocalName != "item") continue;
                    var it = new Android.Views.MenuItem(m)
                    {
                        ItemId = At("id") is string i ? Recursos.Id("Id", i.Split('/').Last()) : 0,
                        NombreId = At("id")?.Split('/').Last(),
                        GroupId = grupo,
                        Order = int.TryParse(At("orderInCategory"), out var o) ? o : 0,
                    };
                    it.SetTitle(Recursos.Resolver(At("title")) ?? "");
                    it.SetVisible(At("visible") != "false");
                    it.SetEnabled(At("enabled") != "false");
                    m.Elementos.Add(it);
                    // A nested menu's items go into this same menu, flat and with the outer group,
                    // instead of into a SubMenu under the item as Android builds it.
                    if (e.Element("menu") is XElement sub) Agregar(sub, grupo);
                }
            }
            Agregar(Recursos.Xml("menu", menuId, "Menu"), 0);
        }
    }
}
