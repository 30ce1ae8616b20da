// One process of the app on the phone: starts the app's launcher activity on the Android stand-in, turns the
// device's commands into touches, keys and events on the main looper, and draws the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Emulacion;
using Android.Views;
using Android.Widget;

namespace Dispositivo
{
    public class Proceso
    {
        readonly Type lanzador;

        public Proceso(string carpetaDispositivo)
        {
            Equipo.FijarCarpeta(carpetaDispositivo ?? Environment.GetEnvironmentVariable("DISPOSITIVO_CARPETA") ?? "dispositivo");
            Equipo.Aplicacion ??= Assembly.Load("MelmeVel");
            Equipo.Arrancar();
            Equipo.EnHilo(() => { Equipo.Reiniciar(); return 0; });
            lanzador = Equipo.TiposApp().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("the app has no [Activity(MainLauncher = true)]");
        }

        public Activity ActividadActual => Equipo.Actual;

        /// <summary>Starts the launcher activity (as a tap on the app's icon) and returns the screen.</summary>
        public string Arrancar()
        {
            Iniciar();
            Equipo.Asentar();
            return Pantalla();
        }
        void Iniciar() => Equipo.EnHilo(() =>
        {
            Equipo.Lanzar(new Intent(Application.Context, lanzador) { Action = Intent.ActionMain });
            return 0;
        });

        /// <summary>Runs one command line and returns the screen.</summary>
        public string Ejecutar(string linea)
        {
            string nota;
            try { nota = Orden((linea ?? "").Trim()); }
            catch (OrdenInvalida e) { nota = "?? " + e.Message; }
            catch (Exception e) { Equipo.EnHilo(() => { Equipo.Fallo(e); return 0; }); nota = null; }
            Equipo.Asentar();
            var p = Pantalla();
            return string.IsNullOrEmpty(nota) ? p : nota + "\n" + p;
        }

