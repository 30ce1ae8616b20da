/*
 * Shows an information screen with the app version in its title, two buttons that open external
 * web pages through view intents, and a long press on the header that pops up a summary of the
 * current company, user and stored WAP parameters. OnCreate wires all three handlers after loading
 * the layout, since the views only exist once the layout is set. A separate permission routine
 * runs five checks from Permisos and reports the combined outcome as a message.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using System;
using MelmeVel.Clases;
using System.Diagnostics;
using Android.Views;
using Android.Content;
using Android.Webkit;
using Android.Graphics;
using Android.Support.V4.Widget;
using RestSharp;
using Android.Net;
using Newtonsoft.Json;

namespace MelmeVel.Pantallas
{
    /// <summary>
    /// Pantalla de la información de la aplicación.
    /// </summary>
    [Activity(Label = "About Dravinix Software")]
    public class AboutAlrator : Android.App.Activity
    {

        /// <summary>
        /// Activación de la pantalla
        /// </summary>
        /// <param name="savedInstanceState">Bundle with saved state</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            //Contexto
            ShUtils.QuitarBarraTitulo(this);
            // The application context supplies the package manager used to read this package's own
            // version data.
            var contexto = this.ApplicationContext;
            
            // VersionName is the readable version string and VersionCode the integer code; both
            // come from the installed package info, requested with no flags.
            var versionName = contexto.PackageManager.GetPackageInfo(contexto.PackageName, 0).VersionName;
            var versionNumber = contexto.PackageManager.GetPackageInfo(contexto.PackageName, 0).VersionCode;

            
            // The layout must be set before FindViewById, otherwise the lookups below return null
            // and subscribing to their events throws.
            SetContentView(Resource.Layout.AboutDravinix);

            //Pantalla
            base.OnCreate(savedInstanceState);
            Button btweb = FindViewById<Button>(Resource.Id.btweb);
            Button BtActualizar = FindViewById<Button>(Resource.Id.BtActualizar);
            TextView txtCabecera = FindViewById<TextView>(Resource.Id.txtcabecera);


            btweb.Click += Btweb_Click;
            BtActualizar.Click += BtActualizar_Click;
            // A long press on the header, not a normal tap, is what reveals the parameter summary.
            txtCabecera.LongClick += TxtCabecera_LongClick;


            // Example: code 12 and name "2.3" give "melmeVel Ver.12.2.3".
            ShUtils.ConfiguraTitulo(this, "melmeVel Ver." + versionNumber + "." + versionName);
            

        }

        /// <summary>
        /// Builds one newline-terminated line per value, concatenating the strings in order, and
        /// shows the whole text in a single long message.
        /// </summary>
        private void TxtCabecera_LongClick(object sender, View.LongClickEventArgs e)
        {
            string mensaje = "";
            mensaje = mensaje + "Empresa = " + ShUtils.GetEmpresaActual("TxtCabecera_LongClick") + "\n";
            mensaje=mensaje+"SubEmpresa = " + ShUtils.GetCodigoSubEmpresa() + "\n";
            mensaje = mensaje + "Usuario validado = " + ShUtils.GetDatosUsuarioValidado() + "\n";

            mensaje = mensaje + "Checking = " + ShUtils.GetParametroBooleano(ShUtils.EnParametrosWap.CheckingActivo).ToString() + "\n";

            mensaje = mensaje + "MovilData Activo = " + ShUtils.GetParametroBooleano(ShUtils.EnParametrosWap.MovilDataActivo).ToString() + "\n"; 
            mensaje = mensaje + "Carta Porte Activo = " + ShUtils.GetParametroBooleano(ShUtils.EnParametrosWap.CartaPorteGruas).ToString() + "\n";
            string apikey = ShUtils.GetParametroCadena(ShUtils.EnParametrosWap.MovilDataActivo);
            // Only the first ten characters are kept: a 25-character value shows its first 10,
            // while shorter values, including an empty one, are shown whole.
            if (apikey.Length > 10) { apikey = apikey.Substring(0, 10); }
            
            mensaje = mensaje + "MovilData Apikey (10) = " + apikey + "\n";



     
            // Tester mode is checked against this activity and reported as SI or NO.
            if (ShUtils.ComprobarModoTester(this)) { mensaje = mensaje + "Modo Tester = SI \n"; } else { mensaje = mensaje + "Modo Tester = NO \n"; }

            // The base URL from Keys ends the summary on its own line, without a label.
            mensaje = mensaje + " " + Keys.URLBASE + " \n";

          





            ShUtils.MostrarMensaje(this, "Parámetros Wap,", mensaje, ToastLength.Long);


        }

        /// <summary>
        /// Reports success only if all five checks pass; the &amp;&amp; chain stops at the first
        /// failing check, so later checks are not run. Any exception thrown by Permisos is caught
        /// and its message is shown instead of either result.
        /// </summary>
        void ComprobarPermisos()
        {
            try
            {

                bool permisos = false;
                Permisos comprobarpermisos = new Permisos(this);
                if (comprobarpermisos.ComprobarPermisosGpsDatos()&&
                    comprobarpermisos.ComprobarPermisosGpsWifi() &&
                    comprobarpermisos.ComprobarPermisoCamara() &&
                    comprobarpermisos.ComprobarPermisoEscritura() &&
                    comprobarpermisos.ComprobarPermisoLectura()
                    ) { permisos = true; }


                if (permisos)
                {
                    ShUtils.MostrarMensaje(this, "Permisos concedidos");

                }
                else
                {
                    ShUtils.MostrarMensaje(this, "Permisos no completados");

                }
            }
            catch (Exception ex)
            {

                ShUtils.MostrarMensaje(this, ex.Message);
            }
        }

                

        private void BtActualizar_Click(object sender, EventArgs e)
        {


            // A generic view intent opens the store listing, leaving the choice of handling app to
            // the system.
            Android.Net.Uri uri = Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=ags.melmevel.dravinix&hl=es");
            Intent intent = new Intent(Intent.ActionView, uri);
            this.StartActivity(intent);




        }

        private void Btweb_Click(object sender, EventArgs e)
        {
           // Opens the web page in whichever app handles view intents for http addresses.
           Android.Net.Uri uri = Android.Net.Uri.Parse("http://www.vendor.example/soluciones.php?view=mm");
            Intent intent = new Intent(Intent.ActionView, uri);
            this.StartActivity(intent);

           



        }




    }
}
