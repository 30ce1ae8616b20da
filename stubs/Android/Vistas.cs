// Stands in for Android.Views and Android.Widget: the view tree (View, ViewGroup and the layouts), text and
// image widgets, ListView / Spinner drawn through their adapters (BaseAdapter, BaseAdapter<T>, ArrayAdapter<T>),
// pickers, PopupMenu and menus, LayoutInflater / MenuInflater, Toast; plus Android.Text.InputTypes and the
// framework's own Android.Resource.Layout ids.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Emulacion;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public interface IViewParent { }
    public class InflateException : Java.Lang.Exception { public InflateException(string m) : base(m) { } }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public int Id { get; set; } = NoId;
        /// <summary>Name of android:id in the layout (what the device's commands use).</summary>
        public string NombreId { get; set; }
        /// <summary>The XML tag the view was made from.</summary>
        public string Etiqueta { get; set; }
        /// <summary>Drawable or colour last put on the view (src, SetImageResource, SetBackground…).</summary>
        public string Imagen { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Activated { get; set; }
        public bool LongClickable { get; set; }
        public float Alpha { get; set; } = 1f;
        public IViewParent Parent { get; internal set; }

        public event EventHandler Click;
        EventHandler<LongClickEventArgs> largo;
        /// <summary>Listening for long clicks makes the view long-clickable, as setOnLongClickListener does.</summary>
        public event EventHandler<LongClickEventArgs> LongClick { add { largo += value; LongClickable = true; } remove { largo -= value; } }
        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }
        public bool PerformLongClick()
        {
            if (largo == null) return false;
            var a = new LongClickEventArgs(true);
            largo(this, a);
            return a.Handled;
        }

        public virtual View FindViewById(int id) => id != NoId && Id == id ? this : null;
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void SetBackgroundResource(int resid) => Imagen = Recursos.Buscar(resid).nombre ?? resid.ToString();

        /// <summary>Shown on screen: visible itself and all its parents.</summary>
        public bool Mostrada => Visibility == ViewStates.Visible && (Parent is not View p || p.Mostrada);
        /// <summary>This view and everything under it, depth first.</summary>
        public virtual IEnumerable<View> Todas() { yield return this; }
        /// <summary>One line for the device's screen.</summary>
        public virtual string Describir()
        {
            var s = (NombreId ?? "-") + " " + (Etiqueta ?? GetType().Name);
            var t = TextoVisible;
            if (!string.IsNullOrEmpty(t)) s += " \"" + t.Replace("\n", "\\n") + "\"";
            if (Visibility != ViewStates.Visible) s += " [" + Visibility.ToString().ToLowerInvariant() + "]";
            if (!Enabled) s += " [disabled]";
            if (Alpha < 1f) s += " [alpha " + Alpha.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "]";
            return s + Extra();
        }
        protected virtual string Extra() => "";
        public virtual string TextoVisible => null;
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> hijos = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public void AddView(View child) => AddView(child, -1);
        public void AddView(View child, int index)
        {
            // Android throws IllegalStateException here, while this stub throws the base
            // Java.Lang.Exception, so a catch for IllegalStateException will not see it.
            if (child.Parent != null) throw new Java.Lang.Exception("The specified child already has a parent.");
            child.Parent = this;
            if (index < 0 || index > hijos.Count) hijos.Add(child); else hijos.Insert(index, child);
        }
        public void RemoveView(View child) { if (hijos.Remove(child)) child.Parent = null; }
        public override View FindViewById(int id) => base.FindViewById(id) ?? hijos.Select(h => h.FindViewById(id)).FirstOrDefault(v => v != null);
        public override IEnumerable<View> Todas() => new[] { (View)this }.Concat(hijos.SelectMany(h => h.Todas()));
        public IReadOnlyList<View> Hijos => hijos;
    }

    public sealed class LayoutInflater : Java.Lang.Object
    {
        readonly Context contexto;
        public LayoutInflater(Context context) { contexto = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public View Inflate(int resource, ViewGroup root) => Inflador.Inflar(contexto, resource, root, root != null);
        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => Inflador.Inflar(contexto, resource, root, attachToRoot);
    }
    public sealed class MenuInflater : Java.Lang.Object
    {
        public void Inflate(int menuRes, IMenu menu) => Inflador.InflarMenu(menuRes, menu);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        string Title { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
    }
    public interface IMenu
    {
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        int Size();
        void Clear();
    }
    public sealed class Menu : Java.Lang.Object, IMenu
    {
        public readonly List<MenuItem> Elementos = new List<MenuItem>();
        public IMenuItem GetItem(int index) => Elementos[index];
        public IMenuItem FindItem(int id) => Elementos.FirstOrDefault(e => e.ItemId == id);
        public int Size() => Elementos.Count;
        public void Clear() => Elementos.Clear();
    }
    public sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        internal MenuItem(Menu m) { }
        public int ItemId { get; internal set; }
        public string NombreId { get; internal set; }
        public int GroupId { get; internal set; }
        public int Order { get; internal set; }
        public string Title { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public IMenuItem SetTitle(string title) { Title = title; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
    }

    // Window, its features and flags.
    public enum WindowFeatures { NoTitle = 1, ActionBar = 8 }
    [Flags] public enum WindowManagerFlags { KeepScreenOn = 0x80, Fullscreen = 0x400, Secure = 0x2000 }
    public sealed class Window : Java.Lang.Object
    {
        internal bool ConContenido;
        public WindowManagerFlags Attributes { get; private set; }
        public readonly HashSet<WindowFeatures> Caracteristicas = new HashSet<WindowFeatures>();
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Attributes = (Attributes & ~mask) | (flags & mask);
        public void AddFlags(WindowManagerFlags flags) => Attributes |= flags;
        /// <summary>
        /// This stub records every feature and always returns true, unlike Android, which returns
        /// false for a feature the window does not support.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId)
        {
            if (ConContenido) throw new Android.App.AndroidRuntimeException("requestFeature() must be called before adding content");
            Caracteristicas.Add(featureId);
            return true;
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { ClassText = 1, ClassNumber = 2, TextVariationPassword = 0x80 }
}

namespace Android
{
    /// <summary>The framework's own resource ids (android.R).</summary>
    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleSpinnerItem = 17367048, SimpleSpinnerDropDownItem = 17367049;
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum ToastLength { Short = 0, Long = 1 }
    public sealed class Toast : Java.Lang.Object
    {
        readonly string texto;
        Toast(string t) { texto = t; }
        /// <summary>
        /// The context and duration are ignored in this stub, so Short and Long toasts behave the
        /// same, and Show only hands the text to Equipo.Aviso instead of displaying anything.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public void Show() => Equipo.Aviso("toast: " + texto);
    }

    public class LinearLayout : ViewGroup { public LinearLayout(Context c) : base(c) { } }
    public class RelativeLayout : ViewGroup { public RelativeLayout(Context c) : base(c) { } }
    public class FrameLayout : ViewGroup { public FrameLayout(Context c) : base(c) { } }
    public class TableLayout : LinearLayout { public TableLayout(Context c) : base(c) { } }
    public class TableRow : LinearLayout { public TableRow(Context c) : base(c) { } }
    public class ScrollView : FrameLayout { public ScrollView(Context c) : base(c) { } }
    public class HorizontalScrollView : FrameLayout { public HorizontalScrollView(Context c) : base(c) { } }
    public class TabHost : FrameLayout { public TabHost(Context c) : base(c) { } }
    public class TabWidget : LinearLayout { public TabWidget(Context c) : base(c) { } }
    public class ProgressBar : View { public ProgressBar(Context c) : base(c) { } }

    public class TextView : View
    {
        public TextView(Context c) : base(c) { }
        public virtual string Text { get; set; } = "";
        public string Hint { get; set; }
        public Android.Text.InputTypes InputType { get; set; } = Android.Text.InputTypes.ClassText;
        bool Oculta => (InputType & Android.Text.InputTypes.TextVariationPassword) == Android.Text.InputTypes.TextVariationPassword;
        public override string TextoVisible => Oculta && !string.IsNullOrEmpty(Text) ? new string('•', Text.Length) : Text;
        protected override string Extra() => string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(Hint) ? " hint=\"" + Hint + "\"" : "";
    }
    public class EditText : TextView { public EditText(Context c) : base(c) { } }
    public class Button : TextView { public Button(Context c) : base(c) { } }
    public class CompoundButton : Button
    {
        public CompoundButton(Context c) : base(c) { }
        public bool Checked { get; set; }
        public void Toggle() => Checked = !Checked;
        protected override string Extra() => Checked ? " [checked]" : " [unchecked]";
    }
    public class CheckBox : CompoundButton { public CheckBox(Context c) : base(c) { } }
    public class Switch : CompoundButton { public Switch(Context c) : base(c) { } }
    public class RadioButton : CompoundButton { public RadioButton(Context c) : base(c) { } }

    public class ImageView : View
    {
        public ImageView(Context c) : base(c) { }
        public Android.Graphics.Bitmap Bitmap { get; private set; }
        public void SetImageResource(int resId) { Bitmap = null; Imagen = Recursos.Buscar(resId).nombre ?? resId.ToString(); }
        public void SetImageBitmap(Android.Graphics.Bitmap bm) { Bitmap = bm; Imagen = bm?.ToString(); }
        protected override string Extra() => Imagen != null ? " img=" + Imagen : "";
    }
    public class ImageButton : ImageView { public ImageButton(Context c) : base(c) { } }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context c) : base(c) { var h = DateTime.Now; Hour = h.Hour; Minute = h.Minute; }
        public int Hour { get; set; }
        public int Minute { get; set; }
        public int CurrentHour { get => Hour; set => Hour = value; }
        public int CurrentMinute { get => Minute; set => Minute = value; }
        public override string TextoVisible => Hour.ToString("00") + ":" + Minute.ToString("00");
    }
    public class DatePicker : FrameLayout
    {
        public DatePicker(Context c) : base(c) { var h = DateTime.Today; UpdateDate(h.Year, h.Month - 1, h.Day); }
        public int Year { get; private set; }
        /// <summary>0-based, as in Android.</summary>
        public int Month { get; private set; }
        public int DayOfMonth { get; private set; }
        public DateTime DateTime => new DateTime(Year, Month + 1, DayOfMonth);
        public void UpdateDate(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }
        public override string TextoVisible => DateTime.ToString("yyyy-MM-dd");
    }

    // ---- adapters ------------------------------------------------------------------------------
    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }
    public interface IListAdapter : IAdapter { }
    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }
    /// <summary>Holds a .NET value where Java expects an object.</summary>
    public sealed class ValorJava : Java.Lang.Object
    {
        public ValorJava(object v) { Valor = v; }
        public object Valor { get; }
        public override string ToString() => Valor?.ToString();
    }
    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => this[position] is Java.Lang.Object o ? o : new ValorJava(this[position]);
    }
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context contexto;
        readonly List<T> objetos;
        /// <summary>
        /// Android ignores neither argument, but this stub does: it ignores the layout id, and its
        /// GetView always builds a fresh TextView and never reuses convertView. It also copies the
        /// array, while Android wraps it with Arrays.asList, so later writes to the array reach
        /// Android's adapter but not this one.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) { contexto = context; objetos = objects.ToList(); }
        public override int Count => objetos.Count;
        public override T this[int position] => objetos[position];
        public override long GetItemId(int position) => position;
        /// <summary>One text row with the item's ToString(), as the simple framework layouts show.</summary>
        public override View GetView(int position, View convertView, ViewGroup parent) =>
            new TextView(contexto) { Text = objetos[position]?.ToString() ?? "", Etiqueta = "TextView" };
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context c) : base(c) { }
        protected IAdapter Adaptador;
        public int Count => Adaptador?.Count ?? 0;
        public virtual int SelectedItemPosition { get; protected set; } = -1;
        public long GetItemIdAtPosition(int position) => Adaptador?.GetItemId(position) ?? -1;

        public event EventHandler<ItemClickEventArgs> ItemClick;
        EventHandler<ItemLongClickEventArgs> itemLargo;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick { add { itemLargo += value; LongClickable = true; } remove { itemLargo -= value; } }
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; }
        }
        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
            public bool Handled { get; set; }
            public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; }
        }
        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; }
        }

        /// <summary>The row view the adapter draws for a position.</summary>
        public View Fila(int position) => Adaptador.GetView(position, null, this);
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }
        public bool PerformItemLongClick(View view, int position, long id)
        {
            if (itemLargo == null) return false;
            var a = new ItemLongClickEventArgs(true, this, view, position, id);
            itemLargo(this, a);
            return a.Handled;
        }
        protected void AvisarSeleccion(int position)
        {
            var v = position >= 0 && position < Count ? Fila(position) : null;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, v, position, GetItemIdAtPosition(position)));
        }
        public abstract void SetSelection(int position);

        /// <summary>Visible texts of each row, drawn through the adapter.</summary>
        public IEnumerable<string> Filas()
        {
            for (int i = 0; i < Count; i++)
            {
                string t;
                try
                {
                    var v = Fila(i);
                    t = v == null ? "" : string.Join(" | ", v.Todas().Where(x => x.Mostrada && !string.IsNullOrWhiteSpace(x.TextoVisible)).Select(x => x.TextoVisible.Replace("\n", " ").Trim()));
                }
                catch (Exception e) { t = "(GetView: " + e.GetType().Name + ": " + e.Message + ")"; }
                yield return "[" + i + "]" + (Marcada(i) ? "* " : " ") + t;
            }
        }
        protected virtual bool Marcada(int position) => position == SelectedItemPosition;
        protected override string Extra() => " (" + Count + " filas)";
    }

    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }
    public class ListView : AdapterView
    {
        public ListView(Context c) : base(c) { }
        public IListAdapter Adapter
        {
            get => (IListAdapter)Adaptador;
            set { Adaptador = value; CheckedItemPosition = -1; SelectedItemPosition = -1; }
        }
        public ChoiceMode ChoiceMode { get; set; }
        public int CheckedItemPosition { get; private set; } = -1;
        public int Selector { get; private set; }
        /// <summary>
        /// Android keeps a set of checked rows in multiple-choice mode, but this stub keeps only
        /// one position. So with rows 1 and 3 checked, only 3 stays recorded, and unchecking 1
        /// afterwards changes nothing.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.None) return;
            if (value) CheckedItemPosition = position; else if (CheckedItemPosition == position) CheckedItemPosition = -1;
        }
        public void SetSelector(int resID) => Selector = resID;
        /// <summary>
        /// Empty body in this stub, so the setting has no effect, unlike Android, where it decides
        /// whether a divider is drawn above the footer.
        /// </summary>
        public void SetFooterDividersEnabled(bool footerDividersEnabled) { }
        /// <summary>
        /// Empty body in this stub, unlike Android, where this redraws the visible rows.
        /// </summary>
        public void InvalidateViews() { }
        /// <summary>Scrolls to the row (in touch mode a list has no selection).</summary>
        public override void SetSelection(int position) { }
        /// <summary>A tap on a row checks it in single-choice mode, then reports the click.</summary>
        public override bool PerformItemClick(View view, int position, long id)
        {
            if (ChoiceMode == ChoiceMode.Single) CheckedItemPosition = position;
            return base.PerformItemClick(view, position, id);
        }
        protected override bool Marcada(int position) => position == CheckedItemPosition;
    }

    public class Spinner : AdapterView
    {
        int avisada = -1;
        public Spinner(Context c) : base(c) { }
        public ISpinnerAdapter Adapter
        {
            get => (ISpinnerAdapter)Adaptador;
            set
            {
                Adaptador = value;
                avisada = -1;
                SelectedItemPosition = Count > 0 ? 0 : -1;
                Revisar();
            }
        }
        public override void SetSelection(int position)
        {
            if (position < 0 || position >= Count) return;
            SelectedItemPosition = position;
            Revisar();
        }
        /// <summary>Like Android's layout pass: a selection not yet reported is reported from the looper.</summary>
        void Revisar()
        {
            if (SelectedItemPosition >= Count) SelectedItemPosition = Count > 0 ? 0 : -1;
            Equipo.Publicar(() =>
            {
                if (SelectedItemPosition != avisada && SelectedItemPosition >= 0)
                {
                    avisada = SelectedItemPosition;
                    AvisarSeleccion(avisada);
                }
            });
        }
        public override string TextoVisible
        {
            get
            {
                if (SelectedItemPosition < 0 || SelectedItemPosition >= Count) return null;
                try { return Fila(SelectedItemPosition)?.Todas().Select(v => v.TextoVisible).FirstOrDefault(t => !string.IsNullOrEmpty(t)); }
                catch (Exception) { return null; }
            }
        }
    }

    // ---- popup menu ------------------------------------------------------------------------------
    public class PopupMenu : Java.Lang.Object
    {
        /// <summary>The popup's presenter (reached by the app through Java reflection).</summary>
        sealed class MenuPopupHelper : Java.Lang.Object
        {
            internal bool ConIconos;
            void setForceShowIcon(bool forceShow) => ConIconos = forceShow;
        }
        readonly MenuPopupHelper mPopup = new MenuPopupHelper();
        public PopupMenu(Context context, View anchor) { Contexto = context; Ancla = anchor; }
        public Context Contexto { get; }
        public View Ancla { get; }
        public IMenu Menu { get; } = new Android.Views.Menu();
        public void Inflate(int menuRes) => Inflador.InflarMenu(menuRes, Menu);
        public void Show() => Equipo.MenuAbierto = this;
        public void Dismiss()
        {
            if (Equipo.MenuAbierto != this) return;
            Equipo.MenuAbierto = null;
        }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
        /// <summary>A tap on an item: the menu closes and the click is reported.</summary>
        public void Elegir(IMenuItem item)
        {
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
            Dismiss();
        }
    }
}
