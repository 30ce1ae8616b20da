/*
 * Lists the incidents of one task and lets the user create, edit or delete them. OnCreate reads
 * the task code from the intent, fills the list through CargarLista and wires the buttons. Edit
 * and delete stay disabled until a row is tapped, which stores that row's item ID in
 * CodigoIncidencia. Create and edit open Incidencias_Detalle and reload the list when it raises
 * Dismissed. Delete asks for confirmation in a MessageBox and, on OK, removes the stored incident,
 * reloads, and disables edit and delete again.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using static MelmeVel.Adaptadores;
using MelmeVel.Clases;
using MelmeVel.Modelo.Salida;
using System;


namespace MelmeVel.Pantallas {
    [Activity(Label = "Incidencias_Lista")]
    public class Incidencias_Lista : Activity
    {
        #region Controles
        ListView listView;
        ImageButton btCrearNueva;
        ImageButton btEditar;
        ImageButton btEliminar;
        /// <summary>
        /// Rebuilt by CargarLista and indexed by row position to get that row's TableItem.
        /// </summary>
        AdaptadorIncidencias ListAdapterRejilla;


        int CodigoTarea = -1;
        /// <summary>
        /// -1 until a row is tapped, then the tapped row's item ID, not its position. Reloading the
        /// list leaves it unchanged.
        /// </summary>
        int CodigoIncidencia = -1;

        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ShUtils.QuitarBarraTitulo(this);

            /*Cargar Diseño Pantalla*/
            SetContentView(Resource.Layout.Incidencias_Lista);

            /*Cargar Titulos de Pantalla*/
            ShUtils.ConfiguraTitulo(this, "Incidencias");


            // A missing extra gives 0, because Convert.ToInt32 returns 0 for a null string; a
            // non-numeric extra throws.
            CodigoTarea = Convert.ToInt32(Intent.GetStringExtra("CodigoTarea"));

            listView = FindViewById<ListView>(Resource.Id.listview);

            listView.ItemClick += listView_ItemClick;
            listView.ItemLongClick += listView_ItemLongClick;

            //Cargar todas las incidencias de la tarea
            CargarLista();

            //Botones de Acción
            FindViewById<ImageView>(Resource.Id.Atras).Click += btAtras_Click; 

            btCrearNueva = FindViewById<ImageButton>(Resource.Id.DetalleIncidenciasbtCrearIncidencia);
            btCrearNueva.Click += btCrearNueva_Click;

            btEliminar = FindViewById<ImageButton>(Resource.Id.DetalleIncidenciasbtEliminarIncidencia);
            btEliminar.Click += btEliminar_Click;

            btEditar = FindViewById<ImageButton>(Resource.Id.DetalleIncidenciasbtEditarIncidencia);
            btEditar.Click += btEditar_Click;

            // Disabled until a row is selected, so CodigoIncidencia holds a real ID whenever these
            // buttons act.
            ShUtils.ActivarDesactivarBotones(btEditar, false);
            ShUtils.ActivarDesactivarBotones(btEliminar, false);

            //Para poner el select del row
            listView.SetSelector(Resource.Drawable.row_selected);
        }

        void CargarLista()
        {
            // The old adapter is detached before a new one is built from the current data of
            // CodigoTarea; the selection state is not touched here.
            ListAdapterRejilla = null;
            listView.Adapter = null;
            ListAdapterRejilla = Adaptadores.GetAdaptadorIncidencias(this, CodigoTarea);
            this.listView.Adapter = ListAdapterRejilla;
        }

        void btEditar_Click(object sender, EventArgs e)
        {
            AccionIncidencia(false);
        }

        void btEliminar_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens when no row has been selected.
                if (CodigoIncidencia != -1)
                {
                    var transaction = FragmentManager.BeginTransaction();

                    MessageBox dialog = new MessageBox("Eliminar", "¿Desea eliminar esta incidencia?");
                    dialog.SetStyle(DialogFragmentStyle.NoTitle, 0);
                    dialog.Show(transaction, "Incidencia.");
                    // Only the DismissedOK handler attached below runs. Confirming with no handler
                    // attached only closes the dialog.
                    ShUtils.ClearEventInvocations(dialog, "DismissedOK");

                    // The incident is read again by ID when the user confirms; if it no longer
                    // exists, the handler does nothing.
                    dialog.DismissedOK += delegate (object s, MessageBox.DialogEventArgs ee)
                    {
                        Incidencias objIncidencia = new Incidencias();
                        objIncidencia = objIncidencia.GetINCIDENCIA(CodigoIncidencia);
                        if (objIncidencia != null)
                        {
                            //Eliminar la incidencia.
                            Clases.Negocios.IncidenciasEliminar(objIncidencia);
                            ShUtils.MostrarMensaje(this, "Incidencia eliminada");
                            CargarLista();
                            // The deleted row is gone, so edit and delete stay disabled until
                            // another row is tapped.
                            ShUtils.ActivarDesactivarBotones(btEditar, false);
                            ShUtils.ActivarDesactivarBotones(btEliminar, false);
                        }
                    };
                }
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "eliminar");
            }
        }


        void btCrearNueva_Click(object sender, EventArgs e)
        {
            AccionIncidencia(true);
        }

        /*Abrir página Detalle Incidencia*/
        public void AccionIncidencia(bool Nuevo) {
            // Edit mode sends the selected ID with "N". Create sends "0" with "S", which
            // Incidencias_Detalle treats as new without parsing the code.
            string CabeceraNuevo = "N";
            string CabeceraCodigo = CodigoIncidencia.ToString();

            if (Nuevo)
            {
                CabeceraNuevo = "S";
                CabeceraCodigo = "0";
            }
           

            Bundle args = new Bundle();
            args.PutString("CodigoTarea", CodigoTarea.ToString());
            args.PutString("CodigoIncidencia", CabeceraCodigo);
            args.PutString("Nuevo", CabeceraNuevo);

            var transaction = FragmentManager.BeginTransaction();
            Incidencias_Detalle dialog = new Incidencias_Detalle();
            dialog.SetStyle(DialogFragmentStyle.NoTitle, 0);
            dialog.Arguments = args;
            dialog.Show(transaction, "Incidencia.");
            // Only Accept in the detail dialog raises Dismissed, so the list reloads after Accept
            // but not after Cancel.
            ShUtils.ClearEventInvocations(dialog, "Dismissed");

            dialog.Dismissed += delegate (object s, Incidencias_Detalle.DialogEventArgs ee)
            {
                CargarLista();
            };

        }




        #region Eventos
        void listView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                CodigoIncidencia = e.Position;
                TableItem item = ListAdapterRejilla[e.Position];
                // The item ID, not the row position, is what edit and delete pass on.
                CodigoIncidencia = item.ID;
                EjecutarSeleccion();
                // A long press selects the row and opens it for editing in one step.
                AccionIncidencia(false);
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "listView_ItemLongClick");
            }
        }

        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            CodigoIncidencia = e.Position;
            TableItem item = ListAdapterRejilla[e.Position];
            CodigoIncidencia = item.ID;
            EjecutarSeleccion();
        }

        private void btAtras_Click(object sender, EventArgs e)
        {
            this.Finish();
        }

        #endregion


        /// <summary>
        /// Called after every row tap to enable the actions that need a selected incident.
        /// </summary>
        void EjecutarSeleccion()
        {
            ShUtils.ActivarDesactivarBotones(btEditar, true);
            ShUtils.ActivarDesactivarBotones(btEliminar, true);
        }


    }
}
