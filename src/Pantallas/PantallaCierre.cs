/*
 * Dialog that inflates the bloqueo layout with two buttons, each of which raises the closing event
 * and kills the app process. The close button also logs out on the server and deletes the stored
 * UltimoUsuario rows first. Logout builds a token request from the active user's web record and
 * POSTs it as JSON synchronously. It logs the outcome and never rethrows, so the caller always
 * goes on to delete and exit.
 */
using System;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using RestSharp;
using MelmeVel.Clases;
using MelmeVel.Modelo.Entrada;
using MelmeVel.Modelo.Salida;
using Newtonsoft.Json;

namespace MelmeVel.Pantallas
{


    public class PantallaCierre : Android.App.DialogFragment
    {
        public void Logout()
        {
            try
            {
                UltimoUsuario usuario = new UltimoUsuario();
                UsuarioWeb userWeb = new UsuarioWeb();
                usuario = usuario.GetUsuarioActivo();
                // The web record is found by the active user's idUsuarioWeb; its domain and token
                // make up the request body.
                userWeb = userWeb.GetUsuario(usuario.idUsuarioWeb);

                prLoginToken model = new prLoginToken();
                model.KEYSUBEMPRESA = userWeb.Dominio;
                model.TOKEN = userWeb.Token;

                Uri _url = new Uri(new Uri(Keys.URLBASE), "api/wap/logout");
                var client = new RestClient(_url.ToString());
                var request = new RestRequest();
                request.Method = Method.POST;
                request.AddHeader("Content-type", "application/json");
                request.Parameters.Clear();
                request.AddJsonBody(model);
                // Execute is synchronous and runs on the calling thread. A status other than OK is
                // logged with the URL, status and response body.
                IRestResponse cResponse = client.Execute(request);
                if (cResponse.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    String sError = string.Format("Error cerrando sesión de usuario: {0} - {1} - {2}", _url.ToString(), cResponse.StatusCode, cResponse.Content);
                    ShUtils.GenerarError(sError, 1, MethodBase.GetCurrentMethod().Name);
                }
                else
                {
                    ShUtils.GenerarInformacion("Logout correcto", 1, MethodBase.GetCurrentMethod().Name);
                }
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 4, MethodBase.GetCurrentMethod().Name);
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            var view = inflater.Inflate(Resource.Layout.bloqueo, container, false);

            try
            {
                var btClose = view.FindViewById<Button>(Resource.Id.btDesbloqueo);
                var btCancel = view.FindViewById<Button>(Resource.Id.CancelBtn);

                // If either button is missing from the layout, no view is returned.
                if (btClose == null || btCancel == null)
                    return null;




                btClose.Click += (object sender, EventArgs e) =>
                {
                    UltimoUsuario U = new UltimoUsuario();



                    Negocios.SistemaEventosAplicacion(ColaMensajes.enTipoMensaje.CierreAplicacion);

                    // Logout runs before the user rows are deleted, because it reads the active
                    // user from them.
                    Logout();
                    U.DeleteAll();
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    this.Dismiss();
                };


                // Cancel exits without logging out or deleting the stored user.
                btCancel.Click += (object sender, EventArgs e) =>
                {
                    Negocios.SistemaEventosAplicacion(ColaMensajes.enTipoMensaje.CierreAplicacion);
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    this.Dismiss();
                };

            }
            catch (Exception ex)
            {
                ShUtils.GenerarInformacion($"HResult: {ex.HResult.ToString()} - Exception: {ex.Message} - Inner Exception: {ex.InnerException?.Message} - Source: {ex.Source} - Stack Trace: {ex.StackTrace}", 0, MethodBase.GetCurrentMethod().Name);
                return null;
            }

            return view;
        }

    }
}
