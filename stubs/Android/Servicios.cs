// Stands in for the device services the app calls through Mono.Android: Android.Locations (fixes typed on the
// device), Android.Bluetooth (paired printers named on the device; what is sent is written to a file),
// Android.Print and Android.Webkit (pages fetched over HTTP or files; printing writes a PDF in the device
// folder), Android.Graphics (bitmaps keep bytes and size; colours), Android.Media, Android.Provider.MediaStore,
// and the namespaces Android.Preferences / Android.Hardware / Android.Support.V4 the app imports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;
using Android.Emulacion;
using Android.OS;

namespace Android.Locations
{
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }
    public enum Accuracy { NoRequirement = 0, Fine = 1, Coarse = 2 }
    public sealed class Criteria : Java.Lang.Object { public Accuracy Accuracy { get; set; } }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Accuracy { get; set; }
        /// <summary>Metres a second; fixes typed on the device carry none.</summary>
        public float Speed { get; set; }
        public long Time { get; set; }
        /// <summary>Great-circle distance in metres.</summary>
        public float DistanceTo(Location dest)
        {
            // Uses the haversine formula on a sphere of mean radius 6371008.8 m, whereas Android's
            // distanceTo works on the WGS84 ellipsoid, so results can differ slightly.
            double R = 6371008.8, f1 = Latitude * Math.PI / 180, f2 = dest.Latitude * Math.PI / 180;
            double df = f2 - f1, dl = (dest.Longitude - Longitude) * Math.PI / 180;
            double a = Math.Sin(df / 2) * Math.Sin(df / 2) + Math.Cos(f1) * Math.Cos(f2) * Math.Sin(dl / 2) * Math.Sin(dl / 2);
            return (float)(2 * R * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
        }
        public override string ToString() => $"Location[{Provider} {Latitude:0.######},{Longitude:0.######} acc={Accuracy}]";
    }

    public sealed class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps", NetworkProvider = "network", PassiveProvider = "passive";
        internal static readonly LocationManager Instancia = new LocationManager();
        sealed class Suscripcion { public ILocationListener Oyente; public string Proveedor; public float Metros; public Location Ultima; }
        readonly List<Suscripcion> suscritos = new List<Suscripcion>();
        readonly Dictionary<string, Location> ultimas = new Dictionary<string, Location>();

        public IList<string> AllProviders => new List<string> { PassiveProvider, GpsProvider, NetworkProvider };
        /// <summary>
        /// Every listed provider counts as enabled in this stub; on Android this follows the
        /// device's location settings.
        /// </summary>
        public bool IsProviderEnabled(string provider) => AllProviders.Contains(provider);
        public IList<string> GetProviders(Criteria criteria, bool enabledOnly) =>
            criteria?.Accuracy == Accuracy.Fine ? new List<string> { GpsProvider } : new List<string> { GpsProvider, NetworkProvider };
        public string GetBestProvider(Criteria criteria, bool enabledOnly) => GetProviders(criteria, enabledOnly).First();
        /// <summary>
        /// minTime is not kept, so updates are filtered by minDistance alone; on Android it also
        /// sets the interval wanted between updates.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            if (!AllProviders.Contains(provider)) throw new ArgumentException("provider doesn't exist: " + provider);
            lock (suscritos)
            {
                suscritos.RemoveAll(s => s.Oyente == listener && s.Proveedor == provider);
                suscritos.Add(new Suscripcion { Oyente = listener, Proveedor = provider, Metros = minDistance });
            }
        }
        public void RemoveUpdates(ILocationListener listener) { lock (suscritos) suscritos.RemoveAll(s => s.Oyente == listener); }
        public Location GetLastKnownLocation(string provider) { lock (ultimas) return ultimas.TryGetValue(provider, out var l) ? l : null; }

        /// <summary>A fix from the device: every provider learns it; listeners get it on the main looper when
        /// they moved at least their minimum distance.</summary>
        public void Fijar(double lat, double lon)
        {
            Location Nueva(string p) => new Location(p)
            {
                Latitude = lat, Longitude = lon, Accuracy = p == GpsProvider ? 5 : 20,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            };
            lock (ultimas) foreach (var p in AllProviders) ultimas[p] = Nueva(p);
            Equipo.Publicar(() =>
            {
                List<Suscripcion> lista;
                lock (suscritos) lista = suscritos.ToList();
                foreach (var s in lista)
                {
                    var l = Nueva(s.Proveedor);
                    if (s.Ultima != null && s.Ultima.DistanceTo(l) < s.Metros) continue;
                    s.Ultima = l;
                    s.Oyente.OnLocationChanged(l);
                }
            });
        }
    }
}

