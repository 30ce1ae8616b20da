/*
 * Maps one row of the SERVICIO table in the local SQLite database and also acts as the data-access
 * helper for that table. Each method opens its own connection to the database at
 * ShComandos.GetRuta(), sets a 3-second busy timeout, runs its query and closes the connection, so
 * the instance holds no connection between calls. Services are filtered by state and by the
 * carrier code from ShUtils.GetTransportista(). Lookups by EMPRESA, CODIGO and CODTRA turn a null
 * EMPRESA into an empty string first. EliminarServicio removes the service's documents, each
 * task's dependent rows, the tasks and finally the service row itself.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeVel.Modelo.Salida;
using Android.Provider;
using MelmeVel.Modelo.Entrada;
using static Android.Media.Projection.MediaProjection;
using MelmeVel.Clases;
using SQLite;

namespace MelmeVel.Modelo.Salida
{
    /// <summary>
    /// Serves both as the row type read by sqlite-net and as the object whose instance methods
    /// query the table; most methods ignore the instance's own fields, except InsertarDatos, which
    /// writes back the id, and GetTareaPorIndice, which reads it.
    /// </summary>
    public class SERVICIO
    {        

        /// <summary>
        /// sqlite-net assigns this auto-increment key during Insert and stores it back on the
        /// inserted object; InsertarDatos relies on that.
        /// </summary>
        [PrimaryKey , AutoIncrement]
        public int idServicio { get; set; }
        public string KEYSUBEMPRESA { get; set; }
        public string EMPRESA { get; set; }
        /// <summary>
        /// Together with EMPRESA and CODTRA this forms the lookup key used by ExistePorClave and
        /// GetIdPorClave.
        /// </summary>
        public int CODIGO { get; set; }
        public string ORIGEN { get; set; }
        public string TIPO { get; set; }
        public string SALIDA { get; set; }
        public string LLEGADA { get; set; }
        public string LUGSAL { get; set; }
        public string LUGLLE { get; set; }
        public int CODTRA { get; set; }
        /// <summary>
        /// A value of "F" marks a finished service, which GetAll and GetAllActive leave out.
        /// </summary>
        public string ESTADO { get; set; }
        public string ENGANCHE { get; set; }
        public string FECENG { get; set; }
        public string LUGENG { get; set; }
        public string DIR1ENG { get; set; }
        public string DIR2ENG { get; set; }
        public string CPENG { get; set; }
        public string POBENG { get; set; }
        public string PROENG { get; set; }
        public string PAIENG { get; set; }
        public string ZONENG { get; set; }
        public string TRAENG { get; set; }
        public string VEHENG { get; set; }
        public string REMENG { get; set; }
        public string DESENGANCHE { get; set; }
        public string FECDES { get; set; }
        public string LUGDES { get; set; }
        public string DIR1DES { get; set; }
        public string DIR2DES { get; set; }
        public string CPDES { get; set; }
        public string POBDES { get; set; }
        public string PRODES { get; set; }
        public string PAIDES { get; set; }
        public string ZONDES { get; set; }
        public string TRADES { get; set; }
        public string VEHDES { get; set; }
        public string REMDES { get; set; }
        public string REFERENCIA { get; set; }
        public string DETALLE { get; set; }
        public int ESTADOSERVICIO { get; set; }
        public Int32 CODIGOPEDIDO { get; set; }
        public Int32 CODIGOVIAJE { get; set; }
        public Int32 CODIGOCARGA { get; set; }
        public string MATRICULA { get; set; }
        public string REMOLQUE { get; set; }
        public string TRANSPORTISTA { get; set; }
        /// <summary>
        /// Not a column, so rows read by sqlite-net come back with the empty list from the field
        /// initializer; only GetAll fills it with the service's TAREA rows.
        /// </summary>
        [Ignore]
        public List<TAREA> TAREAS {
            get { return mTAREAS; }
            set { mTAREAS = value; }
        }
        public string KMINI { get; set; }
        public string KMFIN { get; set; }
        public string KMAUX { get; set; }
        public string IDWAPVEHICULO { get; set; }
        private List<TAREA> mTAREAS = new List<TAREA>();

        public SERVICIO()
        {
           
        }
        
        /// <summary>
        /// Returns null when no row has this id, because FirstOrDefault finds nothing; the
        /// read-only connection cannot change the database.
        /// </summary>
        public SERVICIO GetServicio(int idServicio)
        {            
            SQLiteConnection conn;
            conn = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true);
            // If another connection holds a lock, SQLite waits up to 3 seconds before failing with
            // a busy error; every method here uses the same limit.
            conn.BusyTimeout = new TimeSpan(0, 0, 3);
            var Rs = conn.Table<SERVICIO>();

            // sqlite-net turns this Where into a SQL WHERE clause, so only the matching row is
            // read.
            var item = Rs.Where(x => x.idServicio == idServicio).FirstOrDefault();

            conn.Close();
            return item;
        }

        /// <summary>
        /// Update matches the row by idServicio and returns the number of rows changed, so an
        /// object whose id has no row gives false instead of an exception.
        /// </summary>
        public bool UpdateDatos(SERVICIO Datos)
        {
            try
            {
                using SQLiteConnection conn = new SQLiteConnection(ShComandos.GetRuta(), true);
                conn.BusyTimeout = new TimeSpan(0, 0, 3);
                if (conn.Update(Datos) > 0)
                {
                    var item = conn.Get<SERVICIO>(Datos.idServicio);
                    conn.Close();
                    return true;
                }
                conn.Close();
                return false;
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Inserts Datos as a new row and copies its generated id onto this instance, so the caller
        /// can read it here even when Datos is a different object.
        /// </summary>
        public bool InsertarDatos(SERVICIO Datos)
        {
            try
            {
                SQLiteConnection conn;
                conn = new SQLiteConnection(ShComandos.GetRuta(), true);
                conn.BusyTimeout = new TimeSpan(0, 0, 3);
                int err=conn.Insert(Datos);
                conn.Close();
                // Insert returns the count of rows added, normally 1; zero leaves idServicio on
                // this instance unchanged.
                if (err > 0)
                {                
                    this.idServicio = Datos.idServicio;
                    return true;
                }
                return false;
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes by primary key and reports whether a row went away, so an unknown id gives
        /// false; exceptions are not caught here.
        /// </summary>
        public bool Delete(int idServicio)
        {
            SQLiteConnection conn;
            conn = new SQLiteConnection(ShComandos.GetRuta(), true);
            conn.BusyTimeout = new TimeSpan(0, 0, 3);
            var resultado = conn.Delete<SERVICIO>(idServicio);
            conn.Close();
            return resultado != 0;
        }

        /// <summary>
        /// True when the table holds at least one row of any state or carrier; a SQLite error is
        /// reported as false, the same as an empty table.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ExistenServicios()
        {
            try
            {
                var db = new SQLiteAsyncConnection(ShComandos.GetRuta(), true);
                
                //Para ver si no había ninguno insertado
                int numero=await db.ExecuteScalarAsync<int>("SELECT Count(*) FROM SERVICIO");
                await db.CloseAsync();
                return numero > 0;
            }
            catch (SQLiteException ex)
            {
                return false;
            }            
        }

        /// <summary>
        /// Returns unfinished services for the current carrier code without loading their tasks;
        /// unlike GetAll, a carrier code of 0 matches only rows whose CODTRA is 0.
        /// </summary>
        public List<SERVICIO> GetAllActive()
        {
            try
            {
                using var conn = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true);
                conn.BusyTimeout = new TimeSpan(0, 0, 3);
                var Rs = conn.Table<SERVICIO>();

                int Transportista = ShUtils.GetTransportista();

                return Rs.Where(x=>x.ESTADO!="F" && x.CODTRA==Transportista).ToList();
            }
            catch (Exception ex)
            {
                // The log line joins HResult, message, inner message, source and stack trace,
                // tagged with code 0 and the current method's name; the caller then receives null
                // rather than an empty list.
                ShUtils.GenerarInformacion("HResult: " + ex.HResult.ToString() + " - Exception: " + ex.Message + " - Inner Exception: " + ex.InnerException?.Message + " - Source: " + ex.Source + " - Stack Trace: " + ex.StackTrace, 0, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }

        }


        #region Metodos necesarios
        /// <summary>
        /// Reads every service into memory, keeps the unfinished ones visible to the current
        /// carrier, and attaches each kept service's TAREA rows. Example: with carrier 12, a row
        /// with CODTRA 12 and ESTADO "P" is kept while CODTRA 7 or ESTADO "F" is dropped; with
        /// carrier 0 every row whose ESTADO is not "F" is kept.
        /// </summary>
        public List<SERVICIO> GetAll()
        {
            try
            {
                using SQLiteConnection conn = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true);
                conn.BusyTimeout = new TimeSpan(0, 0, 3);

                var Rs = conn.Table<SERVICIO>();

                List<SERVICIO> lista = new List<SERVICIO>();

                foreach (var item in Rs)
                {
                    // The loop variable is copied into a local so the lambda on the TAREA query
                    // filters by the current service.
                    var ItemAux = item;
                    // vamos a filtrar primero por los que no están en estado finalizado y si esta logueado el usuario general (a 99) o es un conductor
                    // x ello comparamos con el codigo de transportista 0
                    if (item.ESTADO != "F" && (item.CODTRA == ShUtils.GetTransportista() || ShUtils.GetTransportista() == 0))
                    {
                        // Runs one TAREA query per kept service on the same open connection.
                        var rsDetalle = conn.Table<TAREA>();

                        List<TAREA> lst;

                        lst = rsDetalle.Where(p => p.idServicio == ItemAux.idServicio).ToList();
                        ItemAux.TAREAS = lst;
                        lista.Add(ItemAux);
                    }
                }
                conn.Close();

                return lista;

            }
            catch (Exception ex)
            {
                // On any error the whole result is null, never a partial list.
                ShUtils.GenerarError(ex, 1, "GetAll");
                return null; 
            }
        }


        /// <summary>
        /// Devuelve un array de Strings con el identificador, el origen y la llegada de cada servicio.
        /// </summary>
        /// <returns></returns>
        public String[] GetAllTable()
        {
            try
            {
                SQLiteConnection conn;
                conn = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true);
                conn.BusyTimeout = new TimeSpan(0, 0, 3);

                var Rs = conn.Table<SERVICIO>();

                // Count() on the table query runs its own SELECT Count(*), separate from the
                // foreach below.
                String[] lista = new String[Rs.Count()];

                int id = 0;
                foreach (SERVICIO item in Rs)
                {
                    lista[id] = item.idServicio + "-" + item.ORIGEN + " " + item.LLEGADA;
                    id++;
                }
                conn.Close();

                return lista;

            }
            catch (Exception ex)
            {
                return null;
            }
        }


        /// <summary>
        /// Replaces a null EMPRESA on the caller's object with "" before querying, because a
        /// parameter compared with = NULL never matches in SQL. Any database error propagates
        /// because there is no try block.
        /// </summary>
        internal bool ExistePorClave(SERVICIO item)
        {
            if (item.EMPRESA==null)
            {
                item.EMPRESA = "";
            }
                       
            SQLiteConnection conn;
            conn = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly,true);
            conn.BusyTimeout = new TimeSpan(0, 0, 3);
            var Lista = conn.Query<SERVICIO>("SELECT * FROM SERVICIO where EMPRESA=? AND CODIGO=? AND CODTRA=?", item.EMPRESA, item.CODIGO, item.CODTRA);

           
            conn.Close();
            return Lista.Count > 0;
        }

        /// <summary>
        /// Returns the idServicio of the first row matching EMPRESA, CODIGO and CODTRA, or -1 both
        /// when no row matches and when the query fails. Like ExistePorClave, it sets a null
        /// EMPRESA on the argument to "".
        /// </summary>
        internal int GetIdPorClave(SERVICIO item)
        {
            int id;
            try
            {
                if (item.EMPRESA==null)
                {
                    item.EMPRESA = "";
                }
                
                SQLiteConnection conn;
                conn = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly,true);
                conn.BusyTimeout = new TimeSpan(0, 0, 3);
                var Lista = conn.Query<SERVICIO>("SELECT * FROM SERVICIO where EMPRESA=? AND CODIGO=? AND CODTRA=?", item.EMPRESA, item.CODIGO, item.CODTRA).FirstOrDefault();
                conn.Close();
                if (Lista!=null)
                {
                    id=Lista.idServicio;
                }                               
                else
                {
                    id = -1;
                }
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "GetIDPorClave");
                id = -1;
            }

            return id;
        }

        /// <summary>
        /// Uses this instance's idServicio and returns the task at that position in the list from
        /// TAREA.GetTareasAsociadas; an index outside the list throws ArgumentOutOfRangeException.
        /// </summary>
        internal TAREA GetTareaPorIndice(int indiceTarea)
        {
            var tareas = new TAREA();
            List<TAREA> ListaTareas = tareas.GetTareasAsociadas(this.idServicio);
            return ListaTareas[indiceTarea];
        }

        /// <summary>
        /// Deletes in dependency order: service documents first, then for each task its state
        /// changes, goods, incidents and GD records, then the task, and finally the service. Each
        /// dependent group has its own try, so a failure is logged with codes 1 to 4 and the next
        /// group still runs. Reading the task list and deleting tasks or the service are not
        /// wrapped, so those errors propagate; otherwise the result is always true.
        /// </summary>
        internal bool EliminarServicio(SERVICIO objServicio )
        {
            //Eliminaremos TODO lo colgando del servicio
            var DocumentoControl = new MelmeVel.Modelo.Impresion.DocumentoControl();
            var CambioEstado = new TareaCambioEstado();
            var MercanciasTarea = new MERCANCIAS();
            var Tarea = new TAREA();
            var Incidencias = new Incidencias();
            var Gd = new GDTareas();

            //Documentacion
            try
            {
                DocumentoControl.DeletePorServicio(objServicio.idServicio, objServicio.EMPRESA);
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "DeletePorServicio");
            }

            // Dependent rows are found by the task's CODIGO, with EMPRESA for everything except
            // goods, not by idTarea.
            var ListaTareas= Tarea.GetTareasAsociadas(objServicio.idServicio);

            foreach (TAREA item in ListaTareas)
            {
                //Cambio estados
                try
                {
                    CambioEstado.DeleteAll(item.CODIGO, item.EMPRESA);
                }
                catch (Exception ex)
                {
                    ShUtils.GenerarError(ex, 1, "EliminarServicio");
                }

                //Mercancias
                try
                {
                    var ListaMercancias = MercanciasTarea.GetMercanciasAsociadas(item.CODIGO);
                    foreach (var elemento in ListaMercancias)
                    {
                        MercanciasTarea.Delete(elemento.idMercancia);
                    }
                }
                catch (Exception ex)
                {
                    ShUtils.GenerarError(ex, 2, "EliminarServicio");
                }
                //Incidencias
                try
                {
                    var ListaIncidencias = Incidencias.GetIncidenciasAsociadas(item.CODIGO, item.EMPRESA);
                    foreach (var elemento in ListaIncidencias)
                    {
                        Incidencias.Delete(elemento.IDINCIDENCIA);
                    }
                }
                catch (Exception ex)
                {
                    ShUtils.GenerarError(ex, 3, "EliminarServicio");
                }
                //Gestos
                try
                {
                    var ListaGd = Gd.GetGDAsociados(item.CODIGO, item.EMPRESA);
                    foreach (var elemento in ListaGd)
                    {
                        Gd.Delete(elemento.idGD);
                    }
                }
                catch (Exception ex)
                {
                    ShUtils.GenerarError(ex, 4, "EliminarServicio");
                }
                // The task row is removed only after its dependent groups have been attempted,
                // even if some of them failed.
                Tarea.Delete(item.idTarea);
            }

            // The result of Delete is not checked, so a missing service row still returns true.
            objServicio.Delete(objServicio.idServicio);

            return true;
        }

        /// <summary>
        /// Looks up by EMPRESA and CODIGO only, ignoring CODTRA, and takes the first match. No
        /// match returns a new empty SERVICIO with idServicio 0, while an error returns null, so
        /// callers can tell the two apart.
        /// </summary>
        internal SERVICIO GetServicioPorCodigo(int idCodigoServicio, string idempresa)
        {
            try
            {
                SQLiteConnection conn;
                conn = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true);
                conn.BusyTimeout = new TimeSpan(0, 0, 3);
                var Lista = conn.Query<SERVICIO>("SELECT * FROM SERVICIO where EMPRESA=? AND CODIGO=?", idempresa ?? "", idCodigoServicio);
                conn.Close();
                if (Lista.Count>0)
                {
                    return Lista.First();
                }
                return new SERVICIO();
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 4, "GetServicioPorCodigo");
                return null;
            }
        }

        /// <summary>
        /// First throws when no row matches EMPRESA and CODIGOVIAJE; that exception is caught,
        /// logged and returned as null, the same as a database error.
        /// </summary>
        internal SERVICIO GetServicioPorCodigoViaje(int idCodigoViaje, string idempresa)
        {
            try
            {
                SQLiteConnection conn;
                conn = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true);
                conn.BusyTimeout = new TimeSpan(0, 0, 3);
                var Lista = conn.Query<SERVICIO>("SELECT * FROM SERVICIO where EMPRESA=? AND CODIGOVIAJE=?", idempresa ?? "", idCodigoViaje);
                conn.Close();
                return Lista.First();                
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 4, "GetServicioPorCodigoViaje");
                return null;
            }
        }

        /// <summary>
        /// Finds the TAREA whose EMPRESA and CODIGO match and deletes only the first one by its
        /// idTarea. No match makes First throw, which is logged with the company and line code and
        /// returned as false.
        /// </summary>
        internal bool EliminarTarea(string idempresa, int idLineaPedido)
        {
            try
            {
                SQLiteConnection conn;
                conn = new SQLiteConnection(ShComandos.GetRuta(), true);
                conn.BusyTimeout = new TimeSpan(0, 0, 3);
                var tarea = conn.Query<TAREA>("SELECT * FROM TAREA where EMPRESA=? AND CODIGO=?", idempresa ?? "", idLineaPedido).First();
                conn.Delete<TAREA>(tarea.idTarea);
                conn.Close();
                return true;
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "EliminarTarea " + idempresa + " " + idLineaPedido);
                return false;
            }
        }

        /// <summary>
        /// Builds a TAREA with TAREA.FromNuevaTareaDesenganche, linked to servicioAsociado's
        /// idServicio, and inserts it. The result is true whenever no exception occurs; the row
        /// count from Insert is not checked.
        /// </summary>
        internal bool NuevaTarea(string idempresa, SERVICIO servicioAsociado, eIntegra_TareasCambios nuevaTarea,TAREA tareaRecibida)
        {
            try
            {
                SQLiteConnection conn;
                conn = new SQLiteConnection(ShComandos.GetRuta(), true);
                conn.BusyTimeout = new TimeSpan(0, 0, 3);

                var TareaAux=new TAREA();
                
                var tarea= TareaAux.FromNuevaTareaDesenganche(idempresa, nuevaTarea,tareaRecibida, servicioAsociado.idServicio);
                
                conn.Insert(tarea);

                conn.Close();
                return true;
            }
            catch (Exception ex)
            {
                // The log text includes nuevaTarea.idLineaPedido so the failing order line can be
                // identified.
                ShUtils.GenerarError(ex, 1, "NuevaTarea " + idempresa + " " + nuevaTarea.idLineaPedido);
                return false;
            }
        }

        #endregion
    }
}
