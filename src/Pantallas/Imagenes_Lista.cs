/*
 * Lists the images filed against one task and lets the user view, delete or add them. Adding, by
 * camera or from the gallery, first shows a type dialog. Its Dismissed handler stores the chosen
 * type code in IndiceGD and gets the picture through the media plugin, and GuardarFoto then saves
 * it with that type. A list click stores IndiceSeleccionado and enables the zoom and delete icons,
 * while a long click opens Imagenes_zoom at once. After each change RefrescarImagenes rebuilds the
 * adapter and clears the selection, and the nested static App class shares the picture folder and
 * target file across instances.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using RestSharp;
using System;
using Plugin.Media;
using static MelmeVel.Clases.Negocios;
using System.Collections.Generic;
using Android.Provider;
using Android.Content.PM;

namespace MelmeVel.Pantallas
{
    [Activity(Label = "Datos Imagenes")]
    public class Imagenes_Lista : Activity
    {
        private Android.Widget.ListView listView;
        
        private Adaptadores.AdaptadorDocumentos ListAdapterRejilla;
        /// <summary>
        /// Replaced in OnCreate by the task code from the intent; a missing extra gives 0.
        /// </summary>
        private int CodigoTarea = 1;




        //Entidades existentes
        private int IndiceSeleccionado = -1;
        /// <summary>
        /// Type code picked in the dialog. Each add or edit flow resets it to -1 before showing the
        /// dialog, and GuardarFoto looks the type up from it.
        /// </summary>
        private int IndiceGD = -1;

        private readonly Modelo.Salida.GDTareas objDocumentosTareas = new Modelo.Salida.GDTareas();
        private Modelo.Salida.TipoGd objTiposGd = new Modelo.Salida.TipoGd();

        public static readonly int PickImageId = 1000;
        /// <summary>
        /// Request code that RealizarFoto passes to StartActivityForResult for the camera intent.
        /// </summary>
        public static readonly int TakePhoto = 0;

        private Android.Widget.ImageView btEditar;
        private Android.Widget.ImageView btEliminar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            int ie = 0;

            // Runs outside the try, so only the screen setup below is covered by the catch.
            base.OnCreate(savedInstanceState);

            try
            {
                ShUtils.QuitarBarraTitulo(this);

                // Create your application here
                CodigoTarea = Convert.ToInt32(Intent.GetStringExtra("CodigoTarea"));

                SetContentView(Resource.Layout.Imagenes_Lista);
                ShUtils.ConfiguraTitulo(this, "Documentos");

                // The picture folder is made only when some app answers the image-capture intent.
                if (IsThereAnAppToTakePictures())
                {

                    CreateDirectoryForPictures();

                }


                var btHacerFoto = FindViewById<Android.Widget.ImageButton>(Resource.Id.btFotografiar);

                var btSelecFoto = FindViewById<Android.Widget.ImageButton>(Resource.Id.btSeleccFoto);

                var btAtras = FindViewById<Android.Widget.ImageView>(Resource.Id.imagenes_Lista_btAtras);

                btEditar = FindViewById<Android.Widget.ImageView>(Resource.Id.imagenes_Lista_btEditar);

                btEliminar = FindViewById<Android.Widget.ImageView>(Resource.Id.imagenes_Lista_btEliminar);

                listView = FindViewById<Android.Widget.ListView>(Resource.Id.Imagenes_Lista_ListView01);


                btAtras.Click += btAtras_Click;

                btHacerFoto.Click += HacerFoto;

                btSelecFoto.Click += SeleccionarFoto;

                // Lets the list raise ItemLongClick, which opens the zoom screen without a prior
                // selection.
                listView.LongClickable = true;

                listView.ItemClick += listView_ItemClick;

                listView.ItemLongClick += ListView_ItemLongClick;

                // The edit icon opens the zoom screen for the selected image, through
                // btzoom_click.
                btEditar.Click += btzoom_click;

                btEliminar.Click += btEliminar_Click;

                // Both icons stay disabled until a list click stores a position in
                // IndiceSeleccionado.
                ShUtils.ActivarDesactivarBotones(btEditar, false);

                ShUtils.ActivarDesactivarBotones(btEliminar, false);

                listView.SetSelector(Resource.Color.orange_claro_transparente_75);

                RefrescarImagenes();
            }

            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, ie, "OnCreate");
            }
        }

        private void ListView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // -1 marks a press that hit no valid item.
            if (e.Position == -1) return;

            // The extras map Subtitulo to Titulo, Linea1 to Fecha and Linea2 to Transferido, and
            // Imagenes_zoom reads these keys into its three labels.
            TableItem documento = ListAdapterRejilla[e.Position];

            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(Imagenes_zoom));

            intent.PutExtra("Path", documento.Path);

            intent.PutExtra("Titulo", documento.Subtitulo);

            intent.PutExtra("Fecha", documento.Linea1);

            intent.PutExtra("Transferido", documento.Linea2);

            this.StartActivity(intent);
        }

        private void btEliminar_Click(object sender, EventArgs e)
        {
            try
            {
                if (IndiceSeleccionado != -1)
                {
                    // IndiceSeleccionado indexes the current adapter: each refresh clears it and
                    // disables the buttons until another item is clicked.
                    Clases.Negocios.ImagenesEliminar(ListAdapterRejilla[IndiceSeleccionado].ID);
                    ShUtils.MostrarMensaje(this, "Imagen eliminada");
                    RefrescarImagenes();
                    ShUtils.ActivarDesactivarBotones(btEditar, false);
                    // RefrescarImagenes has already reset IndiceSeleccionado and both buttons.
                    ShUtils.ActivarDesactivarBotones(btEliminar, false);
                }
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "eliminar");
            }
        }

        private void btzoom_click(object sender, EventArgs e)
        {
            // Without a selection the icon does nothing.
            if (IndiceSeleccionado < 0) return;

            TableItem documento = ListAdapterRejilla[IndiceSeleccionado];

            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(Imagenes_zoom));

            intent.PutExtra("Path", documento.Path);

            intent.PutExtra("Titulo", documento.Subtitulo);

            intent.PutExtra("Fecha", documento.Linea1);

            intent.PutExtra("Transferido", documento.Linea2);

            this.StartActivity(intent);
        }

        private void btEditar_Click(object sender, EventArgs e)
        {
            if (IndiceSeleccionado != -1)
            {
                var elemento = ListAdapterRejilla[IndiceSeleccionado];
                // Follows the same dialog flow as the add handlers, but the choice changes the
                // type of the selected existing image instead of adding one.
                IndiceGD = -1;
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                Imagenes_SeleccionGD SeleccionGD = new Imagenes_SeleccionGD();

                SeleccionGD.SetStyle(DialogFragmentStyle.NoTitle, 0);
                SeleccionGD.Show(transaction, "Clase GD");
                // Clears earlier Dismissed subscribers by name before the handler below is added.
                ShUtils.ClearEventInvocations(SeleccionGD, "Dismissed");

                SeleccionGD.Dismissed += delegate (object s, Imagenes_SeleccionGD.DialogEventArgs ee)
                {
                    // Convert.ToInt32 turns a null ValorRetorno into 0, so a dialog closed with no
                    // choice looks up type code 0; a code with no type changes nothing.
                    objTiposGd = new Modelo.Salida.TipoGd().GetPorCodigo(Convert.ToInt32(ee.ValorRetorno), ShUtils.GetEmpresaActual("btEditar_Click"));
                    if (objTiposGd == null) return;
                    // Called with false, the image's ID and an empty path, where GuardarFoto
                    // passes true, an empty ID and the file path.
                    Clases.Negocios.ImagenesGDCrearoModificar(false, Convert.ToString(elemento.ID), "", ShUtils.GetEmpresaActual("btEditar_Click"),CodigoTarea, objTiposGd);
                    ShUtils.MostrarMensaje(this, "cambios realizados");
                    RefrescarImagenes();
                };
            }
        }

        private void btAtras_Click(object sender, EventArgs e)
        {
            this.Finish();
        }

        private async void HacerFoto(object sender, EventArgs e)
        {
            // Cleared so that a type from an earlier dialog is not carried into this one.
            IndiceGD = -1;
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            Imagenes_SeleccionGD SeleccionGD = new Imagenes_SeleccionGD();

            SeleccionGD.SetStyle(DialogFragmentStyle.NoTitle, 0);
            // Show commits the dialog asynchronously, so subscribing to Dismissed right after it
            // still happens before the user can close the dialog.
            SeleccionGD.Show(transaction, "Clase GD");

            // Camera capture starts only after the type dialog closes. The button stays disabled
            // while the capture runs and is enabled again when it ends, saved or not.
            SeleccionGD.Dismissed += async delegate (object s, Imagenes_SeleccionGD.DialogEventArgs ee) {
                // Looked up again because the button is not kept in a field.
                var btHacerFoto = FindViewById<Android.Widget.ImageButton>(Resource.Id.btFotografiar);
                
                if (btHacerFoto != null)
                {
                    btHacerFoto.Enabled = false;
                }

                // RealizarFotografia catches its own exceptions, so the button is enabled again
                // afterward.
                await RealizarFotografia(ee);

                if (btHacerFoto != null) btHacerFoto.Enabled = true;
            };

        }

        private async System.Threading.Tasks.Task RealizarFotografia(Imagenes_SeleccionGD.DialogEventArgs ee)
        {
            try
            {
                
                var Ruta = "";
                // An empty dialog result cancels the capture.
                if (!string.IsNullOrWhiteSpace(ee?.ValorRetorno))
                {
                    // Non-numeric text throws FormatException, which the catch below logs.
                    IndiceGD = Convert.ToInt32(ee.ValorRetorno);
                    // Capture also requires gallery picking to be supported; if either check
                    // fails, nothing is taken or saved.
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsPickPhotoSupported) return;
                    var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                        Directory = "Fotos",
                        Name = $"zalsatec_{Guid.NewGuid()}.jpg"
                    });
                    // The plugin returns null when the user leaves the camera without a photo.
                    if (file == null)return;
                    file.GetStream();
                    Ruta = file.Path;
                    file.Dispose();

                    // GuardarFoto reads the type code set above from IndiceGD.
                    GuardarFoto(Ruta);

                }
            }
            catch (Exception ex)
            {
                ShUtils.GenerarInformacion("HResult: " + ex.HResult + " - " +
                    "Exception: " + ex.Message + " - " +
                    "Inner Exception: " + ex.InnerException?.Message + " - " +
                    "Source: " + ex.Source + " - " +
                    "Stack Trace: " + ex.StackTrace, 0, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
        }

        private async void SeleccionarFoto(object sender, EventArgs e)
        {
            IndiceGD = -1;
            var Ruta = "";
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            Imagenes_SeleccionGD SeleccionGD = new Imagenes_SeleccionGD();

            SeleccionGD.SetStyle(DialogFragmentStyle.NoTitle, 0);
            SeleccionGD.Show(transaction, "Clase GD");

            // Each click builds a new dialog, so this is its only Dismissed handler.
            SeleccionGD.Dismissed += async delegate (object s, Imagenes_SeleccionGD.DialogEventArgs ee) {
                // Unlike RealizarFotografia, an empty result here is not ignored: it becomes 0,
                // and an unparsable one throws inside the async handler. Picking needs no camera.
                IndiceGD = Convert.ToInt32(ee.ValorRetorno);
                if (!CrossMedia.Current.IsPickPhotoSupported) return;
                var file = await CrossMedia.Current.PickPhotoAsync();
                // Null when the user leaves the gallery without picking.
                if (file == null) return;
                    file.GetStream();
                Ruta = file.Path;
                file.Dispose();

                GuardarFoto(Ruta);
            };
        }

        private void GuardarFoto(string Ruta)
        {
            // A blank path saves nothing.
            if (!string.IsNullOrWhiteSpace(Ruta))
            {
                // Looked up from IndiceGD, so the flow that opened the dialog must set it first.
                objTiposGd = new Modelo.Salida.TipoGd().GetPorCodigo(IndiceGD, ShUtils.GetEmpresaActual("GuardarFoto"));
                var codigoEmpresa = ShUtils.GetEmpresaActual("GuardarFoto");
                // If the code matches no type or no current company is set, the picture is not
                // recorded and no message is shown.
                if (objTiposGd != null && !string.IsNullOrWhiteSpace(codigoEmpresa))
                {
                    // The record is filed under CodigoTarea with the looked-up type, and the
                    // refresh below shows it in the list.
                    Clases.Negocios.ImagenesGDCrearoModificar(true, "", Ruta, codigoEmpresa, CodigoTarea, objTiposGd);
                    ShUtils.MostrarMensaje(this, "imagen creada");
                    RefrescarImagenes();
                }
            }
        }

        private void CreateDirectoryForPictures()
        {
            try
            {
                // Creates the shared Pictures/ZalsatecWap folder that RealizarFoto writes into;
                // App._dir stays null if this step never runs.
                App._dir = new Java.IO.File(
                Android.OS.Environment.GetExternalStoragePublicDirectory(
                    Android.OS.Environment.DirectoryPictures), "ZalsatecWap");
                if (!App._dir.Exists())
                {
                    App._dir.Mkdirs();
                }
            }
            catch (Exception ee)
            {
                ShUtils.GenerarError(ee, 1, "CreateDirectoryForPictures");
            }
        }

        private bool IsThereAnAppToTakePictures()
        {
            // MatchDefaultOnly counts only activities that accept the intent through the default
            // category, which are the ones StartActivity could launch.
            var intent = new Android.Content.Intent(MediaStore.ActionImageCapture);
            IList<ResolveInfo> availableActivities =
                PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        private void RealizarFoto(object sender, EventArgs eventArgs)
        {

            IndiceGD = -1;
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            Imagenes_SeleccionGD SeleccionGD = new Imagenes_SeleccionGD();
            // Unlike the other flows, this dialog keeps the default style and uses the tag cierre.
            SeleccionGD.Show(transaction, "cierre");
            ShUtils.ClearEventInvocations(SeleccionGD, "Dismissed");

            SeleccionGD.Dismissed += delegate (object s, Imagenes_SeleccionGD.DialogEventArgs e)
            {
                // A null ValorRetorno becomes 0 here; unlike RealizarFotografia, an empty choice
                // still opens the camera.
                IndiceGD = Convert.ToInt32(e.ValorRetorno);


                var intent = new Android.Content.Intent(MediaStore.ActionImageCapture);
                // Kept in the static App class, which outlives this activity instance for as long
                // as the process lives, so the target file survives the activity being recreated
                // while the camera runs.
                App._file = new Java.IO.File(App._dir, $"zalsatec_{Guid.NewGuid()}.jpg");
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(App._file));
                // The result comes back to this activity with request code TakePhoto, which is 0.
                StartActivityForResult(intent, TakePhoto);
            };
            

        }

        /// <summary>
        /// Replaces the adapter with a fresh query for the task, clears the selection with its edit
        /// and delete buttons, since its position may name another image now, and enables the
        /// photo button again.
        /// The forced GC.Collect runs even on failure, to release bitmaps held by the old adapter.
        /// </summary>
        private void RefrescarImagenes()
        {
            try
            {
                // Queried for CodigoTarea, so images filed under other tasks do not appear.
                ListAdapterRejilla = Adaptadores.GetAdaptadorDocumentosPorTarea(this, CodigoTarea);

                listView.Adapter = ListAdapterRejilla;
                IndiceSeleccionado = -1;
                ShUtils.ActivarDesactivarBotones(btEditar, false);
                ShUtils.ActivarDesactivarBotones(btEliminar, false);
                var btHacerFoto = FindViewById<Android.Widget.ImageButton>(Resource.Id.btFotografiar);
                if (btHacerFoto != null)
                {
                    btHacerFoto.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "Refrescar imagenes");
            }
            finally
            {
                GC.Collect();
            }
        }
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Stored as an index into the current adapter, which the delete and zoom buttons read.
            IndiceSeleccionado = e.Position;
            ShUtils.ActivarDesactivarBotones(btEditar, true);
            ShUtils.ActivarDesactivarBotones(btEliminar, true);
        }

        /// <summary>
        /// Static fields shared by every instance of the activity and kept for the life of the
        /// process; _dir is set by CreateDirectoryForPictures and _file by RealizarFoto.
        /// </summary>
        public static class App
        {
            public static Java.IO.File _file;
            public static Java.IO.File _dir;
            public static Bitmap bitmap;
        }
    }
}