namespace Android.Bluetooth
{
    public enum State { Disconnected = 0, Connecting = 1, Connected = 2, Off = 10, TurningOn = 11, On = 12, TurningOff = 13 }

    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        static readonly BluetoothAdapter unico = new BluetoothAdapter();
        public static BluetoothAdapter DefaultAdapter => unico;
        /// <summary>
        /// The adapter always reports itself on and enabled, with a fixed name; on Android these
        /// follow the radio, and DefaultAdapter is null on a device without Bluetooth.
        /// </summary>
        public bool IsEnabled => true;
        public State State => State.On;
        public string Name => "Dispositivo";
        /// <summary>The printers paired on the device.</summary>
        public ICollection<BluetoothDevice> BondedDevices
        {
            get { lock (Equipo.Impresoras) return Equipo.Impresoras.Select((n, i) => new BluetoothDevice(n, i)).ToList(); }
        }
    }

    public sealed class BluetoothDevice : Java.Lang.Object
    {
        /// <summary>
        /// Addresses are made up from the printer's place in the list, so they can change when that
        /// list changes, unlike a real device's hardware address.
        /// </summary>
        internal BluetoothDevice(string nombre, int i) { Name = nombre; Address = "00:11:22:33:44:" + (0x10 + i).ToString("X2"); }
        public string Name { get; }
        public string Address { get; }
        /// <summary>
        /// The UUID is ignored here; on Android it picks the service record the socket connects to.
        /// </summary>
        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);
    }

    /// <summary>A serial link to a paired printer: what the app writes ends up in Bluetooth/&lt;printer&gt;.txt.</summary>
    public sealed class BluetoothSocket : Java.Lang.Object
    {
        FileStream salida;
        internal BluetoothSocket(BluetoothDevice d) { RemoteDevice = d; }
        public BluetoothDevice RemoteDevice { get; }
        public bool IsConnected { get; private set; }
        public Stream InputStream { get; private set; }
        public Stream OutputStream => salida ?? throw new Java.IO.IOException("socket not connected");
        public void Connect()
        {
            lock (Equipo.Impresoras)
                if (!Equipo.Impresoras.Contains(RemoteDevice.Name)) throw new Java.IO.IOException("read failed, socket might closed or timeout");
            var nombre = string.Concat(RemoteDevice.Name.Select(c => char.IsLetterOrDigit(c) ? c : '_'));
            salida = new FileStream(Equipo.Ruta("Bluetooth", nombre + ".txt"), FileMode.Append, FileAccess.Write, FileShare.Read);
            // The input stream is an empty MemoryStream, so reads never get data back from the
            // printer, unlike an Android socket, whose reads wait for incoming bytes.
            InputStream = new MemoryStream();
            IsConnected = true;
        }
        public void Close()
        {
            if (!IsConnected) return;
            IsConnected = false;
            salida.Dispose(); // closing the writer on OutputStream may have closed it already, as on Android
            Equipo.Aviso("bluetooth " + RemoteDevice.Name + ": " + new FileInfo(salida.Name).Length + " bytes en " + Path.GetRelativePath(Equipo.Carpeta, salida.Name));
        }
    }
}

