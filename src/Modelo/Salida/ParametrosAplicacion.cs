/*
 * Maps the ParametrosAplicacion SQLite table, where each row is keyed by idParametro and carries a
 * description plus string, integer, real, date and boolean values. The methods read, insert,
 * update or delete one row, or clear the table, each on its own connection to the path from
 * ShComandos.GetRuta().
 */
using System;
using SQLite;
using MelmeVel.Clases;

namespace MelmeVel.Modelo.Salida
{
    class ParametrosAplicacion
    {
        private int mIdParametro;
        /// <summary>
        /// The key has no AutoIncrement, so the caller picks idParametro, and inserting an existing
        /// key fails.
        /// </summary>
        [PrimaryKey]
        public int idParametro { get { return mIdParametro; }set { mIdParametro = value; } }

        public string Detalle { get; set; }
        public string ValorCadena { get; set; }
        public int ValorEntero { get; set; }
        public Double ValorReal { get; set; }
        public DateTime ValorFecha { get; set; }
        public bool ValorBooleano { get; set; }

        public ParametrosAplicacion()
        {
        }


        /// <summary>
        /// Opens the connection read-only. A missing key makes Get throw to the caller, since there
        /// is no try block.
        /// </summary>
        public ParametrosAplicacion GetParametro(int idparametro)
        {
            ParametrosAplicacion Datos = new ParametrosAplicacion();

            using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = new TimeSpan(0, 0, 3) };
            Datos = db.Get<ParametrosAplicacion>(idparametro);
            db.Close();
            return Datos;
        }


        /// <summary>
        /// No key is copied back because the caller supplies it. A SQLiteException, such as one
        /// from a duplicate key, returns false.
        /// </summary>
        public bool InsertarDatos(ParametrosAplicacion Datos)
        {
            try
            {
                using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

                int nInsertados = db.Insert(Datos);
                db.Close();

                if (nInsertados > 0)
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


        public bool Delete(int idParametro)
        {
            using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

            int rows = db.Delete<ParametrosAplicacion>(idParametro);
            db.Close();


            if (rows != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Overwrites the row whose key equals Datos.idParametro and returns false when none
        /// matches; errors propagate.
        /// </summary>
        public bool Update(ParametrosAplicacion Datos)
        {
            using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };

            int rows = db.Update(Datos);
            db.Close();

            return (rows != 0);
        }

        /// <summary>
        /// Clears every row; the scalar result is not used.
        /// </summary>
        internal void DeleteAll()
        {
            using SQLiteConnection db = new SQLiteConnection(ShComandos.GetRuta()) { BusyTimeout = new TimeSpan(0, 0, 3) };
            int numero = db.ExecuteScalar<int>("DELETE FROM ParametrosAplicacion ");
            db.Close();
        }
    }

}
