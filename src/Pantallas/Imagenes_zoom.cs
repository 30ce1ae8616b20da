/*
 * Shows one image scaled to the screen, together with the title, date and transfer text that
 * Imagenes_Lista passes in the intent under the keys Path, Titulo, Fecha and Transferido; the
 * button closes the screen.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RestSharp;
using System;
using Java.Net;
using Java.IO;
using static MelmeVel.Clases.Negocios;

namespace MelmeVel.Pantallas
{
    [Activity(Label = "Imagenes_zoom")]
    public class Imagenes_zoom : Activity
    {

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Android.Graphics.Bitmap bitmap;
            ShUtils.QuitarBarraTitulo(this);

            base.OnCreate(savedInstanceState);
            var Path = Intent.GetStringExtra("Path");

            // Create your application here
            SetContentView(Resource.Layout.Imagenes_zoom);
            ShUtils.ConfiguraTitulo(this, "Zoom");

            var file = new Java.IO.File(Path);

             // Reads the size first and decodes sampled down so the longer side fits the screen's
             // height; DecodeFile returns null when the path is missing or unreadable, and that
             // leaves the image view empty.
             var opciones = new Android.Graphics.BitmapFactory.Options { InJustDecodeBounds = true };
             Android.Graphics.BitmapFactory.DecodeFile(Path, opciones);
             // For example, a 4000 by 3000 photo on a screen 1920 pixels high gives 4000 / 1920 =
             // 2, so it decodes at 2000 by 1500. A picture whose longer side is under the screen
             // height gives 0, which BitmapFactory treats as 1.
             opciones.InSampleSize = Math.Max(opciones.OutWidth, opciones.OutHeight) / Resources.DisplayMetrics.HeightPixels;
             opciones.InJustDecodeBounds = false;
             bitmap = Android.Graphics.BitmapFactory.DecodeFile(Path, opciones);

            var imgImagen = FindViewById<ImageView>(Resource.Id.Imagenes_Zoom_Imagen);

            imgImagen.SetImageBitmap(bitmap);

            var txtTitulo = FindViewById<TextView>(Resource.Id.Imagenes_Zoom_Titulo);

            txtTitulo.Text = Intent.GetStringExtra("Titulo");

            var txtFecha = FindViewById<TextView>(Resource.Id.Imagenes_Zoom_Fecha);

            txtFecha.Text = Intent.GetStringExtra("Fecha");

            var txtTransferido = FindViewById<TextView>(Resource.Id.Imagenes_Zoom_Transferido);

            txtTransferido.Text = Intent.GetStringExtra("Transferido");

            var btSalir = FindViewById<Button>(Resource.Id.Imagenes_Zoom_btContinuar);

            btSalir.Click += btSalir_Click;

            // Drops only the local reference; the image view keeps the bitmap it was given.
            bitmap = null;

        }

        private void btSalir_Click(object sender, EventArgs e)
        {
            // Finishing returns to the screen that started this one.
            Finish();
        }
    }
}
