/*
 * Manages the local SQLite database file and a few device-level actions around it. CreateDatabase,
 * DropDatabase and the two clearing methods each open their own connection on the path from
 * GetRuta and switch the shared BaseDatosCreada flag, and CreateDatabase also seeds parameter 1
 * through InsertarParametrosVersion. ModoPrueba and Caduco read parameter 1 through the shared
 * objPArametros field, so ObtenerParametros or CreateDatabase must set that field before either
 * runs. The remaining methods copy the database file to Downloads and mail it, open the store
 * page, log intent extras, and accept or reject a stored service.
 */
using System;
using System.Text;
using MelmeVel.Modelo.Salida;
using Newtonsoft.Json;
using Java.IO;
using Environment = System.Environment;
using Android.OS;
using Android.Content;
using Android.App;

namespace MelmeVel.Clases
{
    static class ShComandos
    {
      
        /// <summary>
        /// Shared by every method here. CreateDatabase sets it to true and the drop and clear
        /// methods set it to false. eliminarServicios and EliminarRegistros first overwrite it with
        /// the caller's bdCreada.
        /// </summary>
        static bool BaseDatosCreada;
        /// <summary>
        /// Holds the last ParametrosAplicacion object built or read. ModoPrueba and Caduco call
        /// GetParametro on it, so it must not be null when they run.
        /// </summary>
        static ParametrosAplicacion objPArametros;

