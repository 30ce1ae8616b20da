/*
 * Stores and reads recorded task status changes in the local SQLite database at
 * ShComandos.GetRuta(). Each method opens its own connection with a three-second busy timeout and
 * closes it before returning. Query methods open the database read-only, and no connection is
 * shared between calls. Rows for one task and company come back newest first by id.
 * GetEstadoActualTarea uses that order to pick the current state, and DeleteAll uses it to clear a
 * task's history one row at a time. Insert, update and delete all go by the autoincrement id.
 */
using MelmeVel.Clases;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MelmeVel.Modelo.Salida
{
    /// <summary>
    /// Row for one recorded status change of a task; id is assigned by SQLite on insert and is the
    /// key used by GetRegistro, Delete and UpdateDatos.
    /// </summary>
    public class TareaCambioEstado
    {

        public TareaCambioEstado()
        { }
        #region
        [SQLite.PrimaryKeyAttribute, SQLite.AutoIncrementAttribute]
        public int id { get; set; }
        public int idServicio { get; set; }
        public string EMPRESA { get; set; }
        public int CODTAR { get; set; }
        public int ORDEN { get; set; }
        public string FECHAREAL { get; set; }
        public string LATITUD { get; set; }
        public string LONGITUD { get; set; }
        public int KILOMETROS { get; set; }
        public string FECHAMANUAL { get; set; }
        public int ESTADOACTUAL { get; set; }
        #endregion
        #region Métodos de la clase

        internal bool ExistePorClave(TareaCambioEstado item)
        {
            using var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true)
            { BusyTimeout = System.TimeSpan.FromSeconds(3) };

            // A null company is replaced by an empty string on the caller's own object. The SQL
            // compare EMPRESA=? then never matches rows whose EMPRESA is NULL.
            if (item.EMPRESA == null) item.EMPRESA = "";
            List<TAREA> lis = db.Query<TAREA>("SELECT * FROM TareaCambioEstado where EMPRESA=? AND id=?", item.EMPRESA, item.id);
            db.Close();

            // True when at least one row matched both company and id.
            return lis.Count > 0;

        }

        internal List<TareaCambioEstado> GetTareasEstadoPorTarea(int idTarea, string idempresa)
        {
            using var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true)
            { BusyTimeout = System.TimeSpan.FromSeconds(3) };

            // A null company is queried as an empty string. Sorting by id descending puts the most
            // recently inserted change first. No match gives an empty list, not null.
            List<TareaCambioEstado> tareas = db.Query<TareaCambioEstado>("SELECT * FROM TareaCambioEstado where EMPRESA=? AND CODTAR=? ORDER BY id DESC", idempresa ?? "", idTarea);
            db.Close();

                return tareas;

        }

        /// <summary>
        /// Ontiene el último registro de estado que existe para esta tarea
        /// </summary>
        /// <returns></returns>
        internal TareaCambioEstado GetEstadoActualTarea(int idTarea , string idempresa)
        {

            using var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true)
            { BusyTimeout = System.TimeSpan.FromSeconds(3) };
            List<TareaCambioEstado> tareas = db.Query<TareaCambioEstado>("SELECT * FROM TareaCambioEstado where EMPRESA=? AND CODTAR=? ORDER BY id DESC", idempresa ?? "", idTarea);
            db.Close();
            try
            {
                // With no rows, First throws InvalidOperationException and the catch turns it into
                // null. Otherwise the first element is the row with the highest id for this task
                // and company.
                if (tareas.First() == null) return null;

                return tareas.First();
            }
            catch (Exception)
            {
                return null;
                
            }
           
        }

        public TareaCambioEstado GetRegistro(int idCambio)
        {
            using var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true)
            { BusyTimeout = System.TimeSpan.FromSeconds(3) };

            // The lookup is by primary key. An exception from Get, such as one for a key with no
            // row, is not caught here and reaches the caller.
            TareaCambioEstado Dato = db.Get<TareaCambioEstado>(idCambio);
            db.Close();
            return Dato;
        }

        /// <summary>
        /// Función para insertar datos
        /// </summary>
        /// <param name="Datos">Estos son objetos de clase tipo TareaCambioEstado</param>
        public bool InsertarDatos(TareaCambioEstado Datos)
        {
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };
                // Insert returns the number of rows added and fills Datos.id with the key SQLite
                // assigned.
                int i = db.Insert(Datos);
                db.Close();

                if (i > 0)
                {
                    // The new key is also copied to the instance the method was called on, which
                    // is the same object when called as x.InsertarDatos(x). Only SQLiteException
                    // is caught; other exceptions reach the caller.
                    id = Datos.id;
                    return true;
                }
                else { return false; }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        /// <summary>
        /// Función para actualizar datos
        /// </summary>
        /// <param name="Datos">Estos son objetos de clase tipo TareaCambioEstado</param>
        public bool UpdateDatos(TareaCambioEstado Datos)
        {
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };

                // Update matches the row by Datos.id, so an id with no row updates nothing and
                // yields false.
                int i = db.Update(Datos);
                db.Close();

                if (i > 0)
                { return true; }
                else { return false; }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        /// <summary>
        /// Función para eliminar datos
        /// </summary>
        public bool Delete(int idCambio)
        {
            using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
            { BusyTimeout = System.TimeSpan.FromSeconds(3) };
            // There is no try here, so a database error reaches the caller. A key with no row
            // deletes nothing and gives false.
            int i = db.Delete<TareaCambioEstado>(idCambio);
            db.Close();

            if (i != 0)
            { return true; }
            else { return false; }
        }

        /// <summary>
        /// Función que obtiene todos los datos
        /// </summary>
        public async Task<List<TareaCambioEstado>> GetAll()
        {

            // The method has no await and runs synchronously. Any exception, including one raised
            // while reading rows, turns the whole result into null rather than a partial list.
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };
                var query = db.Table<TareaCambioEstado>();

                List<TareaCambioEstado> tareas = new List<TareaCambioEstado>();
                foreach (var tarea in query)
                {
                    tareas.Add(tarea);
                }
                db.Close();
                return tareas;
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Uses its own async connection, closed in the finally.
        /// </summary>
        public async Task<bool> ExistenCambios()
        {
            var db = new SQLiteAsyncConnection(ShComandos.GetRuta(), true);
            try
            {
                var query = await db.ExecuteScalarAsync<int>("SELECT Count(*) FROM TareaCambioEstado");
                // True when the table holds at least one change. A SQLite error reads as no
                // changes.
                return (query > 0);
                

            }
            catch (SQLiteException)
            {
                return false;
            }
            finally
            {
                await db.CloseAsync();
            }

        }

        /// <summary>
        /// Función que obtiene todos los datos
        /// </summary>
        public string[] GetAllTable()
        {
            try
            {

                using var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };
                var query = db.Table<TareaCambioEstado>();

                // The array is sized from a row count taken before the rows are read, and each
                // slot is then filled in table order.
                String[] Info = new string[query.Count()];

                int i = 0;

                foreach (var tarea in query)
                {
                    // Each entry is the id, a dash and FECHAMANUAL. For example, id 12 with a null
                    // FECHAMANUAL gives "12-".
                    Info[i] = tarea.id.ToString() + "-" + tarea.FECHAMANUAL;
                    i++;
                }
                db.Close();
                return Info;
            }
            catch (Exception)
            {

                return null;
            }
        }

        internal void CambiarEstado(TareaCambioEstado objTarea, DateTime ahora, int KM)
        {
            // FECHAREAL becomes the short date and the short time of ahora, joined by one space,
            // both formatted in the current culture.
            objTarea.FECHAREAL = ahora.ToShortDateString() + " " + ahora.ToShortTimeString();
            // The row with objTarea.id is rewritten in full with the object's current values.
            objTarea.UpdateDatos(objTarea);
           
        }

        internal void DeleteAll(int idtarea, string empresa)
        {
            try
            {
                TareaCambioEstado cambios = new TareaCambioEstado();
                // The rows for this task and company are loaded first, then each is deleted by its
                // id on a connection of its own.
                foreach (TareaCambioEstado element in cambios.GetTareasEstadoPorTarea(idtarea,empresa))
                {
                    element.Delete(element.id);
                }
               
            }
            catch (Exception error)
            {
                // Any exception, such as a failed delete, is logged with code 1 and stops the
                // remaining deletes. Rows already deleted stay deleted.
                ShUtils.GenerarError(error, 1, "TareasCambio Estado DeleteAll");
            }
        }
        #endregion
    }
}