namespace Android.Graphics
{
    public readonly struct Color
    {
        readonly uint argb;
        public Color(int argb) { this.argb = (uint)argb; }
        public static Color ParseColor(string colorString)
        {
            // Only six or eight hex digits are accepted and the leading # is optional here;
            // Android's parseColor requires the # and also takes names such as red.
            var h = colorString?.TrimStart('#') ?? throw new ArgumentException("Unknown color");
            if (h.Length == 6) h = "FF" + h;
            if (h.Length != 8 || !uint.TryParse(h, System.Globalization.NumberStyles.HexNumber, null, out var v)) throw new ArgumentException("Unknown color");
            return new Color((int)v);
        }
        public override string ToString() => "#" + argb.ToString("X8");
    }

    /// <summary>A decoded image: its bytes, format and size (pixels are not decoded).</summary>
    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(byte[] datos, int w, int h) { Datos = datos; Width = w; Height = h; }
        public byte[] Datos { get; }
        public int Width { get; }
        public int Height { get; }
        public override string ToString() => "bitmap " + Width + "x" + Height;
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }
        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);
        public static Bitmap DecodeFile(string pathName, Options opts) => File.Exists(pathName) ? DecodeByteArray(File.ReadAllBytes(pathName), 0, (int)new FileInfo(pathName).Length, opts) : null;
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            var f = Recursos.Archivo("drawable", Recursos.Nombre("Drawable", id) ?? Recursos.Buscar(id).nombre);
            return f == null ? null : DecodeFile(f);
        }
        internal static Bitmap DecodeStream(Stream s) { var m = new MemoryStream(); s.CopyTo(m); return DecodeByteArray(m.ToArray(), 0, (int)m.Length); }
        static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts = null)
        {
            var b = data.Skip(offset).Take(length).ToArray();
            var (w, h) = Medir(b);
            if (w <= 0) { if (opts != null) { opts.OutWidth = opts.OutHeight = -1; } return null; }
            if (opts != null) { opts.OutWidth = w; opts.OutHeight = h; if (opts.InJustDecodeBounds) return null; }
            int m = 1;
            while (opts != null && m * 2 <= opts.InSampleSize) m *= 2;   // sample sizes round down to a power of 2
            return new Bitmap(b, Math.Max(1, w / m), Math.Max(1, h / m));
        }
        /// <summary>Width and height from a PNG, JPEG, GIF or BMP header; (0,0) if not an image.</summary>
        static (int, int) Medir(byte[] b)
        {
            int BE(int i, int n) { int v = 0; for (int k = 0; k < n; k++) v = (v << 8) | b[i + k]; return v; }
            if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G') return (BE(16, 4), BE(20, 4));
            if (b.Length > 10 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F') return (b[6] | b[7] << 8, b[8] | b[9] << 8);
            if (b.Length > 26 && b[0] == 'B' && b[1] == 'M') return (BitConverter.ToInt32(b, 18), Math.Abs(BitConverter.ToInt32(b, 22)));
            if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    int marca = b[i + 1];
                    if (marca >= 0xC0 && marca <= 0xCF && marca != 0xC4 && marca != 0xC8 && marca != 0xCC) return (BE(i + 7, 2), BE(i + 5, 2));
                    if (marca == 0xD8 || marca == 0x01 || (marca >= 0xD0 && marca <= 0xD7)) { i += 2; continue; }
                    i += 2 + BE(i + 2, 2);
                }
            }
            return (0, 0);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }
    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Android.Graphics.Color color) { Color = color; }
        public Android.Graphics.Color Color { get; }
        public override string ToString() => Color.ToString();
    }
}

