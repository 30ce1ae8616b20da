using System;
using System.Text;
using MelmeVel.Modelo.Salida;
using Newtonsoft.Json;
using Java.IO;
using Environment = System.Environment;
using Android.OS;
using Android.Content;

namespace MelmeVel.Clases
{
    static class shComandos
    {
      
        static bool BaseDatosCreada;
        static ParametrosAplicacion objPArametros;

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

                    BaseDatosCreada = true;
                }
                return true;
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }


        internal static bool createDatabase()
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

                    InsertarParametrosVersion("1.0");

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
                    objPArametros.ValorFecha = shUtils.fechaHoraActual();
                    objPArametros.InsertarDatos(objPArametros);
                }

            }
            catch (Exception e)
            {
                shUtils.GenerarError(e, 1, "InsertarParametrosVersion");
            }
        }

        public static void ObtenerParametros()
        {
            objPArametros = new ParametrosAplicacion();
        }


        internal static bool ModoPrueba()
        {
            objPArametros = objPArametros.GetParametro(1);

            return objPArametros.ValorBooleano;
        }

        internal static bool Caduco()
        {
            try
            {
                Double DiasVencimiento = 10;

                objPArametros = objPArametros.GetParametro(1);

                if (shUtils.fechaHoraActual() > objPArametros.ValorFecha.AddDays(DiasVencimiento))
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

        internal static bool eliminarRegistros(bool bdCreada)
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
            File DocumentsDirectory = new File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments), "ZalsatecWap");
            string RutaBasedatosExterna = GetRutaPublica();

            if (!DocumentsDirectory.Exists())
            {
                DocumentsDirectory.Mkdirs();
            }

            return GetRutaPublica();
        }
        internal static string GetRutaPersonal()
        {
            File DocumentsDirectory = new File(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ZalsatecWap");
            string dbPath = "ZalsatecWap.db3";

            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/ZalsatecWeb", dbPath);

        }
        internal static string GetRutaPublica()
        {
            File DocumentsDirectory = new File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments), "ZalsatecWap");
            string dbPath = "ZalsatecWap.db3";

            return System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments).AbsolutePath + "/ZalsatecWap", dbPath);
        }

        #endregion

        internal static void RecogerComandosIntent(Intent intent)
        {
            if (intent.Extras != null)
            {
                foreach (var key in intent.Extras.KeySet())
                {
                    string name = intent.Extras.GetString(key);
                    shUtils.GenerarInformacion(string.Format("Key: {0} Value: {1}", key, name), 1, "IntentExtras");
                }
            }
        }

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
