/*
 * Stores, looks up and changes tasks (TAREA rows) in a SQLite database whose path comes from
 * ShComandos.GetRuta(). Each task belongs to a service through idServicio and is found either by
 * the pair EMPRESA plus CODIGO, by IDLINEAPEDIDO or by the key idTarea. Every data method opens
 * its own connection and closes it before returning, so no connection is shared between calls.
 * Several methods wait 100 ms and call themselves again when SQLite reports the database as
 * locked. The instance is both a row and the object the methods are called on, and InsertarDatos
 * copies the new key back onto it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelmeVel.Clases;
using MelmeVel.Modelo.Entrada;
using SQLite;

namespace MelmeVel.Modelo.Salida
{
    public class TAREA
    {
        public TAREA()
        {

        }


        /// <summary>
        /// sqlite-net fills this key on insert, and Get, Update and Delete find rows by it. The
        /// business lookups use EMPRESA and CODIGO instead.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int idTarea { get; set; }
        /// <summary>
        /// GetTareasAsociadas filters on this value, and ValidarEstadoTarea uses it to load the
        /// service's starting kilometres.
        /// </summary>
        public int idServicio { get; set; }

        /// <summary>
        /// Lookups never query with a null company. ExistePorClave and
        /// GuardarComprobandoExistePorClaveCodigoCero overwrite a null EMPRESA on the passed item
        /// with "", and the Get methods bind idempresa ?? "".
        /// </summary>
        public string EMPRESA { get; set; }
        public int CODIGO { get; set; }
        public int ORDEN { get; set; }
        public string TIPO { get; set; }
        public int CODLUG { get; set; }
        /// <summary>
        /// Dates are kept as text; TAREAORDENADAS parses FECHAINI and FECHAFIN into DateTime.
        /// </summary>
        public string FECHAINI { get; set; }
        public string FECHAFIN { get; set; }
        /// <summary>
        /// FinalizarTarea writes the short date and the short time in the current culture, joined
        /// by a space.
        /// </summary>
        public string FECHAREAL { get; set; }
        public string CONTACTO { get; set; }
        public string REFERENCIA { get; set; }
        /// <summary>
        /// FromNuevaTareaDesenganche sets "N", and FinalizarTarea stores whatever flag it is given.
        /// </summary>
        public string FINALIZADO { get; set; }
        public string DOCUMENTOS { get; set; }
        public string MODIFICACION { get; set; }
        public string DETALLE { get; set; }
        public string LATITUD { get; set; }
        public string LONGITUD { get; set; }
        public int ESTADOTAREA { get; set; }
        public string LUGAR { get; set; }
        public string DIRECCION { get; set; }
        public string CODPOSTAL { get; set; }
        public string POBLACION { get; set; }
        public string PROVINCIA { get; set; }
        public string PAIS { get; set; }

        public int IDLINEACARGA { get; set; }
        public int IDLINEAPEDIDO { get; set; }
        public int CODCAR { get; set; }
        public string GuidPlantilla { get; set; }
        public int IDCHECKING { get; set; }



        /// <summary>
        /// The backing list starts empty, so the getter returns a list unless a caller assigns
        /// null.
        /// </summary>
        List<MERCANCIAS> mMERCANCIAS = new List<MERCANCIAS>();
        /// <summary>
        /// [Ignore] keeps the goods out of the TAREA table, so a task read from the database
        /// carries an empty list.
        /// </summary>
        [Ignore]
        public List<MERCANCIAS> MERCANCIAS
        {
            get { return mMERCANCIAS; }
            set { mMERCANCIAS = value; }
        }

        /// <summary>
        /// Returns true when at least one row matches EMPRESA and CODIGO. A database error also
        /// yields false, after ShUtils.GenerarError has been called, so failure looks the same as
        /// "not found".
        /// </summary>
        internal bool ExistePorClave(TAREA item)
        {
            try
            {
                SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };

                //NO PERMITO ALMACENAR EMPRESA VACIA
                if (item.EMPRESA == null) item.EMPRESA = "";
                // EMPRESA is bound as a parameter and CODIGO is appended as integer text. For
                // example, CODIGO 57 gives "...AND CODIGO=57".
                var ExistePedido = database.Query<TAREA>("SELECT * FROM TAREA where EMPRESA=? AND CODIGO=" + item.CODIGO.ToString(), item.EMPRESA);

                database.Close();
                return (ExistePedido.Count > 0);
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 4, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// Replaces by business key: it deletes every row with the item's EMPRESA and CODIGO, then
        /// inserts the item as a new row through InsertarDatos. The stored task therefore receives
        /// a fresh idTarea rather than keeping the old one.
        /// </summary>
        internal bool GuardarComprobandoExistePorClaveCodigoCero(TAREA item)
        {

            try
            {
                // The bool overload opens the database with sqlite-net's default read-write flags,
                // which the DELETE needs.
                SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = new TimeSpan(0, 0, 3) };

                //NO PERMITO ALMACENAR EMPRESA VACIA
                if (item.EMPRESA == null) item.EMPRESA = "";
                var ExistePedido = database.Query<TAREA>("SELECT * FROM TAREA where EMPRESA=? AND CODIGO=" + item.CODIGO.ToString(), item.EMPRESA);

                if (ExistePedido.Count > 0)
                {
                    database.Execute(" DELETE FROM TAREA where EMPRESA = ? AND CODIGO = " + item.CODIGO.ToString(), item.EMPRESA);
                }

                // This connection is closed before InsertarDatos opens its own.
                database.Close();

                return InsertarDatos(item);
            }
            catch (Exception ex)
            {
                //Reintento el guardado si la base de datos esta ocupada
                if (ex.HResult == -2146233088 && ex.Message.Contains("database is locked"))
                {
                    // On a lock error the whole check, delete and insert sequence runs again after
                    // 100 ms, and it keeps repeating as long as the same error comes back.
                    Task.Delay(100).Wait();
                    return GuardarComprobandoExistePorClaveCodigoCero(item);
                }

                ShUtils.GenerarError(ex, 4, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return false;
            }

        }


        /// <summary>
        /// The value is matched against CODIGO, not idTarea. If no row matches, First throws, and
        /// the catch logs the error and returns null.
        /// </summary>
        internal TAREA GetTareaPorCODIGO(int codigo, string idempresa)
        {
            try
            {
                SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };
                // A null company is queried as "". When several rows match, First returns the
                // first row in the order SQLite produced them.
                var Encontrado = database.Query<TAREA>("SELECT * FROM TAREA where EMPRESA=? AND CODIGO=" + codigo.ToString(), idempresa ?? "");
                database.Close();
                return Encontrado.First();
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 4, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// Works like GetTareaPorCODIGO but matches IDLINEAPEDIDO. It returns null when no row
        /// matches, because First throws into the catch.
        /// </summary>
        internal TAREA GetTareaPorLINEAPEDIDO(int idLineaPedido, string idempresa)
        {
            try
            {
                SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };
                var Encontrado = database.Query<TAREA>("SELECT * FROM TAREA where EMPRESA=? AND IDLINEAPEDIDO=" + idLineaPedido.ToString(), idempresa ?? "");
                database.Close();
                return Encontrado.First();
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 4, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        //Devuelve el Item de la tabla
        public TAREA GetTarea(int idTarea)
        {
            try
            {
                // The new instance is only a placeholder. Get<TAREA> replaces it, and Get throws
                // when no row has that key, so the method then returns null.
                TAREA Item = new TAREA();
                using SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };
                Item = database.Get<TAREA>(idTarea);
                database.Close();
                return Item;
            }
            catch (Exception ex)
            {
                // Only errors whose message contains "database is locked" are retried. Any other
                // error, including a missing row, is passed to ShUtils.GenerarError.
                if (ex.HResult == -2146233088 && ex.Message.Contains("database is locked"))
                {
                    Task.Delay(100).Wait();
                    return GetTarea(idTarea);
                }
                ShUtils.GenerarError(ex, 4, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }

        }

        //Devuelve si ha sido posible insertar datos
        public bool InsertarDatos(TAREA Datos)
        {
            // After a successful insert, both Datos and this instance hold the generated key.
            try
            {
                using SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = new TimeSpan(0, 0, 3) };
                // Insert returns the number of rows added. On success sqlite-net writes the
                // AutoIncrement key into Datos.idTarea.
                int Retorno = database.Insert(Datos);

                database.Close();

                if (Retorno > 0)
                {
                    // The key is copied because this instance may differ from Datos, for example
                    // when GuardarComprobandoExistePorClaveCodigoCero passes another item.
                    this.idTarea = Datos.idTarea;
                    return true;
                }
                else
                {
                    return false;
                }


            }
            catch (SQLiteException ex)
            {
                // Only SQLiteException is caught here, so other exception types reach the caller.
                if (ex.HResult == -2146233088)
                {
                    // Both "Busy" and "database is locked" messages lead to a retry after 100 ms
                    // with the same object.
                    if (ex.Message.Contains("Busy") || ex.Message.Contains("database is locked"))
                    {
                        Task.Delay(100).Wait();
                        return InsertarDatos(Datos);
                    }
                }

                // The error text names the service and task ids to identify the failed row.
                ShUtils.GenerarError(ex, 1, "IsertarDatosTarea Serv." + Datos.idServicio + " idTarea " + Datos.idTarea);

                return false;
            }

        }


        //Devuelve si ha sido posible actualizar los datos
        public bool UpdateDatos(TAREA Datos)
        {
            // Update matches on idTarea, so a task that was never inserted makes Update return 0
            // and this method return false. Only SQLiteException is caught, and there is no retry
            // here.
            try
            {
                using SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = new TimeSpan(0, 0, 3) };
                int Retorno = database.Update(Datos);
                database.Close();

                if (Retorno > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }


            }
            catch (SQLiteException ex)
            {
                ShUtils.GenerarError(ex, 1, "UpdateDatosTarea Serv." + Datos.idServicio + " idTarea " + Datos.idTarea);
                return false;
            }

        }

        //Devuelve si ha sido borrado el registro
        public bool Delete(int idTarea)
        {
            // Deletes by primary key and returns true when a row was removed.
            try
            {
                SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = new TimeSpan(0, 0, 3) };
                int Retorno = database.Delete<TAREA>(idTarea);
                database.Close();
                return (Retorno != 0);
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 4, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }


        //Devuelve si existen registros
        public async Task<bool> ExistenTareas()
        {

            // A SQLiteException returns false without calling GenerarError, so an error reads the
            // same as an empty table.
            try
            {
                SQLiteAsyncConnection db = new SQLiteAsyncConnection(ShComandos.GetRuta(), true);

                var numero = await db.ExecuteScalarAsync<int>("SELECT Count(*) FROM TAREA");
                await db.CloseAsync();
                return (numero > 0);
            }
            catch (SQLiteException ex)
            {
                return false;
            }

        }

        //Devuelve la lista de registros en la tabla
        public async Task<List<TAREA>> GetAll()
        {
            // The method contains no await, so it runs synchronously on the caller's thread. It
            // returns an empty list for an empty table and null on any exception.
            try
            {
                SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };

                TableQuery<TAREA> TABLADB = db.Table<TAREA>();
                var Tabla = new List<TAREA>();
                foreach (var s in TABLADB)
                {
                    Tabla.Add(s);
                }
                db.Close();

                return Tabla;
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        public string[] GetAllTable()
        {
            try
            {
                SQLiteConnection Nuevadb = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };

                TableQuery<TAREA> TABLADB = Nuevadb.Table<TAREA>();
                // Count() runs its own COUNT query, and the foreach then runs a separate SELECT.
                // The array is sized from the first query.
                string[] Tabla = new string[TABLADB.Count()];
                int Lugar = 0;
                foreach (var s in TABLADB)
                {
                    // A row with idTarea 5 and DETALLE "Carga" gives "5-Carga". A null DETALLE
                    // gives "5-".
                    Tabla[Lugar] = s.idTarea.ToString() + "-" + s.DETALLE;
                    Lugar = Lugar + 1;
                }
                Nuevadb.Close();

                return Tabla;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the service's tasks for one company, with no ORDER BY. Only a SQLiteException
        /// reporting a lock is retried, and every other error gives null.
        /// </summary>
        public List<TAREA> GetTareasAsociadas(int idservicio, string empresa)
        {
            try
            {
                SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };

                var ListaTareas = database.Query<TAREA>("SELECT * FROM TAREA where idServicio=" + idservicio.ToString() + " AND EMPRESA =?", empresa ?? "");
                database.Close();
                return ListaTareas;
            }
            catch (SQLiteException ex)
            {
                if (ex.HResult == -2146233088 && ex.Message.Contains("database is locked"))
                {
                    Task.Delay(100).Wait();
                    return GetTareasAsociadas(idservicio, empresa);
                }
                ShUtils.GenerarError(ex, 4, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 4, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }
          
        }

        /// <summary>
        /// This overload ignores EMPRESA, sorts by ORDEN, and returns null on any error without
        /// retrying.
        /// </summary>
        public List<TAREA> GetTareasAsociadas(int idservicio)
        {
            try
            {
                SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };

                var ListaTareas = database.Query<TAREA>("SELECT * FROM TAREA where idServicio=" + idservicio.ToString() + " ORDER BY ORDEN");
                database.Close();
                return ListaTareas;
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 4, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }
		}
        //Finaliza la tarea
        internal void FinalizarTarea(TAREA objTarea, DateTime ahora, string FinalizarSN)
        {
			// The stamp depends on the device culture. The bool returned by UpdateDatos is not
			// passed back to the caller.
			objTarea.FECHAREAL = ahora.ToShortDateString() + " " + ahora.ToShortTimeString();
			objTarea.FINALIZADO = FinalizarSN;
            objTarea.UpdateDatos(objTarea);
        }

        internal List<Mensajes> ValidarEstadoTarea(TAREA objTarea, string km, string fecha, string hora)
        {
            
            // km must be integer text. Convert.ToInt32 gives 0 for null and throws on non-numeric
            // text.
            int KM = Convert.ToInt32(km);
            List<Mensajes> erroresEncontrados = new List<Mensajes>();

            TareaCambioEstado ultimoEstado = new TareaCambioEstado();

            SERVICIO ser = new SERVICIO();
            ser = ser.GetServicio(objTarea.idServicio);

            // When the task has no recorded state change, the service's starting kilometres become
            // the lower limit.
            ultimoEstado = ultimoEstado.GetEstadoActualTarea(objTarea.idTarea, objTarea.EMPRESA);

            if (ultimoEstado == null)
            {
                // With KMINI "1200", a km of "1150" adds a message, while "1200" passes, since
                // only strictly lower values are rejected.
                if (KM < Convert.ToInt32(ser.KMINI))
                {
                    erroresEncontrados.Add(new Mensajes("Los kilómetros no pueden ser inferiores al inicio del servicio", Mensajes.enTipoMensaje.Informacion));
                }
            }
            else
            {
                // A later reading is checked against the KILOMETROS of the task's current state.
                if (KM < Convert.ToInt32(ultimoEstado.KILOMETROS))
                {
                    erroresEncontrados.Add(new Mensajes("Los kilómetros no pueden ser inferiores a la tarea anterior", Mensajes.enTipoMensaje.Informacion));
                }
            }
            // An empty list means the reading passed. Any message is created with type
            // Informacion.
            return erroresEncontrados;
        }


        /// <summary>
        /// Crea una nueva tarea apartir de un cambio recibido 
        /// </summary>
        internal TAREA FromNuevaTareaDesenganche(string idempresa, eIntegra_TareasCambios nuevaTarea, TAREA tareaRecibida, int idServicioAsociado)
        {
            // Fills and returns this instance rather than a new one, and saves nothing. idTarea,
            // FECHAREAL, LATITUD and LONGITUD are not set here.
            this.EMPRESA = idempresa;
            // CODIGO comes from the change's idLineaPedido, while IDLINEAPEDIDO below is copied
            // from tareaRecibida.
            this.CODIGO = nuevaTarea.idLineaPedido;
            this.ORDEN = nuevaTarea.Orden;
            this.TIPO = "S";
            this.CODLUG = 0;

            this.FECHAINI = tareaRecibida.FECHAINI;
            this.FECHAFIN = tareaRecibida.FECHAFIN;
            this.CONTACTO = tareaRecibida.CONTACTO;
            this.REFERENCIA = tareaRecibida.REFERENCIA;

            this.FINALIZADO = "N";
            this.DOCUMENTOS = tareaRecibida.DOCUMENTOS;
            this.MODIFICACION = tareaRecibida.MODIFICACION;                    
            this.DETALLE = tareaRecibida.DETALLE;

            // A task built this way starts unfinished with state 0, whatever the received task
            // held.
            this.ESTADOTAREA = 0;
            this.LUGAR = tareaRecibida.LUGAR;
            this.DIRECCION = tareaRecibida.DIRECCION;
            this.CODPOSTAL = tareaRecibida.CODPOSTAL;
            this.POBLACION = tareaRecibida.POBLACION;
            this.PROVINCIA = tareaRecibida.PROVINCIA;
            this.PAIS = tareaRecibida.PAIS;

            this.IDLINEACARGA = tareaRecibida.IDLINEACARGA;
            this.IDLINEAPEDIDO = tareaRecibida.IDLINEAPEDIDO;

            this.GuidPlantilla = tareaRecibida.GuidPlantilla;
            this.IDCHECKING = tareaRecibida.IDCHECKING;

            this.CODCAR = nuevaTarea.CodCar;

            // The new task is attached to the service given by the caller, not to tareaRecibida's
            // service.
            this.idServicio = idServicioAsociado;



            return this;
        }
    }
}
