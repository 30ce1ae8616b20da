/*
 * Opens a checking form for one task in a web view. OnCreate loads the task given by the
 * CodigoTarea extra, along with its service, and builds CheckingParametros. It then asks
 * ShUtils.ObtenerIdChecking for a token and a checking id. On success it fills the placeholders of
 * the checking URL, stores the id on the task and loads the page; otherwise it shows the status of
 * the last checking response.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using MelmeVel.Clases;
using MelmeVel.Modelo.Entrada;
using MelmeVel.Modelo.Salida;
using RestSharp;

namespace MelmeVel.Pantallas
{
    /// <summary>
    /// NoHistory keeps this activity out of the back stack once the user leaves it.
    /// </summary>
    [Activity(Label = "Checking", Theme = "@style/MyTheme.Splash", NoHistory = true)]
    public class webCheckinMain : Activity
    {
        private WebView web_view;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            bool BrowserApp = false;

            base.OnCreate(savedInstanceState);
            if (BrowserApp == false)
            {
                int CodigoTarea = Convert.ToInt32(Intent.GetStringExtra("CodigoTarea"));

                TAREA objTarea = new TAREA();
                SERVICIO objServicio = new SERVICIO();

                objTarea = objTarea.GetTarea(CodigoTarea);
                objServicio = objServicio.GetServicio(objTarea.idServicio);



                CheckingParametros objParametros = new CheckingParametros()
                {
                    GuidPlantilla = objTarea.GuidPlantilla,
                    KeySubEmpresa = ShUtils.GetKeySubEmpresa(),
                    Paso = objTarea.IDCHECKING
                };


                // Carga o Descarga
                if (objTarea.CODCAR == 0)
                {
                    // A CODCAR of 0 falls back to the service's CODIGOCARGA; any other value is
                    // used as it is.
                    objParametros.ServicioId = objServicio.CODIGOCARGA;
                }
                else
                {
                    objParametros.ServicioId = objTarea.CODCAR;
                }

                objParametros.PortavehiculosCodigo = objTarea.IDLINEACARGA;
                objParametros.CodigoPedido = objServicio.CODIGOPEDIDO;



                // Any stored checking id above 0 is sent as step 1, e.g. IDCHECKING 57 gives Paso
                // 1; 0 or a negative value passes unchanged.
                if (objParametros.Paso > 0)
                {
                    objParametros.Paso = 1;
                }



                CheckingRespuesta objRespuesta = ShUtils.ObtenerIdChecking(objParametros);

                if (objRespuesta != null)
                {
                    string sUrl = Keys.URL_ServicioChecking;
                    // Each placeholder is replaced wherever it occurs; a placeholder missing from
                    // the template leaves the string untouched.
                    sUrl = sUrl.Replace("@TOKEN", objRespuesta.Token);
                    sUrl = sUrl.Replace("@PLANTILLA", objParametros.GuidPlantilla);
                    sUrl = sUrl.Replace("@SERVICIO", objParametros.ServicioId.ToString());
                    sUrl = sUrl.Replace("@PORTAVEHICULOSCODIGO", objParametros.PortavehiculosCodigo.ToString());
                    sUrl = sUrl.Replace("@CODIGOSUBEMPRESA", ShUtils.GetCodigoSubEmpresa());
                    sUrl = sUrl.Replace("@IDCHECKING", objRespuesta.IdChecking + "");

                    // The returned id is saved on the task, so after a positive id a later open of
                    // the same task sends Paso 1.
                    objTarea.IDCHECKING = objRespuesta.IdChecking;
                    objTarea.UpdateDatos(objTarea);

                    SetContentView(Resource.Layout.webview);
                    web_view = FindViewById<WebView>(Resource.Id.webview);
                    // webChecking loads followed links inside this same view, and JavaScript is
                    // enabled for the loaded page.
                    web_view.SetWebViewClient(new webChecking());
                    web_view.SetWebChromeClient(new WebChromeClient());
                    web_view.Settings.JavaScriptEnabled = true;
                    web_view.LoadUrl(sUrl);
                }
                else
                {
                    IRestResponse response = ShUtils.RespuestaUltimoChecking();
                    ShUtils.MostrarMensaje(this, "Error", response.StatusDescription, Android.Widget.ToastLength.Long);
                }
            }

        }

        void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            e.ToString();
        }

    }
}
