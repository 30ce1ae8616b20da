/*
 * Maps the ParametrosWap SQLite table. Its rows hold parameter values with company, sub-company,
 * description, version and notes, stored under a generated Id that is separate from IdParametro.
 * Rows are inserted one at a time, deleted by Id, listed in full or all removed, each call on its
 * own connection to the path from ShComandos.GetRuta().
 */
using System;
using System.Collections.Generic;
using SQLite;
using MelmeVel.Clases;

namespace MelmeVel.Modelo.Salida
{
    public class ParametrosWap
    {
        /// <summary>
        /// Id is the generated key. IdParametro is an ordinary column, so the same IdParametro can
        /// appear in several rows.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int IdParametro { get; set; }
        public int CodEmpresa { get; set; }
        public string CodSubEmpresa { get; set; }
        public string Descripcion { get; set; }
        public string ValorCadena { get; set; }
        public string ValorFecha { get; set; }
        public bool ValorBooleano { get; set; }
        public int ValorEntero { get; set; }
        public int ValorReal { get; set; }
        public string Version { get; set; }
        public string Notas { get; set; }

        public ParametrosWap()
        {
        }

        /// <summary>
        /// Insert writes the new Id into Datos, which is copied onto this instance; only
        /// SQLiteException yields false.
        /// </summary>
        public bool InsertarDatos(ParametrosWap Datos)
        {
            try
            {
                using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

                int nInsertados = db.Insert(Datos);
                db.Close();

                if (nInsertados > 0)
                {
                    Id = Datos.Id;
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

        /// <summary>
        /// Deletes by generated Id, not by IdParametro, and returns false when no row has that Id.
        /// </summary>
        public bool Delete(int id)
        {
            using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

            int rows = db.Delete<ParametrosWap>(id);
            db.Close();


            return (rows!=0);
        }

        internal void DeleteAll()
        {
            using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };
            int numero = db.ExecuteScalar<int>("DELETE FROM ParametrosWap ");
            db.Close();
        }
        /// <summary>
        /// Copies every row into a new list in the order the table query returns them. On a
        /// "database is locked" failure with this HResult, it waits 100 ms and calls itself again,
        /// with no retry limit. Any other error is logged in detail and rethrown.
        /// </summary>
        internal List<ParametrosWap> GetAll()
        {
            try
            {
                List<ParametrosWap> lista = new List<ParametrosWap>();
                using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };
                var table = db.Table<ParametrosWap>();
                foreach (var tab in table)
                {
                    lista.Add(tab);
                }

                db.Close();
                return lista;
            }
            catch (Exception e2)
            {
                if (e2.HResult == -2146233088 && e2.Message.Contains("database is locked")) { System.Threading.Tasks.Task.Delay(100).Wait(); return GetAll(); }
                else
                {
                    ShUtils.GenerarInformacion("HResult: " + e2.HResult + " - Exception: " + e2.Message + " - Inner Exception: " + e2.InnerException?.Message + " - Source: " + e2.Source + " - Stack Trace: " + e2.StackTrace, 0, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    throw;
                }
            }
        }
    }
}
