/*
 * Stores a device registration record (key, date, company name) in a local SQLite table via
 * sqlite-net, the class being both the row and its data access. Each method opens its own
 * connection to the ShComandos.GetRuta() path, with a three-second busy timeout so a locked
 * database is retried, runs one operation and closes. GetActivo needs at least one row, which
 * ExisteRegistroAPP can confirm first.
 */
using SQLite;
using System;
using MelmeVel.Clases;
using System.Collections.Generic;

namespace MelmeVel.Modelo.Salida
{
    class RegistroDispositivoMovil
    {
        int mId;
        string mApyKeyRegistro = "";
        DateTime mFechaRegistro;
        string mNombreEmpresaRegistro;

        [PrimaryKey, AutoIncrement]
        public int Id { get { return mId; } set { mId = value; } }
        [NotNull]
        public string ApyKeyRegistro { get { return mApyKeyRegistro; } set { mApyKeyRegistro = value; } }
        public DateTime FechaRegistro { get { return mFechaRegistro; } set { mFechaRegistro = value; } }
        public string NombreEmpresaRegistro { get { return mNombreEmpresaRegistro; } set { mNombreEmpresaRegistro = value; } }

        public RegistroDispositivoMovil GetUsuario(int idultimousuario)
        {
            var _usuario = new RegistroDispositivoMovil();

            // The second argument stores DateTime values as ticks, so FechaRegistro is saved as an
            // integer.
            var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };

            // Get finds the row by primary key and throws when no row has that Id; the instance
            // created above is discarded.
            _usuario = db.Get<RegistroDispositivoMovil>(idultimousuario);
            db.Close();

            return _usuario;
        }

        public bool InsertarDatos(RegistroDispositivoMovil Datos)
        {
            try
            {
                var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
                {
                    BusyTimeout = new TimeSpan(0, 0, 3)
                };

                // Insert returns the number of rows added, so 1 means success, and AutoIncrement
                // fills Datos.Id.
                int aux = db.Insert(Datos);
                db.Close();
                if (aux > 0)
                {
                    return true;
                }
                return false;
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        public bool Delete(int idultimousuario)
        {
            var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };
            int i = db.Delete<RegistroDispositivoMovil>(idultimousuario);
            db.Close();
            return i != 0;
        }

        public bool ExisteRegistroAPP()
        {
            try
            {
                var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
                {
                    BusyTimeout = new TimeSpan(0, 0, 3)
                };
                // A zero count and a SQLite error such as a missing table both give false.
                int aux = db.ExecuteScalar<int>("SELECT Count(*) FROM RegistroDispositivoMovil");
                db.Close();
                return aux > 0;
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        internal RegistroDispositivoMovil GetActivo()
        {
            var _usuario = new RegistroDispositivoMovil();

            var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };

            List<RegistroDispositivoMovil> m = db.Query<RegistroDispositivoMovil>("SELECT * FROM RegistroDispositivoMovil ");
            db.Close();

            // Returns the first row the query yields; on an empty table m[0] throws
            // ArgumentOutOfRangeException.
            return m[0];
        }

        internal void DeleteAll()
        {
            var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };

            // Removes every row but keeps the table; the scalar result is ignored.
            db.ExecuteScalar<int>("DELETE FROM RegistroDispositivoMovil ");
            db.Close();
        }
    }
}
