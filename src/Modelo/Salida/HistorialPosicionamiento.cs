/*
 * Stores position fixes in a local SQLite table, one row per reading with time, coordinates,
 * provider, speed and a Procesado flag. Each method opens its own connection, does one operation
 * and closes it. GetUltimo returns the most recently inserted fix and falls back to a
 * zero-coordinate record when none can be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelmeVel.Clases;
using Newtonsoft.Json;
using SQLite;

namespace MelmeVel.Modelo.Salida
{
    public class HistorialPosicionamiento
    {



        /// <summary>
        /// SQLite generates this on insert in increasing order, which GetUltimo relies on to find
        /// the latest row.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public DateTime Fecha { get; set; }
        public double Latitud { get; set; }
        public double Longitud { get; set; }
        public string Proveedor { get; set; }
        public bool Procesado { get; set; }
        public float Speed { get; set; }
        public long Time { get; set; }


        public HistorialPosicionamiento()
        {
        }

        public HistorialPosicionamiento GetRegistro(int id)
        {
            HistorialPosicionamiento gDatos = new HistorialPosicionamiento();
            var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = TimeSpan.FromSeconds(3) };
            // Unlike the other readers here, there is no catch, so a failed Get is thrown to the
            // caller.
            gDatos = db.Get<HistorialPosicionamiento>(id);
            db.Close();
            return gDatos;
        }

        public HistorialPosicionamiento GetUltimo()
        {

            try
            {
                var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly) { BusyTimeout = TimeSpan.FromSeconds(3) };
                // Rows are read newest first by ID and First takes the top one; on an empty table
                // First throws and the catch below answers.
                var gDatos = db.Query<HistorialPosicionamiento>("SELECT * FROM HistorialPosicionamiento order by ID DESC");
                db.Close();
                return gDatos.First();
            }
            catch (Exception ex)
            {
                // Besides the zero coordinates, the fallback has ID 0 and a default Fecha, so
                // callers can tell it apart from a stored fix, whose ID starts at 1.
                return new HistorialPosicionamiento() { Latitud = 0, Longitud = 0 };
            }

        }

        public async Task<bool> InsertarDatosAsync(HistorialPosicionamiento Datos)
        {
            try
            {
                var db = new SQLiteAsyncConnection(ShComandos.GetRuta(), true);
                // As in the synchronous insert, the generated key is written back into Datos and
                // then copied to this.ID.
                int insertados = await db.InsertAsync(Datos);
                db.CloseAsync();
                if (insertados > 0)
                {
                    this.ID = Datos.ID;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        public bool InsertarDatos(HistorialPosicionamiento Datos)
        {
            try
            {
                // This synchronous counterpart of InsertarDatosAsync waits up to three seconds on
                // a busy database, a setting the async version does not make.
                var db = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = TimeSpan.FromSeconds(3) };
                int insertados = db.Insert(Datos);

                db.Close();

                if (insertados > 0)
                {
                    this.ID = Datos.ID;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        public bool Delete(int id)
        {
            var db = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = TimeSpan.FromSeconds(3) };
            // When no row has this id, 0 rows are removed and the method returns false.
            int borrados = db.Delete<HistorialPosicionamiento>(id);
            db.Close();
            if (borrados > 0)
                return true;
            else
                return false;
        }

        public bool Update(HistorialPosicionamiento Datos)
        {
            var db = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = TimeSpan.FromSeconds(3) };
            // Matches on Datos.ID; a record whose ID is 0 or missing from the table changes
            // nothing and gives false.
            int actualizados = db.Update(Datos);
            db.Close();

            if (actualizados > 0)
            {
                return true;
            }
            return false;
        }

        public async Task<bool> ExistenDatos()
        {
            try
            {
                var db = new SQLiteAsyncConnection(ShComandos.GetRuta(), true);

                string sql = @"SELECT Count(*) FROM ColasComunicaciones";

                var numero = await db.ExecuteScalarAsync<int>(sql);

                db.CloseAsync();
                // Any count from 1 up gives true; 0 gives false.
                if (numero == 1)
                {
                    return true;
                }
                else if (numero > 1)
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
                return false;
            }
        }

        public async Task<List<HistorialPosicionamiento>> GetAll(string Empresa)
        {
            try
            {
                var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true) { BusyTimeout = TimeSpan.FromSeconds(3) };
                var list = db.Table<HistorialPosicionamiento>();
                List<HistorialPosicionamiento> lReunion = new List<HistorialPosicionamiento>();

                foreach (var item in list)
                {
                    // Every row is copied into the list in table order.
                    lReunion.Add(item);
                }
                db.Close();
                return lReunion;
            }
            catch (Exception e)
            {
                // An error returns null, not an empty list, so callers must check for null.
                return null;
            }

        }
    }
}
