/*
 * Maps the MERCANCIAS table of the local SQLite database and provides lookup, insert, update,
 * delete and listing helpers for it. Every method opens its own connection on
 * ShComandos.GetRuta(), read-only for queries and with a 3-second busy timeout, and closes it
 * before returning, so instances hold no connection state. Most failures become false or null,
 * some after logging through ShUtils.GenerarError. Insert and update catch only SQLiteException,
 * so other exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelmeVel.Clases;
using SQLite;

namespace MelmeVel.Modelo.Salida
{
    /// <summary>
    /// One goods line, linked to its task through idTarea; nothing in the database enforces that
    /// link.
    /// </summary>
    public class MERCANCIAS
    {
        public MERCANCIAS()
        {

        }
        /// <summary>
        /// sqlite-net fills this key during Insert; a new object keeps 0 until then.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int idMercancia { get; set; }

        public int idTarea { get; set; }
        public int CODMER { get; set; }
        public string DESMER { get; set; }
        public string PESO { get; set; }
        public int CODENV { get; set; }
        public string DESENV { get; set; }
        public double NUMENV { get; set; }
        public string VOLUMEN { get; set; }

        /// <summary>
        /// Checks for goods rows with the task's local idTarea. Rows are mapped as TAREA but only
        /// counted.
        /// </summary>
        internal bool ExistePorClave(TAREA item)
        {
            try
            {
                using SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };

                // Any row with that idTarea makes the count positive. A failure is logged and
                // reads as no rows.
                var ExistePedido = database.Query<TAREA>("SELECT * FROM MERCANCIAS where idTarea=" + item.idTarea);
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
        /// Returns null, with the error logged, when the id does not exist, because Get throws.
        /// </summary>
        public MERCANCIAS GetRegistro(int idMercancia)
        {
            try
            {
                // This instance is replaced by Get's result and never reaches the caller.
                MERCANCIAS Item = new MERCANCIAS();
                using SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };
                Item = database.Get<MERCANCIAS>(idMercancia);
                database.Close();
                return Item;
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 4, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        //Devuelve si ha sido posible insertar datos
        public bool InsertarDatos(MERCANCIAS Datos)
        {
            try
            {
                using SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = new TimeSpan(0, 0, 3) };
                // Because the key is AutoIncrement, Insert writes the new key into
                // Datos.idMercancia.
                int Retorno = database.Insert(Datos);
                database.Close();

                if (Retorno > 0)
                {
                    // Copies the key onto this instance as well, so a caller that holds this
                    // object rather than Datos also sees the new id.
                    this.idMercancia = Datos.idMercancia;
                    return true;
                }
                else
                {
                    return false;
                }


            }
            catch (SQLiteException)
            {
                return false;
            }

        }


        //Devuelve si ha sido posible actualizar los datos
        public bool UpdateDatos(MERCANCIAS Datos)
        {
            try
            {
                using SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = new TimeSpan(0, 0, 3) };
                // Update matches rows by idMercancia. Zero affected rows means no row has that
                // key, and that is reported as false.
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
            catch (SQLiteException)
            {
                return false;
            }

        }

        //Devuelve si ha sido borrado el registro
        public bool Delete(int idMercancia)
        {
            try
            {
                using SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = new TimeSpan(0, 0, 3) };
                // Returns false when no row has the id, and also when the delete fails, in which
                // case the failure is logged.
                int Retorno = database.Delete<MERCANCIAS>(idMercancia);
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
        public async Task<bool> ExistenRegistros()
        {

            // Uses an async connection that is closed in finally, so it is closed on both the
            // success path and the SQLiteException path.
            SQLiteAsyncConnection db = new SQLiteAsyncConnection(ShComandos.GetRuta(), true);
            try
            {
                // Counts the rows without loading them.
                var numero = await db.ExecuteScalarAsync<int>("SELECT Count(*) FROM MERCANCIAS");
                return (numero > 0);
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

        //Devuelve la lista de registros en la tabla
        public async Task<List<MERCANCIAS>> GetAll()
        {
            try
            {
                using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };

                // TableQuery is lazy: the rows are read during the foreach, while db is still
                // open.
                TableQuery<MERCANCIAS> TABLADB = db.Table<MERCANCIAS>();
                var Tabla = new List<MERCANCIAS>();
                foreach (var s in TABLADB)
                {
                    Tabla.Add(s);
                }
                db.Close();

                return Tabla;
            }
            catch (Exception)
            {
                // Any error returns null rather than an empty list, so callers must check for
                // null.
                return null;
            }
        }


        /// <summary>
        /// Builds "idMercancia-DESMER" strings; count and rows come from two separate queries.
        /// </summary>
        public string[] GetAllTable()
        {
            try
            {
                using SQLiteConnection Nuevadb = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };

                TableQuery<MERCANCIAS> TABLADB = Nuevadb.Table<MERCANCIAS>();
                // The array is sized from a separate count query that runs before the rows are
                // enumerated.
                string[] Tabla = new string[TABLADB.Count()];
                int Lugar = 0;
                foreach (var s in TABLADB)
                {
                    // Example: row 7 with DESMER "Cajas" gives "7-Cajas", and a null DESMER gives
                    // "7-".
                    Tabla[Lugar] = s.idMercancia.ToString() + "-" + s.DESMER;
                    Lugar = Lugar + 1;
                }
                Nuevadb.Close();

                return Tabla;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Goods of one local task in no set order; null if the query fails.
        /// </summary>
        public List<MERCANCIAS> GetMercanciasAsociadas(int idTarea)
        {
            try
            {
                using SQLiteConnection database = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };

                // The int parameter keeps the SQL text to digits only. An empty list means the
                // task has no goods.
                var ListaMercancias = database.Query<MERCANCIAS>("SELECT * FROM MERCANCIAS where idTarea=" + idTarea.ToString());
                database.Close();
                return ListaMercancias;
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 4, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

    }
}