namespace Android.Graphics.Pdf
{
    /// <summary>Writes plain text lines as a PDF (A4, Helvetica, 60 lines a page): the printer's output.</summary>
    public static class EscritorPdf
    {
        public static void Escribir(Stream destino, IList<string> lineas)
        {
            var paginas = lineas.Select((l, i) => (l, i)).GroupBy(x => x.i / 60).Select(g => g.Select(x => x.l).ToList()).ToList();
            if (paginas.Count == 0) paginas.Add(new List<string>());
            var objs = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            var kids = new List<string>();
            foreach (var p in paginas)
            {
                var sb = new StringBuilder("BT /F1 10 Tf 12 TL 40 800 Td\n");
                foreach (var l in p) sb.Append('(').Append(l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
                sb.Append("ET");
                objs.Add("<< /Length " + Encoding.Latin1.GetByteCount(sb.ToString()) + " >>\nstream\n" + sb + "\nendstream");
                objs.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objs.Count) + " 0 R >>");
                kids.Add(objs.Count + " 0 R");
            }
            objs[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            var salida = new MemoryStream();
            void W(string s) { var bytes = Encoding.Latin1.GetBytes(s); salida.Write(bytes, 0, bytes.Length); }
            W("%PDF-1.4\n");
            var pos = new List<long>();
            for (int i = 0; i < objs.Count; i++) { pos.Add(salida.Position); W((i + 1) + " 0 obj\n" + objs[i] + "\nendobj\n"); }
            var xref = salida.Position;
            W("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n" + string.Concat(pos.Select(p => p.ToString("D10") + " 00000 n \n")));
            W("trailer\n<< /Size " + (objs.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            salida.Position = 0;
            salida.CopyTo(destino);
        }
    }
}

namespace Android.Print
{
    public sealed class PrintAttributes : Java.Lang.Object { }
    public sealed class PageRange : Java.Lang.Object
    {
        public PageRange(int start, int end) { Start = start; End = end; }
        public int Start { get; }
        public int End { get; }
        public static readonly PageRange AllPages = new PageRange(0, int.MaxValue);
    }
    public enum PrintContentType { Document = 0, Photo = 1, Unknown = -1 }
    public sealed class PrintDocumentInfo : Java.Lang.Object
    {
        public string Name { get; private set; }
        public sealed class Builder
        {
            readonly PrintDocumentInfo i = new PrintDocumentInfo();
            public Builder(string name) { i.Name = name; }
            /// <summary>
            /// The content type is ignored in this stub.
            /// </summary>
            public Builder SetContentType(PrintContentType type) => this;
            public PrintDocumentInfo Build() => i;
        }
    }

    public abstract class PrintDocumentAdapter : Java.Lang.Object
    {
        public virtual void OnStart() { }
        public abstract void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras);
        public abstract void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback);
        public virtual void OnFinish() { }

        public class LayoutResultCallback : Java.Lang.Object
        {
            internal bool Hecho;
            public virtual void OnLayoutFinished(PrintDocumentInfo info, bool changed) => Hecho = true;
        }
        public class WriteResultCallback : Java.Lang.Object
        {
            internal bool Hecho;
            public virtual void OnWriteFinished(PageRange[] pages) => Hecho = true;
        }
    }

    public sealed class PrintJob : Java.Lang.Object
    {
        internal PrintJob(string ruta) { Ruta = ruta; }
        public string Ruta { get; }
    }