        /// <summary>
        /// Drops every table on one connection, but only while BaseDatosCreada is false; when the
        /// flag is true nothing is dropped and true is still returned. With EliminoRegistroUsuarios
        /// false, the device registration, last user and web user tables survive. Only
        /// SQLiteException turns into false; any other exception reaches the caller.
        /// </summary>
        internal static bool DropDatabase(bool EliminoRegistroUsuarios)
        {
            try
            {
                if (!BaseDatosCreada)
                {
                    var db = new
                    SQLite.SQLiteConnection(GetRuta(), false);

                    db.DropTable<TareaCambioEstado>();
                    db.DropTable<MERCANCIAS>();
                    db.DropTable<TAREA>();
                    db.DropTable<SERVICIO>();
                    db.DropTable<HistorialPosicionamiento>();
                    db.DropTable<ColasComunicaciones>();
                    db.DropTable<Mercancias>();
                    db.DropTable<Incidencias>();
                    db.DropTable<TipoGd>();
                    db.DropTable<TipoIncidencia>();
                    db.DropTable<ParametrosAplicacion>();
                    if (EliminoRegistroUsuarios == true)
                    {
                        db.DropTable<RegistroDispositivoMovil>();
                        db.DropTable<UltimoUsuario>();
                        db.DropTable<UsuarioWeb>();
                    }
                    db.DropTable<RegistroErrores>();
                    db.DropTable<GDTareas>();

                    db.Close();
                    // Left false so that a later CreateDatabase call in the same process builds
                    // the tables again.
                    BaseDatosCreada = false;
                }
                return true;
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }


        /// <summary>
        /// Creates all tables on one connection and then seeds parameter 1 for version "1.0". While
        /// BaseDatosCreada is true, later calls in the same process do nothing and still return
        /// true. The flag lives only in memory, so a new process runs CreateTable again, and
        /// sqlite-net creates only the tables that are missing.
        /// </summary>
        internal static bool CreateDatabase(string version)
        {
            try
            {
                if (!BaseDatosCreada)
                {
                    var db = new
                    SQLite.SQLiteConnection(GetRuta(), false);

                    db.CreateTable<TareaCambioEstado>();
                    db.CreateTable<MERCANCIAS>();
                    db.CreateTable<TAREA>();
                    db.CreateTable<SERVICIO>();
                    db.CreateTable<HistorialPosicionamiento>();
                    db.CreateTable<ColasComunicaciones>();
                    db.CreateTable<Incidencias>();
                    db.CreateTable<TipoGd>();
                    db.CreateTable<TipoIncidencia>();
                    db.CreateTable<ParametrosAplicacion>();
                    db.CreateTable<RegistroErrores>();
                    db.CreateTable<RegistroDispositivoMovil>();
                    db.CreateTable<UltimoUsuario>();
                    db.CreateTable<UsuarioWeb>();
                    db.CreateTable<GDTareas>();
                    db.CreateTable<ParametrosWap>();
                    db.CreateTable<Modelo.Impresion.DocumentoControl>();

                    // Runs while db is still open, but the insert goes through
                    // ParametrosAplicacion.InsertarDatos rather than db. Its own failures are
                    // logged inside it, so they never make this method return false.
                    InsertarParametrosVersion(version);

                    db.Close();

                    BaseDatosCreada = true;
                }
                return true;
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }

        /// <summary>
        /// Only version "1.0" writes anything: parameter 1 with test mode on and ValorFecha taken
        /// from ShUtils.fechaHoraActual, which Caduco later uses as the start of its 10-day window.
        /// Any other version leaves objPArametros as an empty object that is never saved.
        /// </summary>
        private static void InsertarParametrosVersion(string version)
        {
            try
            {
                objPArametros = new ParametrosAplicacion();
                if (version == "1.0")
                {
                    objPArametros.idParametro = 1;
                    objPArametros.Detalle = "Modo Pruebas ";
                    objPArametros.ValorBooleano = true;
                    objPArametros.ValorFecha = ShUtils.fechaHoraActual();
                    objPArametros.InsertarDatos(objPArametros);
                }

            }
            catch (Exception e)
            {
                ShUtils.GenerarError(e, 1, "InsertarParametrosVersion");
            }
        }

        /// <summary>
        /// Only creates an empty holder, so that ModoPrueba and Caduco have an instance to call
        /// GetParametro on; nothing is read here.
        /// </summary>
        public static void ObtenerParametros()
        {
            objPArametros = new ParametrosAplicacion();
        }


        /// <summary>
        /// Replaces objPArametros with the stored parameter 1 and returns its flag. There is no
        /// catch, so a null field or a failing read reaches the caller.
        /// </summary>
        internal static bool ModoPrueba()
        {
            objPArametros = objPArametros.GetParametro(1);

            return objPArametros.ValorBooleano;
        }

        /// <summary>
        /// Expires 10 days after parameter 1's ValorFecha. Example: a stored time of noon on day 1
        /// gives a limit of noon on day 11, and any later current time returns true. Every
        /// exception, including one from a null objPArametros, returns false, meaning not expired.
        /// </summary>
        internal static bool Caduco()
        {
            try
            {
                Double DiasVencimiento = 10;

                objPArametros = objPArametros.GetParametro(1);

                if (ShUtils.fechaHoraActual() > objPArametros.ValorFecha.AddDays(DiasVencimiento))
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Empties the operational tables but keeps the parameters, the device registration and the
        /// user tables. Work happens only when the caller passes bdCreada true. The flag is then
        /// left false, so a following CreateDatabase in the same process runs its CreateTable
        /// calls.
        /// </summary>
        internal static bool eliminarServicios(bool bdCreada)
        {
            try
            {
                BaseDatosCreada = bdCreada;

                if (BaseDatosCreada)
                {
                    var db = new
                    SQLite.SQLiteConnection(GetRuta(), false);
                    
                    db.DeleteAll<TareaCambioEstado>();
                    db.DeleteAll<MERCANCIAS>();
                    db.DeleteAll<TAREA>();
                    db.DeleteAll<SERVICIO>();
                    db.DeleteAll<HistorialPosicionamiento>();
                    db.DeleteAll<ColasComunicaciones>();
                    db.DeleteAll<Mercancias>();
                    db.DeleteAll<Incidencias>();
                    db.DeleteAll<TipoGd>();
                    db.DeleteAll<TipoIncidencia>();
                    db.DeleteAll<RegistroErrores>();
                    db.DeleteAll<GDTareas>();

                    db.Close();
                    BaseDatosCreada = false;
                }
                return true;
            }

            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }

        /// <summary>
        /// Works like eliminarServicios but also empties ParametrosAplicacion and the registration
        /// and user tables, keeping the schema. Afterwards parameter 1 no longer exists until it is
        /// written again, which ModoPrueba and Caduco depend on.
        /// </summary>
        internal static bool EliminarRegistros(bool bdCreada)
        {
            try
            {
                BaseDatosCreada = bdCreada;

                if (BaseDatosCreada)
                {
                    var db = new
                    SQLite.SQLiteConnection(GetRuta(), false);

                    db.DeleteAll<TareaCambioEstado>();
                    db.DeleteAll<MERCANCIAS>();
                    db.DeleteAll<TAREA>();
                    db.DeleteAll<SERVICIO>();
                    db.DeleteAll<HistorialPosicionamiento>();
                    db.DeleteAll<ColasComunicaciones>();
                    db.DeleteAll<Incidencias>();
                    db.DeleteAll<TipoGd>();
                    db.DeleteAll<TipoIncidencia>();
                    db.DeleteAll<ParametrosAplicacion>();
                    db.DeleteAll<RegistroErrores>();
                    db.DeleteAll<RegistroDispositivoMovil>();
                    db.DeleteAll<UsuarioWeb>();
                    db.DeleteAll<UltimoUsuario>();
                    db.DeleteAll<GDTareas>();

                    db.Close();
                    BaseDatosCreada = false;
                }
                return true;
            }

            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }

        #region Ruta_Base_Datos

        /// <summary>
        /// Obtiene la ruta en donde se guardara la base de datos del celular
        /// EN TELEFONOS LG: Parece que no crea el Path si no existe
        /// </summary>
        internal static string GetRuta()
        {
            // Creates the Documents subfolder if it is missing before the file path is returned,
            // because opening a SQLite file creates the file but not its folder.
            File DocumentsDirectory = new File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments), "ZalsatecWap");
            string RutaBasedatosExterna = GetRutaPublica();

            if (!DocumentsDirectory.Exists())
            {
                DocumentsDirectory.Mkdirs();
            }

            // Returns the path GetRutaPublica builds, so every connection opened in the code shown
            // here points at the file under public Documents.
            return GetRutaPublica();
        }
        internal static string GetRutaPersonal()
        {
            File DocumentsDirectory = new File(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ZalsatecWap");
            string dbPath = "ZalsatecWap.db3";

            // Builds a path inside the app's Personal folder without creating that folder.
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/ZalsatecWeb", dbPath);

        }
        internal static string GetRutaPublica()
        {
            File DocumentsDirectory = new File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments), "ZalsatecWap");
            string dbPath = "ZalsatecWap.db3";

            // Joins the absolute Documents path, the subfolder and the fixed .db3 file name.
            return System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments).AbsolutePath + "/ZalsatecWap", dbPath);
        }