        string Orden(string linea)
        {
            var partes = linea.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (partes.Length == 0) return null;
            var resto = partes.Length > 1 ? partes[1].Trim() : "";
            var args = resto.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string Arg(int i) => i < args.Length ? args[i] : throw Mal(partes[0] + ": faltan datos");
            int Num(int i) => int.TryParse(Arg(i), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : throw Mal(partes[0] + ": " + Arg(i) + " no es un número");
            double Real(int i) => double.TryParse(Arg(i), NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : throw Mal(partes[0] + ": " + Arg(i) + " no es un número");
            switch (partes[0].ToLowerInvariant())
            {
                case "show": return null;
                case "type": { var id = Arg(0); var texto = resto.Length > id.Length ? resto.Substring(id.Length + 1) : ""; return EnUi(() => Escribir(id, texto)); }
                case "tap": return EnUi(() => Tocar(resto, false));
                case "longtap": return EnUi(() => Tocar(resto, true));
                case "item": { var (id, pos) = (Arg(0), Num(1)); return EnUi(() => Elemento(id, pos, false)); }
                case "longitem": { var (id, pos) = (Arg(0), Num(1)); return EnUi(() => Elemento(id, pos, true)); }
                case "select": { var (id, pos) = (Arg(0), Num(1)); return EnUi(() => Seleccionar(id, pos)); }
                case "menu": return EnUi(() => Menu(resto));
                case "button": return EnUi(() => Boton(resto));
                case "date":
                {
                    if (!DateTime.TryParseExact(resto, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var f)) throw Mal("date <yyyy-mm-dd>");
                    return EnUi(() => Fecha(f));
                }
                case "time":
                {
                    if (!TimeSpan.TryParseExact(resto, @"h\:mm", CultureInfo.InvariantCulture, out var h)) throw Mal("time <hh:mm>");
                    return EnUi(() => Hora(h));
                }
                case "back": return EnUi(Atras);
                case "wait": Thread.Sleep(Num(0)); return null;
                case "network":
                    Equipo.Red = resto.ToLowerInvariant() switch { "on" => true, "off" => false, _ => throw Mal("network on|off") };
                    return null;
                case "gps":
                    var lm = (Android.Locations.LocationManager)Application.Context.GetSystemService(Context.LocationService);
                    lm.Fijar(Real(0), Real(1));
                    return null;
                case "push":
                    var tc = resto.Split('|', 2);
                    return Firebase.Messaging.FirebaseMessagingService.Entregar(resto == "" ? null : tc[0].Trim(), tc.Length > 1 ? tc[1].Trim() : "")
                        ? null : "?? la aplicación no tiene servicio de mensajes";
                case "notification": return EnUi(Notificacion);
                case "photo":
                    if (!File.Exists(resto)) throw Mal("no existe " + resto);
                    Equipo.Foto = Path.GetFullPath(resto);
                    return null;
                case "printer": lock (Equipo.Impresoras) if (!Equipo.Impresoras.Contains(resto)) Equipo.Impresoras.Add(resto); return null;
                case "restart":
                    Equipo.EnHilo(() => { Equipo.Terminar("(reinicio)"); return 0; });
                    return null;
                case "quit":
                    Equipo.EnHilo(() => { Equipo.Terminar("(apagado)"); return 0; });
                    return null;
                default: return "?? orden desconocida: " + partes[0];
            }
        }

        /// <summary>A command the screen cannot take (no such view, disabled, no dialog…): the app is not touched.</summary>
        sealed class OrdenInvalida : Exception { public OrdenInvalida(string m) : base(m) { } }
        static Exception Mal(string m) => new OrdenInvalida(m);

        static string EnUi(Func<string> f) => Equipo.EnHilo(f);

        // ---- what is on screen -------------------------------------------------------------------
        static Activity Actual => Equipo.Actual ?? throw Mal("no hay ninguna actividad en pantalla");
        static Dialog DialogoArriba => Equipo.Actual?.Ventanas.LastOrDefault();
        /// <summary>The views the user can reach: the top dialog's (it is modal) or the activity's.</summary>
        static View Raiz => DialogoArriba is Dialog d ? d.Contenido : Actual.Contenido;

        static View Vista(string id)
        {
            var todas = Raiz?.Todas().ToList() ?? new List<View>();
            var v = todas.FirstOrDefault(x => x.NombreId == id) ?? todas.FirstOrDefault(x => string.Equals(x.NombreId, id, StringComparison.OrdinalIgnoreCase));
            if (v == null && int.TryParse(id, out var n)) v = Raiz?.FindViewById(n);
            if (v == null && Recursos.Id("Id", id) is int r && r != -1) v = Raiz?.FindViewById(r);
            if (v == null) throw Mal("no hay vista '" + id + "' en pantalla" + (DialogoArriba != null ? " (hay un diálogo abierto)" : ""));
            return v;
        }
        static View Alcanzable(string id)
        {
            var v = Vista(id);
            if (!v.Mostrada) throw Mal(id + " no se ve");
            if (!v.Enabled) throw Mal(id + " está desactivada");
            return v;
        }
        static string CerrarMenu()
        {
            if (Equipo.MenuAbierto == null) return null;
            Equipo.MenuAbierto.Dismiss();
            return "(menú cerrado)";
        }

        string Escribir(string id, string texto)
        {
            if (CerrarMenu() is string m) return m;
            if (Alcanzable(id) is not TextView t) throw Mal(id + " no admite texto");
            t.Text = texto;
            return null;
        }

        string Tocar(string id, bool largo)
        {
            if (CerrarMenu() is string m) return m;
            if (!largo && DialogoArriba == null && Actual.ActionBar.Pestanas.FirstOrDefault(p => string.Equals(p.Text, id, StringComparison.OrdinalIgnoreCase)) is ActionBar.Tab tab)
            {
                tab.Select();
                return null;
            }
            var v = Alcanzable(id);
            if (largo)
                return v.LongClickable && v.PerformLongClick() ? null : "(" + id + " no responde a pulsación larga)";
            if (v is CompoundButton c) c.Toggle();
            return v.PerformClick() || v is CompoundButton ? null : "(" + id + " no responde)";
        }

        string Elemento(string id, int pos, bool largo)
        {
            if (CerrarMenu() is string m) return m;
            if (Alcanzable(id) is not AdapterView l) throw Mal(id + " no es una lista");
            if (pos < 0 || pos >= l.Count) throw Mal(id + " tiene " + l.Count + " filas");
            var fila = l.Fila(pos);
            if (largo) return l.LongClickable && l.PerformItemLongClick(fila, pos, l.GetItemIdAtPosition(pos)) ? null : "(" + id + " no responde a pulsación larga)";
            return l.PerformItemClick(fila, pos, l.GetItemIdAtPosition(pos)) ? null : "(" + id + " no responde)";
        }

        string Seleccionar(string id, int pos)
        {
            if (CerrarMenu() is string m) return m;
            if (Alcanzable(id) is not AdapterView l) throw Mal(id + " no es una lista");
            if (pos < 0 || pos >= l.Count) throw Mal(id + " tiene " + l.Count + " filas");
            l.SetSelection(pos);
            return null;
        }

        static bool EsElemento(Android.Views.MenuItem i, string q) =>
            i.NombreId == q || i.ItemId.ToString() == q || string.Equals(i.Title, q, StringComparison.OrdinalIgnoreCase) || string.Equals(i.NombreId, q, StringComparison.OrdinalIgnoreCase);

        string Menu(string q)
        {
            if (Equipo.MenuAbierto is PopupMenu p)
            {
                var it = ((Android.Views.Menu)p.Menu).Elementos.FirstOrDefault(i => i.IsVisible && EsElemento(i, q))
                    ?? throw Mal("el menú no tiene '" + q + "'");
                if (!it.IsEnabled) return "(" + q + " está desactivado)";
                p.Elegir(it);
                return null;
            }
            var a = Actual;
            // The options menu is built anew on each command, with OnCreateOptionsMenu and then
            // OnPrepareOptionsMenu called on a fresh menu before the item is chosen. Android
            // instead creates the options menu once and keeps it, calling only
            // OnPrepareOptionsMenu each time the menu is shown.
            var menu = new Android.Views.Menu();
            a.OnCreateOptionsMenu(menu);
            a.OnPrepareOptionsMenu(menu);
            var o = menu.Elementos.FirstOrDefault(i => i.IsVisible && EsElemento(i, q)) ?? throw Mal("no hay menú abierto con '" + q + "'");
            a.OnOptionsItemSelected(o);
            return null;
        }

        string Boton(string texto)
        {
            var d = DialogoArriba ?? throw Mal("no hay ningún diálogo abierto");
            var b = d.Botones().FirstOrDefault(x => string.Equals(x.texto?.Trim(), texto, StringComparison.OrdinalIgnoreCase));
            if (b.pulsar == null) throw Mal("el diálogo no tiene el botón '" + texto + "'");
            b.pulsar();
            return null;
        }

        string Fecha(DateTime f)
        {
            if (DialogoArriba is DatePickerDialog dp)
            {
                dp.UpdateDate(f.Year, f.Month - 1, f.Day);
                dp.Botones().First(b => b.texto == "Aceptar").pulsar();
                return null;
            }
            if (Raiz?.Todas().OfType<DatePicker>().FirstOrDefault(x => x.Mostrada) is DatePicker p) { p.UpdateDate(f.Year, f.Month - 1, f.Day); return null; }
            throw Mal("no hay selector de fecha en pantalla");
        }

        string Hora(TimeSpan h)
        {
            var p = Raiz?.Todas().OfType<TimePicker>().FirstOrDefault(x => x.Mostrada) ?? throw Mal("no hay selector de hora en pantalla");
            p.Hour = h.Hours; p.Minute = h.Minutes;
            return null;
        }

        string Atras()
        {
            if (CerrarMenu() is string m) return m;
            if (DialogoArriba is Dialog d)
            {
                if (d.Cancelable) d.Cancel();
                return null;
            }
            Actual.OnBackPressed();
            return null;
        }

        string Notificacion()
        {
            Notificacion n;
            lock (Equipo.Notificaciones)
            {
                n = Equipo.Notificaciones.LastOrDefault() ?? throw Mal("no hay notificaciones");
                if (n.AutoCancelar) Equipo.Notificaciones.Remove(n);
            }
            n.Intencion?.Send();
            return n.Intencion == null ? "(la notificación no abre nada)" : null;
        }

        // ---- the screen --------------------------------------------------------------------------
        /// <summary>The screen as text, plus what the system showed since the last call (toasts, notifications…).</summary>
        public string Pantalla()
        {
            var sb = new StringBuilder();
            Equipo.EnHilo(() => { Dibujar(sb); return 0; });
            var avisos = Equipo.TomarAvisos();
            foreach (var a in avisos) sb.Append("! ").AppendLine(a);
            lock (Equipo.Notificaciones)
                if (Equipo.Notificaciones.Count > 0)
                    sb.AppendLine("notificaciones: " + string.Join(" · ", Equipo.Notificaciones.Select(n => n.Titulo + " | " + n.Texto)));
            return sb.ToString();
        }

        static void Dibujar(StringBuilder sb)
        {
            var a = Equipo.Actual;
            if (a == null) { sb.AppendLine("== (ninguna actividad) =="); return; }
            sb.AppendLine("== " + a.GetType().Name + " ==");
            var barra = a.ActionBar;
            if (barra.Pestanas.Count > 0)
                sb.AppendLine("  pestañas: " + string.Join(" ", barra.Pestanas.Select(p => "[" + p.Text + "]" + (p == barra.Elegida ? "*" : ""))));
            Vistas(sb, a.Contenido, "  ");
            foreach (var d in a.Ventanas)
            {
                sb.AppendLine("-- diálogo" + (string.IsNullOrEmpty(d.Titulo) || d.SinTitulo ? "" : ": " + d.Titulo) + " --");
                if (!string.IsNullOrEmpty(d.Mensaje)) sb.AppendLine("  " + d.Mensaje);
                Vistas(sb, d.Contenido, "  ");
                var botones = d.Botones().Select(b => "[" + b.texto + "]").ToList();
                if (d is AlertDialog && botones.Count > 0) sb.AppendLine("  botones: " + string.Join(" ", botones));
            }
            if (Equipo.MenuAbierto is PopupMenu p)
            {
                sb.AppendLine("-- menú --");
                foreach (var i in ((Android.Views.Menu)p.Menu).Elementos.Where(i => i.IsVisible))
                    sb.AppendLine("  " + (i.NombreId ?? i.ItemId.ToString()) + " \"" + i.Title + "\"" + (i.IsEnabled ? "" : " [disabled]"));
            }
        }

        /// <summary>Views depth first: those with an id, and unnamed ones that show text; a hidden group hides its children.</summary>
        static void Vistas(StringBuilder sb, View v, string sangria)
        {
            if (v == null) return;
            bool nombrada = v.NombreId != null || (!(v is ViewGroup) && !string.IsNullOrWhiteSpace(v.TextoVisible)) || v is AdapterView || v is Android.Webkit.WebView || v is DatePicker || v is TimePicker;
            if (nombrada) sb.Append(sangria).AppendLine(v.Describir());
            if (v is AdapterView l && v.Visibility == ViewStates.Visible)
                foreach (var f in l.Filas().Take(60)) sb.Append(sangria).Append("  ").AppendLine(f);
            else if (v is ViewGroup g && v.Visibility == ViewStates.Visible && !(v is TimePicker) && !(v is DatePicker))
                foreach (var h in g.Hijos) Vistas(sb, h, sangria);
        }
    }
}