    /// <summary>The system print service: "printing" saves the adapter's output as Impresiones/&lt;job&gt;-&lt;time&gt;.pdf.</summary>
    public sealed class PrintManager : Java.Lang.Object
    {
        internal static readonly PrintManager Instancia = new PrintManager();
        public PrintJob Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes)
        {
            var nombre = string.Concat(printJobName.Trim().Select(c => char.IsLetterOrDigit(c) ? c : '_'));
            var job = new PrintJob(Equipo.Ruta("Impresiones", nombre + "-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".pdf"));
            Equipo.Publicar(() =>
            {
                var signal = new CancellationSignal();
                documentAdapter.OnStart();
                var lc = new PrintDocumentAdapter.LayoutResultCallback();
                documentAdapter.OnLayout(null, attributes ?? new PrintAttributes(), signal, lc, new Bundle());
                var wc = new PrintDocumentAdapter.WriteResultCallback();
                // Layout has to finish inside OnLayout itself: a callback completed later, which
                // Android allows, counts as not done here and no PDF is written; the same holds
                // for OnWrite below, whose file is then deleted.
                if (lc.Hecho)
                    using (var fs = new FileStream(job.Ruta, FileMode.Create))
                        documentAdapter.OnWrite(new[] { PageRange.AllPages }, new ParcelFileDescriptor(fs), signal, wc);
                documentAdapter.OnFinish();
                if (!wc.Hecho && File.Exists(job.Ruta)) File.Delete(job.Ruta);
                Equipo.Aviso(wc.Hecho ? "impresión: " + Path.GetRelativePath(Equipo.Carpeta, job.Ruta) + " (" + new FileInfo(job.Ruta).Length + " bytes)"
                                      : "impresión fallida: " + printJobName);
            });
            return job;
        }
    }
}

namespace Android.Webkit
{
    public enum ClientError { Unknown = -1, HostLookup = -2, Connect = -6, Timeout = -8, BadUrl = -12, File = -13, FileNotFound = -14 }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
    }
    public class WebChromeClient : Java.Lang.Object { }
    public sealed class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    /// <summary>
    /// Loads pages for real: http(s) through HttpClient (redirects offered to ShouldOverrideUrlLoading), file:// and
    /// file:///android_asset/ from disk, or the HTML it is given; then runs the client's callbacks on the looper.
    /// Scripts are not run. Its screen text is the page's title and text.
    /// </summary>
    public class WebView : Android.Views.View
    {
        static readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(30) };
        WebViewClient cliente = new WebViewClient();
        int carga;
        public WebView(Context context) : base(context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public string Title { get; private set; }
        public string Html { get; private set; }
        public bool Destruida { get; private set; }
        public void SetWebViewClient(WebViewClient client) => cliente = client ?? new WebViewClient();
        /// <summary>
        /// The chrome client is dropped in this stub, so none of its callbacks run.
        /// </summary>
        public void SetWebChromeClient(WebChromeClient client) { }
        public void Destroy() { Destruida = true; carga++; }

        public void LoadUrl(string url)
        {
            int n = ++carga;
            Task.Run(async () =>
            {
                string html = null, error = null; var codigo = ClientError.Unknown; var actual = url;
                try
                {
                    for (int saltos = 0; ; saltos++)
                    {
                        var u = Uri.TryCreate(actual, UriKind.Absolute, out var x) ? x : null;
                        if (u == null) { codigo = ClientError.BadUrl; error = "net::ERR_INVALID_URL"; break; }
                        if (u.Scheme == "file")
                        {
                            var ruta = u.AbsolutePath.StartsWith("/android_asset/") ? Recursos.Activo(Uri.UnescapeDataString(u.AbsolutePath.Substring(15))) : Uri.UnescapeDataString(u.AbsolutePath);
                            if (File.Exists(ruta)) html = File.ReadAllText(ruta); else { codigo = ClientError.FileNotFound; error = "net::ERR_FILE_NOT_FOUND"; }
                            break;
                        }
                        if (u.Scheme != "http" && u.Scheme != "https") { codigo = ClientError.BadUrl; error = "net::ERR_UNKNOWN_URL_SCHEME"; break; }
                        if (!Equipo.Red) { codigo = ClientError.HostLookup; error = "net::ERR_INTERNET_DISCONNECTED"; break; }
                        using var r = await http.GetAsync(u);
                        if ((int)r.StatusCode >= 300 && (int)r.StatusCode < 400 && r.Headers.Location != null && saltos < 10)
                        {
                            var nueva = new Uri(u, r.Headers.Location).ToString();
                            if (Equipo.EnHilo(() => cliente.ShouldOverrideUrlLoading(this, nueva))) return;
                            actual = nueva;
                            continue;
                        }
                        html = await r.Content.ReadAsStringAsync();
                        break;
                    }
                }
                catch (Exception e) { codigo = ClientError.Connect; error = e.Message; }
                Equipo.Publicar(() => Mostrar(n, actual, html, error == null ? null : (codigo, error)));
            });
        }

        void Mostrar(int n, string url, string html, (ClientError codigo, string texto)? error)
        {
            if (n != carga || Destruida) return;
            Url = url;
            Html = html ?? "";
            Title = Regex.Match(Html, @"<title[^>]*>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value.Trim();
            // OnPageStarted is only called after the load has ended, right before OnPageFinished;
            // Android calls it when loading begins.
            cliente.OnPageStarted(this, url, null);
            if (error != null) cliente.OnReceivedError(this, error.Value.codigo, error.Value.texto, url);
            cliente.OnPageFinished(this, url);
        }

        /// <summary>The page's text, line by line, without markup.</summary>
        public List<string> Lineas()
        {
            var t = Regex.Replace(Html ?? "", @"<(script|style|head)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            t = Regex.Replace(t, @"<(br|/p|/div|/tr|/h\d|/li|/table)[^>]*>", "\n", RegexOptions.IgnoreCase);
            t = Regex.Replace(t, @"</t[dh]>", " ", RegexOptions.IgnoreCase);
            t = System.Net.WebUtility.HtmlDecode(Regex.Replace(t, "<[^>]+>", ""));
            return t.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim()).Where(l => l.Length > 0).ToList();
        }
        public override string TextoVisible
        {
            get
            {
                if (Url == null) return null;
                var texto = string.Join(" / ", Lineas());
                return Url + (Title.Length > 0 ? " «" + Title + "»" : "") + (texto.Length > 0 ? " " + (texto.Length > 300 ? texto.Substring(0, 300) + "…" : texto) : "");
            }
        }

        public Android.Print.PrintDocumentAdapter CreatePrintDocumentAdapter() => new Impresion(this);

        sealed class Impresion : Android.Print.PrintDocumentAdapter
        {
            readonly WebView web;
            List<string> lineas;
            public Impresion(WebView w) { web = w; }
            public override void OnLayout(Android.Print.PrintAttributes o, Android.Print.PrintAttributes n, CancellationSignal s, LayoutResultCallback callback, Bundle extras)
            {
                lineas = web.Lineas();
                callback.OnLayoutFinished(new Android.Print.PrintDocumentInfo.Builder(web.Title ?? "document")
                    .SetContentType(Android.Print.PrintContentType.Document).Build(), true);
            }
            public override void OnWrite(Android.Print.PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal s, WriteResultCallback callback)
            {
                Android.Graphics.Pdf.EscritorPdf.Escribir(destination.Flujo, lineas ?? web.Lineas());
                callback.OnWriteFinished(new[] { Android.Print.PageRange.AllPages });
            }
        }
    }
}

namespace Android.Media
{
    public enum RingtoneType { Notification = 2 }
    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant() + "_sound");
    }
}
namespace Android.Media.Projection
{
    /// <summary>Imported by the app with "using static"; nothing in it is called.</summary>
    public sealed class MediaProjection : Java.Lang.Object { }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE", ExtraOutput = "output";
        public static class Images
        {
            public static class Media
            {
                public static Android.Graphics.Bitmap GetBitmap(ContentResolver cr, Android.Net.Uri url)
                {
                    using var s = cr.OpenInputStream(url);
                    return Android.Graphics.BitmapFactory.DecodeStream(s);
                }
            }
        }
    }
}

// Namespaces the app imports without calling anything in them.
namespace Android.Preferences { /// <summary>Imported by Keys.cs; nothing is called.</summary>
    public static class PreferenceManager { } }
namespace Android.Hardware { /// <summary>Imported by ShUtils.cs; nothing is called.</summary>
    public static class SensorManager { } }
namespace Android.Support.V4.Widget { public class DrawerLayout : Android.Views.ViewGroup { public DrawerLayout(Context c) : base(c) { } } }
namespace Android.Support.V4.View { public class ViewPager : Android.Views.ViewGroup { public ViewPager(Context c) : base(c) { } } }