        /// <summary>
        /// Copia la base de datos a la carpeta pública de descargas para poder enviarla.
        /// </summary>
        internal static bool CopiarRutaPrivadaAPublica(Activity actividad)
        {
            try
            {
                // The third argument overwrites any earlier copy, so each call replaces the file
                // in Downloads with the current database.
                System.IO.File.Copy(GetRuta(), GetRutaCopiaPublica(), true);
                return true;
            }
            catch (Exception e)
            {
                // Any failure, such as a missing source file or no write access, is logged and
                // reported as false.
                ShUtils.GenerarError(e, 1, "CopiarRutaPrivadaAPublica");
                return false;
            }
        }
        private static string GetRutaCopiaPublica()
        {
            File Descargas = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
            // Creates Downloads if it is missing, so that File.Copy in CopiarRutaPrivadaAPublica
            // has a target folder.
            Descargas.Mkdirs();
            return System.IO.Path.Combine(Descargas.AbsolutePath, "ZalsatecWap.db3");
        }

        #endregion

        /// <summary>
        /// Envía por correo la copia pública de la base de datos.
        /// </summary>
        internal static void EnviarEmail(Activity actividad)
        {
            Intent email = new Intent(Intent.ActionSend);
            email.SetType("application/octet-stream");
            email.PutExtra(Intent.ExtraSubject, "Base de datos ZalsatecWap");
            email.PutExtra(Intent.ExtraStream, Android.Net.Uri.FromFile(new File(GetRutaCopiaPublica())));
            // The chooser lists every app that handles ACTION_SEND for this MIME type, not only
            // mail clients.
            actividad.StartActivity(Intent.CreateChooser(email, "Enviar base de datos"));
        }

        /// <summary>
        /// Abre la ficha de la aplicación en la tienda; el resultado llega a OnActivityResult.
        /// </summary>
        internal static void ActualizarAplicacion(Activity actividad)
        {
            Intent actualizar = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + actividad.PackageName));
            // The request code lets the activity's OnActivityResult tell this return apart from
            // other results.
            actividad.StartActivityForResult(actualizar, Keys.Constante_Actualizar);
        }

        internal static void RecogerComandosIntent(Intent intent)
        {
            // Bundle.GetString returns null for extras stored with a non-string type, so those are
            // logged with an empty value.
            if (intent.Extras != null)
            {
                foreach (var key in intent.Extras.KeySet())
                {
                    string name = intent.Extras.GetString(key);
                    ShUtils.GenerarInformacion(string.Format("Key: {0} Value: {1}", key, name), 1, "IntentExtras");
                }
            }
        }

        /// <summary>
        /// Reports the rejection through Negocios.ServicioRechazar while the local row still
        /// exists, then deletes that row.
        /// </summary>
        internal static void RechazarServicio(int idservicio)
        {
            SERVICIO objServicioAux = new SERVICIO();
            SERVICIO objServicio = objServicioAux.GetServicio(idservicio);
            Negocios.ServicioRechazar(objServicio);
            eliminarServicio(objServicio);
        }
        private static void eliminarServicio(SERVICIO objServicio)
        {
            objServicio.EliminarServicio(objServicio);
        }

        /// <summary>
        /// Reports the acceptance and then stores ESTADO "A", which shUtils.EstaServicioSinIniciar
        /// still counts as not started.
        /// </summary>
        internal static void AceptarServicio(int idservicio)
        {
            SERVICIO objServicioAux = new SERVICIO();
            SERVICIO objServicio = objServicioAux.GetServicio(idservicio);
            Negocios.ServicioAceptar(objServicio);
            objServicio.ESTADO = "A";
            objServicio.UpdateDatos(objServicio);
        }
    }
}
