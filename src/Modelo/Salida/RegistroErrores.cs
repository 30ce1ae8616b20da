/*
 * Maps the RegistroErrores SQLite table, where each row holds an error text, a step number and a
 * timestamp under a generated IdError. InsertarError builds a row stamped with
 * ShUtils.fechaHoraActual() and stores it through InsertarDatos. The other methods fetch or delete
 * one row by key, test whether any rows exist, or clear the table. ExistenErroresAsync inserts a
 * row when the table is empty.
 */
using System;
using SQLite;
using MelmeVel.Clases;

namespace MelmeVel.Modelo.Salida
{
    class RegistroErrores
    {
        private int mIdError;
        [PrimaryKey, AutoIncrement]
        public int  IdError {  get { return mIdError; } set { mIdError = value; } }

        private string mError;
        public string  DetalleError { get { return mError; } set { mError = value; } }

        private int mPaso;
        public int Paso { get { return mPaso; } set { mPaso = value; } }

        private DateTime mFechaHora;
        public DateTime FechaHora { get { return mFechaHora; } set { mFechaHora = value; } }

        /// <summary>
        /// Fetches by key; a missing key makes Get throw to the caller.
        /// </summary>
        public RegistroErrores GetError(int idError) {

            RegistroErrores Datos = new RegistroErrores();

            SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

            Datos = db.Get<RegistroErrores>(idError);

            db.Close();
            return Datos;

        }
        /// <summary>
        /// Because InsertarDatos runs on this instance, the generated key ends up both on the new
        /// record and on this object. The return value is InsertarDatos' success flag.
        /// </summary>
        public bool InsertarError(string detalleerror, int paso)
        {
            RegistroErrores Datos = new RegistroErrores();
            Datos.DetalleError = detalleerror;
            Datos.Paso = paso;
            Datos.FechaHora = ShUtils.fechaHoraActual();

            return InsertarDatos(Datos);
        }
        /// <summary>
        /// Only SQLiteException becomes false; other exceptions reach the caller.
        /// </summary>
        public bool InsertarDatos(RegistroErrores Datos)
        {
            try
            {
                using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

                int nInsertados = db.Insert(Datos);
                db.Close();

                if (nInsertados > 0)
                {
                    IdError = Datos.IdError;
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
        /// Deletes by key and returns false when no row had that key.
        /// </summary>
        public bool Delete(int iderror)
        {
            SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

            int rows = db.Delete<RegistroErrores>(iderror);
            db.Close();


            return (rows != 0);
        }

        /// <summary>
        /// Reads the count before anything is inserted. If the table was empty, it inserts a row
        /// and still returns false, so the next call returns true.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ExistenErroresAsync()
        {
            try
            {
                SQLiteAsyncConnection db = new SQLiteAsyncConnection(ShComandos.GetRuta());
                int numero = await db.ExecuteScalarAsync<int>("SELECT Count(*) FROM RegistroErrores");
                    db.CloseAsync();
                if (numero == 0)
                {
                    RegistroErrores Datos= new RegistroErrores();
                    Datos.IdError = 1;
                    Datos.InsertarDatos(Datos);
                }
                return (numero > 0);
            }
            catch (SQLiteException)
            {

                return false;
            }
            
        }

        /// <summary>
        /// Synchronous count check without the insert; a SQLiteException reads as no errors.
        /// </summary>
        public bool ExistenErrores()
        {
            try
            {
                SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };
                int numero = db.ExecuteScalar<int>("SELECT Count(*) FROM RegistroErrores");
                db.Close();
                return (numero > 0);
            }
            catch (SQLiteException)
            {

                return false;
            }


        }


        /// <summary>
        /// Removes every row; the scalar result is not used.
        /// </summary>
        internal void DeleteAll()
        {
            SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };
            int numero = db.ExecuteScalar<int>("DELETE FROM RegistroErrores ");
            db.Close();
            
        }
    }

}
