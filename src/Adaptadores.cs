/*
 * Turns stored services, tasks, incidents and attached documents into Android list adapters. Each
 * Get method reads rows through the model classes (SERVICIO, TAREA, Incidencias, GDTareas),
 * flattens each kept row into a TableItem (a title, a subtitle, three text lines and up to four
 * drawable ids), and wraps the finished list in one of the nested BaseAdapter classes. Those
 * adapters inflate their row layout only when the list gives them no view to reuse, and otherwise
 * refill the reused view. The nested static App class is state shared by all document rows:
 * GetView parks the file and bitmap there while loading a thumbnail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using MelmeVel.Modelo.Salida;
using Java.IO;
using Android.Graphics;
using Net = Android.Net;
using Provider = Android.Provider;

namespace MelmeVel
{
    /// <summary>
    /// Has only static factory methods and nested types, and keeps no instance state.
    /// </summary>
    public class Adaptadores
    {
        /// <summary>
        /// Lists every stored service that ShUtils.EstaServicioFinalizado does not report as
        /// finished, in the order GetAll returns them. A null result from GetAll is turned into an
        /// empty list, so the adapter then shows no rows instead of failing.
        /// </summary>
        internal static AdaptadorServicios GetAdaptadorServicios(Activity fragmento)
        {
            MelmeVel.Modelo.Salida.SERVICIO objServicios = new MelmeVel.Modelo.Salida.SERVICIO();
            List<TableItem> Tabla;
            List<MelmeVel.Modelo.Salida.SERVICIO> TablaServiciosTemporal = new List<MelmeVel.Modelo.Salida.SERVICIO>();

            MelmeVel.Modelo.Salida.TAREA objTareas = new MelmeVel.Modelo.Salida.TAREA();
            List<MelmeVel.Modelo.Salida.TAREA> TablaTareasTemporal = new List<MelmeVel.Modelo.Salida.TAREA>();


            TablaServiciosTemporal = objServicios.GetAll();
            if (TablaServiciosTemporal == null)
            {
                TablaServiciosTemporal = new List<SERVICIO>();
            }

            Tabla = new List<TableItem>() { };
            TableItem Item = new TableItem();
            foreach (MelmeVel.Modelo.Salida.SERVICIO fila in TablaServiciosTemporal)
            {
                // A new TableItem for each row is needed because Tabla keeps references; reusing
                // one object would make every row show the last service.
                Item = new TableItem();
                if (!ShUtils.EstaServicioFinalizado(fila))
                {
                    // With an empty LUGLLE the title is only the departure place, e.g. "Madrid";
                    // otherwise it is "Madrid --> Sevilla". A null LUGLLE takes the else branch
                    // and leaves a trailing arrow.
                    if (fila.LUGLLE == "")
                    {
                        Item.Titulo = fila.LUGSAL + fila.LUGLLE;
                    }
                    else
                    {
                        Item.Titulo = fila.LUGSAL + " --> " + fila.LUGLLE;
                    }

                    // The task-based title replaces the one built above whenever TAREAS has at
                    // least one entry; the LUGSAL/LUGLLE title survives only for a null or empty
                    // task list.
                    Item.Titulo = ObtenerOrigenDestinoDesdeTareas(fila.TAREAS, Item.Titulo);

                    // The parameter chooses between the load number and the service code plus
                    // reference; both subtitles end with the order type on a second line.
                    if (ShUtils.GetParametroBooleano(ShUtils.EnParametrosWap.OcultarReferenciaYMostrarCargaEnServicios))
                    {
                        Item.Subtitulo = "Nº Carga: " + fila.CODIGOCARGA + "\n" + ShUtils.GetTipoPedido(fila.TIPO);
                    }
                    else
                    {

                        Item.Subtitulo = "Servicio: " + fila.CODIGO + " Referencia: " + fila.REFERENCIA + "\n" + ShUtils.GetTipoPedido(fila.TIPO);
                    }

                    Item.Linea2 = fila.SALIDA + " - " + fila.LLEGADA;
                    Item.Linea3 = "Kms.Inicio: " + fila.KMINI + " Kms.Fin: " + fila.KMFIN;
                    Item.Linea1 = fila.REFERENCIA + "\n" + fila.DETALLE;

                    if (fila.ESTADO == "N")
                    {
                        Item.ImageResourceId = Resource.Drawable.entrega_firmada_9;
                    }

                    if (fila.ESTADO == "A")
                    {
                        Item.ImageResourceId = Resource.Drawable.cumplimentado_99;
                    }
                    if (fila.ESTADO == "I")
                    {
                        Item.ImageResourceId = Resource.Drawable.trafico_9;
                    }
                    if (fila.ESTADO == "F")
                    {
                        Item.ImageResourceId = Resource.Drawable.recogido_99;
                    }

                    // Tasks are fetched again for each service, by its idServicio and the current
                    // company, only to choose the second icon.
                    TablaTareasTemporal = objTareas.GetTareasAsociadas(fila.idServicio, ShUtils.GetEmpresaActual(nameof(GetAdaptadorServicios)));

                    if (TablaTareasTemporal == null)
                    {
                        TablaTareasTemporal = new List<TAREA>();
                    }
                    // S and E set the same arrow drawable, so the arrow shows when at least one
                    // task has either type; otherwise ImageResourceId2 keeps its initial value.
                    foreach (TAREA filaTarea in TablaTareasTemporal)
                    {
                        if (filaTarea.TIPO == "S")
                        {
                            Item.ImageResourceId2 = Resource.Drawable.flecha_arriba;
                        }
                        if (filaTarea.TIPO == "E")
                        {
                            Item.ImageResourceId2 = Resource.Drawable.flecha_arriba;
                        }
                    }

                    Tabla.Add(Item);
                }
            }

            AdaptadorServicios Adaptador = new AdaptadorServicios(fragmento, Tabla);
            return Adaptador;

        }


        /// <summary>
        /// Builds "first place --&gt; \nlast place" from the first and last task, e.g. tasks at
        /// Valencia, Teruel and Bilbao give "Valencia --&gt; \nBilbao", and a single task repeats
        /// its own place. A null or empty list throws at tareas[0]; the empty catch then returns
        /// valorDefecto unchanged.
        /// </summary>
        private static string ObtenerOrigenDestinoDesdeTareas(List<TAREA> tareas, string valorDefecto)
        {
            var resultado = valorDefecto;

            try
            {
                resultado = tareas[0].LUGAR + " --> \n";
                resultado += tareas[tareas.Count - 1].LUGAR;
            }
            catch (System.Exception)
            {
            }

            return resultado;
        }

        /// <summary>
        /// Shows only the tasks of objLista that match both CodigoServicio and empresa, sorted by
        /// ORDEN. OrderBy is stable, so tasks with equal ORDEN keep their input order. For every
        /// shown task it also queries attached documents and incidents to set the third and fourth
        /// icons.
        /// </summary>
        internal static AdaptadorTareas GetAdaptadorTareas(Activity fragmento, List<MelmeVel.Modelo.Salida.TAREA> objLista, int CodigoServicio, string empresa)
        {
            MelmeVel.Modelo.Salida.GDTareas objGDTareas;
            Incidencias objIncidencias;

            objGDTareas = new MelmeVel.Modelo.Salida.GDTareas();
            objIncidencias = new Incidencias();

            List<TableItem> Tabla = new List<TableItem>();
            TableItem Item;

            // creamos una lista para orderar la que nos viene
            List<MelmeVel.Modelo.Salida.TAREAORDENADAS> lstTareas = new List<MelmeVel.Modelo.Salida.TAREAORDENADAS>();

            foreach (var fila in objLista)
            {
                // Every task is wrapped and sorted, including those the service and company filter
                // below drops.
                MelmeVel.Modelo.Salida.TAREAORDENADAS tareatemp = new MelmeVel.Modelo.Salida.TAREAORDENADAS(fila);
                lstTareas.Add(tareatemp);
            }

            // ya ordenado sacamos la tabla
            var tareasordenadas = lstTareas.OrderBy(mistareas => mistareas.ORDEN).ToList<TAREAORDENADAS>();

            foreach (var fila in tareasordenadas)
            {


                if (fila.idServicio == CodigoServicio && fila.EMPRESA == empresa)
                {
                    Item = new TableItem();
                    Item.Titulo = fila.DETALLE;

                    // A CODCAR of 0 leaves Subtitulo unset.
                    if (fila.CODCAR != 0)
                    {
                        Item.Subtitulo = "Carga Nº: " + fila.CODCAR;
                    }

                    string personaContacto = "";
                    string telefonoContacto = "";
                    // CONTACTO holds name_phone or name_phone_mobile. Each number carries a
                    // one-letter prefix that Skip(1) removes, so "Ana_T911_M600" gives
                    // "Teléfono: 911 Móvil: 600" and an empty part stays empty. With two parts an M
                    // in the number marks it as a mobile.
                    if (fila.CONTACTO.Contains("_"))
                    {
                        // Contains("_") guarantees at least two parts, so index 1 always exists.
                        // Four or more parts fall into the else branch, which reads only the
                        // second part.
                        var arrContactosTotal = fila.CONTACTO.Split('_');
                        personaContacto = arrContactosTotal[0];
                        if (arrContactosTotal.Count() == 3)
                        {
                            telefonoContacto = $"Teléfono: {string.Concat(arrContactosTotal[1].Skip(1))} Móvil: {string.Concat(arrContactosTotal[2].Skip(1))}";
                        }
                        else
                        {
                            // The check looks at the whole part, prefix letter included, before
                            // Skip(1) drops that letter.
                            if (arrContactosTotal[1].Contains("M"))
                            {
                                telefonoContacto = $"Móvil: {string.Concat(arrContactosTotal[1].Skip(1))}";
                            }
                            else
                            {
                                telefonoContacto = $"Teléfono: {string.Concat(arrContactosTotal[1].Skip(1))}";
                            }
                            
                        }
                        
                    }
                    else
                    {
                        // Without an underscore the whole field is taken as the name and no phone
                        // line is shown.
                        personaContacto = fila.CONTACTO;
                        telefonoContacto = "";
                    }

                    Item.Linea1 = "Persona Contacto: " + personaContacto;
                    Item.Linea2 = telefonoContacto;

                    // The real date is converted by ShUtils.ConvertirFechaUtc before it is shown.
                    Item.Linea3 = "Fecha Real : " + ShUtils.ConvertirFechaUtc(fila.FECHAREAL);

                    // IMAGEN DE CARGA O DESCARGA
                    Item.ImageResourceId = ShUtils.GetImagenTipoCargaDescarga(fila.TIPO);

                    // IMAGEN DE ESTADO DE CARGA O DESCARGA
                    Item.ImageResourceId2 = ShUtils.GetImagenEstadoCargaDescarga(fila.idTarea, fila.EMPRESA);

                    // DOCUMENTOS GD ASOCIADOS
                    if (objGDTareas.GetGDAsociados(fila.CODIGO, fila.EMPRESA).Count > 0)
                        Item.ImageResourceId3 = Resource.Drawable.TIENES_PENDIENTES_ENVIAR;

                    // INCIDENCIAS ASOCIADAS
                    if (
                        objIncidencias.GetIncidenciasAsociadas(fila.idTarea, fila.EMPRESA).Count > 0)
                        Item.ImageResourceId4 = Resource.Drawable.radio_yellow;

                    Tabla.Add(Item);

                }
            }

            // The adapter keeps Tabla itself; an empty list gives an empty view and not an error.
            AdaptadorTareas Adaptador = new AdaptadorTareas(fragmento, Tabla);
            return Adaptador;


        }

        /// <summary>
        /// Lists the incidents of one task for the current company. The title comes from looking up
        /// each incident code in TipoIncidencia; the other fields are copied as they are.
        /// </summary>
        internal static AdaptadorIncidencias GetAdaptadorIncidencias(Activity fragmento, int CodigoTarea)
        {
            List<MelmeVel.Modelo.Salida.Incidencias> lstIncidencias =
                                new List<MelmeVel.Modelo.Salida.Incidencias>();

            MelmeVel.Modelo.Salida.Incidencias objIncidencias =
                new MelmeVel.Modelo.Salida.Incidencias();

            List<MelmeVel.Modelo.Salida.Incidencias> listExistenIncidencias =
                objIncidencias.GetIncidenciasAsociadas(CodigoTarea, ShUtils.GetEmpresaActual(nameof(GetAdaptadorIncidencias)));

            List<TableItem> Tabla = new List<TableItem>();
            TableItem Item;

            MelmeVel.Modelo.Salida.TipoIncidencia objConceptosIncidencias =
                new MelmeVel.Modelo.Salida.TipoIncidencia();

            foreach (var item in listExistenIncidencias)
            {
                Item = new TableItem();

                // The lookup result replaces objConceptosIncidencias, so the next incident's
                // lookup is called on the previous result.
                objConceptosIncidencias = objConceptosIncidencias.GetElemento(item.CODINDICENCIA);

                Item.Titulo = objConceptosIncidencias.NOMBRE;
                Item.Subtitulo = item.ASOCIADAA;
                Item.Linea2 = item.FECHA;
                Item.Linea1 = item.DESCRIPCION;
                // The amount is turned to text with ToString() and no format provider, so the
                // current culture decides its formatting.
                Item.Linea3 = "Importe: " + item.IMPORTE.ToString();

                // usar este campo para guardar el id de la incidencía
                Item.ID = item.IDINCIDENCIA;

                Tabla.Add(Item);
            }

            AdaptadorIncidencias Adaptador = new AdaptadorIncidencias(fragmento, Tabla);
            return Adaptador;
        }

        /// <summary>
        /// Loads the documents attached to the task for the current company and lets
        /// ShUtils.GetAdaptadorGD build the adapter from them.
        /// </summary>
        internal static AdaptadorDocumentos GetAdaptadorDocumentosPorTarea(Activity fragmento, int CodigoTarea)
        {
            List<MelmeVel.Modelo.Salida.GDTareas> lstDocumentos =
                 new List<MelmeVel.Modelo.Salida.GDTareas>();

            MelmeVel.Modelo.Salida.GDTareas objDocumentosAdjuntos =
                new MelmeVel.Modelo.Salida.GDTareas();

            lstDocumentos =
                objDocumentosAdjuntos.GetGDAsociados(CodigoTarea, ShUtils.GetEmpresaActual(nameof(GetAdaptadorDocumentosPorTarea)));

            return ShUtils.GetAdaptadorGD(fragmento, lstDocumentos);
        }

        #region CLASES DE ADAPTADORES
        /// <summary>
        /// Static properties shared by all callers; AdaptadorDocumentos.GetView sets _file and
        /// bitmap and then clears bitmap, so one row's thumbnail passes through here at a time.
        /// </summary>
        public static class App
        {
            public static File _file { get; set; }
            public static File _dir { get; set; }
            public static Bitmap bitmap { get; set; }
        }
        /// <summary>
        /// Stores the given list by reference, so later changes to it show up on the next redraw.
        /// GetItemId returns the position, so ids are not stable when rows are added or removed.
        /// </summary>
        public class AdaptadorServicios : BaseAdapter<TableItem>
        {
            private readonly List<TableItem> items;
            private readonly Activity context;
            public AdaptadorServicios(Activity context, List<TableItem> items)
            {
                this.context = context;
                this.items = items;
            }
            public override long GetItemId(int position) { return position; }
            public override TableItem this[int position] { get { return items[position]; } }
            public override int Count { get { return items.Count; } }
            /// <summary>
            /// Every field and both icons are rewritten on each call, so a reused view shows
            /// nothing left over from the row it held before.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var item = items[position];
                View view = convertView;
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.RowServicios, null);
                }
                view.FindViewById<TextView>(Resource.Id.txtTitulo).Text = item.Titulo;
                view.FindViewById<TextView>(Resource.Id.txtSubtitulo).Text = item.Subtitulo;
                view.FindViewById<TextView>(Resource.Id.txtLinea1).Text = item.Linea1;
                view.FindViewById<TextView>(Resource.Id.txtLinea2).Text = item.Linea2;
                view.FindViewById<TextView>(Resource.Id.txtLinea3).Text = item.Linea3;
                view.FindViewById<ImageView>(Resource.Id.imageViewIconoEstadoServicio).SetImageResource(item.ImageResourceId);
                view.FindViewById<ImageView>(Resource.Id.imageViewGeneral).SetImageResource(item.ImageResourceId2);
                return view;

            }
        }
        /// <summary>
        /// Same pattern as AdaptadorServicios, with a separate row layout and four icons in place
        /// of two.
        /// </summary>
        public class AdaptadorTareas : BaseAdapter<TableItem>
        {
            private readonly List<TableItem> items;
            private readonly Activity context;
            public AdaptadorTareas(Activity context, List<TableItem> items)
            {
                this.context = context;
                this.items = items;
            }
            public override long GetItemId(int position) { return position; }
            public override TableItem this[int position] { get { return items[position]; } }
            public override int Count { get { return items.Count; } }
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var item = items[position];
                View view = convertView;
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.RowTareas, null);
                }
                view.FindViewById<TextView>(Resource.Id.txtTitulo).Text = item.Titulo;
                view.FindViewById<TextView>(Resource.Id.txtSubtitulo).Text = item.Subtitulo;
                view.FindViewById<TextView>(Resource.Id.txtLinea1).Text = item.Linea1;
                view.FindViewById<TextView>(Resource.Id.txtLinea2).Text = item.Linea2;
                view.FindViewById<TextView>(Resource.Id.txtLinea3).Text = item.Linea3;
                view.FindViewById<ImageView>(Resource.Id.imageViewIconoEstadoServicio).SetImageResource(item.ImageResourceId);
                view.FindViewById<ImageView>(Resource.Id.imageViewGeneral1).SetImageResource(item.ImageResourceId2);
                view.FindViewById<ImageView>(Resource.Id.imageViewGeneral2).SetImageResource(item.ImageResourceId3);
                // An item whose ImageResourceId4 was never set gets that property's initial value,
                // so a reused row does not keep the previous row's incident icon.
                view.FindViewById<ImageView>(Resource.Id.imageViewGeneral3).SetImageResource(item.ImageResourceId4);
                return view;
            }
        }
        /// <summary>
        /// Rows show a subtitle, three lines and a thumbnail; Titulo is not displayed.
        /// </summary>
        public class AdaptadorDocumentos : BaseAdapter<TableItem>
        {
            private readonly List<TableItem> items;
            private readonly Activity context;
            public AdaptadorDocumentos(Activity context, List<TableItem> items)
            {
                this.context = context;
                this.items = items;
            }
            public override long GetItemId(int position) { return position; }
            public override TableItem this[int position] { get { return items[position]; } }
            public override int Count { get { return items.Count; } }
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // The thumbnail is loaded from the item path at 50x50 on every call. If loading
                // fails the image view is cleared, so a recycled row's picture does not stay.
                TableItem item = items[position];
                View view = convertView;
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.RowDocumentos, null);
                }
                view.FindViewById<TextView>(Resource.Id.txtSubtitulo).Text = item.Subtitulo;
                view.FindViewById<TextView>(Resource.Id.txtLinea1).Text = item.Linea1;
                view.FindViewById<TextView>(Resource.Id.txtLinea2).Text = item.Linea2;
                view.FindViewById<TextView>(Resource.Id.txtLinea3).Text = item.Linea3;

                try
                {
                    int altura = 50;
                    int anchura = 50;

                    try
                    {
                        // Each call overwrites the shared App._file and App.bitmap.
                        App._file = new Java.IO.File(item.Path);
                        // LoadAndResizeBitmap returns null on any failure and uses a whole-number
                        // sample size, so the size is not exact: a 4000x3000 image gives 3000/50 =
                        // 60 and is decoded at about 66x50 or larger, never cropped to 50x50.
                        App.bitmap = App._file.Path.LoadAndResizeBitmap(anchura, altura);
                    }
                    catch (Exception exCarga)
                    {
                        // Resetting here lets the null check below clear the view instead of
                        // showing the picture of an earlier row.
                        App.bitmap = null;
                        ShUtils.GenerarError(exCarga, 1, "loadBitmap");
                    }

                    if (App.bitmap != null)
                    {
                        view.FindViewById<ImageView>(Resource.Id.imageViewIconoEstadoServicio).SetImageBitmap(App.bitmap);
                        // The shared holder lets go of the bitmap once the view has it.
                        App.bitmap = null;
                    }
                    else
                    {
                        view.FindViewById<ImageView>(Resource.Id.imageViewIconoEstadoServicio).SetImageBitmap(null);
                    }
                }
                catch (Exception ex)
                {
                    // A failure is only logged; the row is still returned with its text filled.
                    ShUtils.GenerarError(ex, 1, "GetView");
                }
                return view;
            }

            /// <summary>
            /// Decodes the image behind a content URI through MediaStore at full size, with no
            /// resizing.
            /// </summary>
            public Bitmap loadBitmap(global::Android.Net.Uri imageUri)
            {
                Bitmap bitmap = Provider.MediaStore.Images.Media.GetBitmap(context.ContentResolver, imageUri);
                return bitmap;
            }
        }
        /// <summary>
        /// Text-only rows; the incident id is on each item's ID, reachable through the indexer.
        /// </summary>
        public class AdaptadorIncidencias : BaseAdapter<TableItem>
        {
            private readonly List<TableItem> items;
            private readonly Activity context;
            public AdaptadorIncidencias(Activity context, List<TableItem> items)
            {
                this.context = context;
                this.items = items;
            }
            public override long GetItemId(int position) { return position; }
            public override TableItem this[int position] { get { return items[position]; } }
            public override int Count { get { return items.Count; } }
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var item = items[position];
                View view = convertView;
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.RowIncidencias, null);
                }

                view.FindViewById<TextView>(Resource.Id.txtTitulo).Text = item.Titulo;
                view.FindViewById<TextView>(Resource.Id.txtSubtitulo).Text = item.Subtitulo;
                view.FindViewById<TextView>(Resource.Id.txtLinea1).Text = item.Linea1;
                view.FindViewById<TextView>(Resource.Id.txtLinea2).Text = item.Linea2;
                view.FindViewById<TextView>(Resource.Id.txtLinea3).Text = item.Linea3;

                return view;
            }
        }
        #endregion
    }
}
