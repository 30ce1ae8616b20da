/*
 * Maps the Mercancias SQLite table through sqlite-net and serves as its data-access object. Each
 * method opens and closes its own connection to the path from ShComandos.GetRuta(). The methods
 * fetch, insert and delete single rows by key, check whether the table has rows, and clear it.
 * ExistenRegistrosAsync also inserts one row when the table is empty, so later checks find a
 * non-empty table.
 */
using System;
using System.Collections.Generic;
using SQLite;
using MelmeVel.Clases;

namespace MelmeVel.Modelo.Salida
{
    class Mercancias
    {
        public Mercancias()
        {
        }

        private int mIdMERCANCIA;
        [PrimaryKey, AutoIncrement]
        public int IDMERCANCIA
        { get { return mIdMERCANCIA; } set { mIdMERCANCIA = value; } }

        private string mEmpresa;
        public string EMPRESA
        { get { return mEmpresa; } set { mEmpresa = value; } }

        private int mCodigo;
        public int CODIGO
        { get { return mCodigo; } set { mCodigo = value; } }

        private string mDescripcion;
        public string DESCRIPCION
        { get { return mDescripcion; } set { mDescripcion = value; } }



        public List<Mercancias> GetProductos(int numeroTarea)
        {
            List<Mercancias> mercancias = new List<Mercancias>();

            
            return mercancias;
        }

        /// <summary>
        /// Fetches one row by key with no try block, so a missing key or database error reaches the
        /// caller as Get's exception.
        /// </summary>
        public Mercancias GetProducto(int IDMERCANCIA)
        {
            Mercancias m = new Mercancias();

            using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

            m = db.Get<Mercancias>(IDMERCANCIA);

            db.Close();
            return m;

        }





        /// <summary>
        /// Insert fills Datos.IDMERCANCIA with the generated key, which is copied onto this
        /// instance. Only SQLiteException becomes false.
        /// </summary>
        public bool InsertarDatos(Mercancias Datos)
        {
            try
            {
                using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

                int nInsertados = db.Insert(Datos);
                db.Close();

                if (nInsertados > 0)
                {
                    IDMERCANCIA = Datos.IDMERCANCIA;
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
        /// Deletes by key and returns false for an unknown key. Database errors propagate because
        /// there is no try block.
        /// </summary>
        public bool Delete(int idMercancia)
        {
            using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

            int rows = db.Delete<Mercancias>(idMercancia);
            db.Close();

            return (rows != 0);
        }

        /// <summary>
        /// Returns the count as read before any insert. On an empty table it adds a new row through
        /// InsertarDatos and still returns false, so the next call returns true. The connection is
        /// closed in finally on every path.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ExistenRegistrosAsync()
        {
            SQLiteAsyncConnection db = new SQLiteAsyncConnection(ShComandos.GetRuta());
            try
            {
                int numeroregistros = await db.ExecuteScalarAsync<int>("SELECT Count(*) FROM Mercancias");
                if (numeroregistros == 0)
                {
                    Mercancias Datos = new Mercancias();
                    Datos.IDMERCANCIA = 1;
                    Datos.InsertarDatos(Datos);
                }
                return (numeroregistros > 0);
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
        /// Synchronous form of the row check without the insert; a SQLiteException reads as no
        /// rows.
        /// </summary>
        public bool ExistenRegistros()
        {
            try
            {
                using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };
                int numero = db.ExecuteScalar<int>("SELECT Count(*) FROM Mercancias");
                db.Close();
                return (numero > 0);
            }
            catch (SQLiteException)
            {

                return false;
            }


        }


        /// <summary>
        /// Removes every row with a DELETE run through ExecuteScalar. The returned value is not
        /// used, and errors propagate.
        /// </summary>
        internal void DeleteAll()
        {

            using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };
            int numero = db.ExecuteScalar<int>("DELETE FROM Mercancias ");
            db.Close();

        }
    }

}
