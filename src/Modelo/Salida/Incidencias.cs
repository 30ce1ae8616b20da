/*
 * Maps a row of the Incidencias SQLite table through sqlite-net attributes and also serves as that
 * table's data-access object. Each method opens its own connection to the path from
 * ShComandos.GetRuta(), runs one operation and closes it. The methods read by primary key, insert,
 * update, delete, count, or filter by the EMPRESA column. They ignore the calling instance's field
 * values, except that InsertarDatos copies the generated key back onto it. Some methods log and
 * return null or false, some only return false or null, and the task query logs and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SQLite;
using MelmeVel.Clases;

namespace MelmeVel.Modelo.Salida
{
    public class Incidencias
    {
        public Incidencias()
        {
        }

        private int mIdINCIDENCIA;         
        /// <summary>
        /// IDINCIDENCIA is generated by SQLite on insert and is the key that Get, Delete and Update
        /// use to find the row.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int IDINCIDENCIA
        { get { return mIdINCIDENCIA; } set { mIdINCIDENCIA = value; } }

        private string mEmpresa;
        public string EMPRESA
        { get { return mEmpresa; } set { mEmpresa = value; } }

        private int mCodTarea;
        public int CODTAR
        { get { return mCodTarea; } set { mCodTarea = value; } }

        private string mAsociadaA;
        public string ASOCIADAA
        { get { return mAsociadaA; } set { mAsociadaA = value; } }

        private int mCodIncidencia;
        public int CODINDICENCIA
        { get { return mCodIncidencia; } set { mCodIncidencia = value; } }

        /// <summary>
        /// FECHA is stored as plain text, so its format is whatever the caller writes.
        /// </summary>
        private string mFecha;
        public string FECHA
        { get { return mFecha; } set { mFecha = value; } }

        private double mImporte;
        public double IMPORTE
        { get { return mImporte; } set { mImporte = value; } }

        private string mMotivo;
        public string DESCRIPCION
        { get { return mMotivo; } set { mMotivo = value; } }

        private bool mEstado;
        public bool PROCESADO
        { get { return mEstado; } set { mEstado = value; } }

        private int mIdIncidenciaWeb;
        public int IDINCIDENCIAWEB
        { get { return mIdIncidenciaWeb; } set { mIdIncidenciaWeb = value; } }



        /// <summary>
        /// Looks up one row by primary key. When no row has that key, Get throws, so the catch logs
        /// the error and the method returns null. The Incidencias created first is always replaced
        /// or discarded.
        /// </summary>
        public Incidencias GetINCIDENCIA(int idIncidencia)
        {
            Incidencias IND = new Incidencias();


            // Each call opens a connection with a 3-second busy timeout, so a lock held by another
            // connection is waited on before SQLite reports it. The using declaration disposes the
            // connection even if the operation throws.
            try
            {
                using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

                IND = db.Get<Incidencias>(idIncidencia);

                db.Close();
                return IND;
            }
            catch (Exception e)
            {
                ShUtils.GenerarError(e, 4, MethodBase.GetCurrentMethod().Name);

                return null;
            }
        }

        /// <summary>
        /// Insert writes the generated key into Datos.IDINCIDENCIA, and that key is then copied
        /// onto this instance. Both x.InsertarDatos(x) and a call on a separate object therefore
        /// leave the caller holding the new key. Only SQLiteException becomes false; other
        /// exceptions reach the caller.
        /// </summary>
        public bool InsertarDatos(Incidencias Datos)
        {
            try
            {
                using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

                int nInsertados = db.Insert(Datos);
                db.Close();

                // Insert returns the number of rows added, 1 when the row was written.
                if (nInsertados > 0)
                {
                    IDINCIDENCIA = Datos.IDINCIDENCIA;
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
        /// Deletes by primary key and returns true when at least one row was removed. An unknown id
        /// removes zero rows and returns false instead of throwing.
        /// </summary>
        public bool Delete(int idIncidencia)
        {
            try
            {
                using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

                int rows = db.Delete<Incidencias>(idIncidencia);
                db.Close();



                return (rows!=0);
            }
            catch (Exception e)
            {
                ShUtils.GenerarError(e, 4, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }


        /// <summary>
        /// Update finds the row by Datos.IDINCIDENCIA and overwrites its other columns from Datos.
        /// It returns false when no row has that key.
        /// </summary>
        public bool Update(Incidencias Datos)
        {
            try
            {
                using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

                int rows = db.Update(Datos);
                db.Close();

                return (rows!=0);
            }
            catch (Exception e)
            {
                ShUtils.GenerarError(e, 4, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

       


        /// <summary>
        /// Counts the company's rows using a bound parameter and reports whether any exist. The
        /// async connection is closed in finally, whether the query succeeds or throws, and a
        /// SQLiteException reads as none existing.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ExisteINCIDENCIA(string Empresa)
        {
            SQLiteAsyncConnection db = new SQLiteAsyncConnection(ShComandos.GetRuta());
            try
            {
                int numero = await db.ExecuteScalarAsync<int>("SELECT Count(*) FROM Incidencias WHERE EMPRESA=?", Empresa);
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


        /// <summary>
        /// Reads the whole table and keeps rows whose EMPRESA equals the argument by ordinal,
        /// case-sensitive string equality, so null matches only rows with null EMPRESA. With no
        /// await, the method runs synchronously and returns an already completed task. Any
        /// exception yields null.
        /// </summary>
        public async System.Threading.Tasks.Task<List<Incidencias>> GetAll(string Empresa)
        {
            try
            {
                using SQLiteConnection conn = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };
                var table = conn.Table<Incidencias>();

                var tabnew = new List<Incidencias>();

                foreach (var tab in table)
                {
                    if (tab.EMPRESA == Empresa)
                    {
                        tabnew.Add(tab);
                    }
                }

                conn.Close();
                return tabnew;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds "id-description" strings: id 7 with description "X" gives "7-X". The array has
        /// one slot per row in the whole table and matches are packed from index 0. With 10 rows of
        /// which 3 match, slots 3 to 9 stay null.
        /// </summary>
        public string[] GetAllTable(string Empresa)
        {
            try
            {
                using SQLiteConnection conn = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };
                var table = conn.Table<Incidencias>();

                // table.Count() runs its own COUNT query before the loop reads the rows.
                string[] cad = new string[table.Count()];

                int nidx = 0;
                foreach (var tab in table)
                {
                    if (tab.EMPRESA == Empresa)
                    {
                        cad[nidx] = tab.IDINCIDENCIA.ToString() + "-" + tab.DESCRIPCION;
                        nidx = nidx + 1;
                    }
                }

                conn.Close();
                return cad;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public List<Incidencias> GetIncidenciasAsociadas(int codigotarea, string Empresa)
        {
            try
            {
                using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

                // The integer task code is written into the SQL text, while the company is bound
                // through the ? parameter.
                List<Incidencias> lista = db.Query<Incidencias>("SELECT * FROM Incidencias where CODTAR=" + codigotarea.ToString() + " AND EMPRESA=?", Empresa);

                db.Close();
                return lista;
            }
            catch (Exception e2)
            {
                // When the exception has this HResult and a "database is locked" message, the
                // method blocks the thread for 100 ms and calls itself again. It repeats for as
                // long as the lock lasts, and each retry opens a new connection.
                if (e2.HResult == -2146233088 && e2.Message.Contains("database is locked")) { System.Threading.Tasks.Task.Delay(100).Wait(); return GetIncidenciasAsociadas(codigotarea,Empresa); }
                else
                {
                    // Any other failure is logged with HResult, message, inner message, source and
                    // stack trace, then rethrown unchanged by the bare throw.
                    ShUtils.GenerarInformacion("HResult: " + e2.HResult + " - Exception: " + e2.Message + " - Inner Exception: " + e2.InnerException?.Message + " - Source: " + e2.Source + " - Stack Trace: " + e2.StackTrace, 0, MethodBase.GetCurrentMethod().Name);
                    throw;
                }
            }
        }






    }
}
