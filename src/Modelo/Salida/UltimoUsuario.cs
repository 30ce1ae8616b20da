/*
 * Keeps the UltimoUsuario table, whose rows point to a stored UsuarioWeb through idUsuarioWeb and
 * carry a sub-company code. ExistenUsuariosAsync seeds a row pointing at idUsuarioWeb 1 when the
 * table is empty, and GetUsuarioActivo returns the first row. UsuarioWeb.ValidarUsuario then turns
 * that row's idUsuarioWeb into the stored web user. Each method opens and closes its own
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;
using MelmeVel.Clases;

namespace MelmeVel.Modelo.Salida
{
    class UltimoUsuario
    {
        private int midUltimousuario;
        private int midUsuarioWeb;

        [PrimaryKey, AutoIncrement]
        public int idUltimoUsuario { get { return midUltimousuario; } set { midUltimousuario = value; } }

        public int idUsuarioWeb { get { return midUsuarioWeb; } set { midUsuarioWeb = value; } }
        public string CodSubEmpresa { get; set; } 

        /// <summary>
        /// sqlite-net's Get throws when no row has that key.
        /// </summary>
        public UltimoUsuario GetUsuario(int idultimousuario)
        {
            var _usuario = new UltimoUsuario();

            var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };
            _usuario = db.Get<UltimoUsuario>(idultimousuario);
            db.Close();

            return _usuario;
        }

        /// <summary>
        /// Returns true when a row was inserted and false on a SQLiteException. Unlike the other
        /// classes, it copies Datos.idUsuarioWeb into this instance, not the generated
        /// idUltimoUsuario.
        /// </summary>
        public bool InsertarDatos(UltimoUsuario Datos)
        {
            try
            {
                var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
                {
                    BusyTimeout = new TimeSpan(0, 0, 3)
                };

                int aux = db.Insert(Datos);
                db.Close();
                if (aux > 0)
                {
                    idUsuarioWeb = Datos.idUsuarioWeb;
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
            int i = db.Delete<UltimoUsuario>(idultimousuario);
            db.Close();
            return i != 0;
        }

        /// <summary>
        /// On an empty table the count is 0, so a row with idUsuarioWeb 1 is inserted, yet this
        /// call still returns false; the next call counts 1 and returns true. The result of the
        /// insert is ignored.
        /// </summary>
        public async Task<bool> ExistenUsuariosAsync()
        {
            try
            {
                var db = new SQLiteAsyncConnection(@ShComandos.GetRuta(), true);
                int aux = await db.ExecuteScalarAsync<int>("SELECT Count(*) FROM UltimoUsuario");
                db.CloseAsync();
                if (aux == 0)
                {
                    UltimoUsuario lu = new UltimoUsuario
                    {
                        idUsuarioWeb = 1
                    };
                    lu.InsertarDatos(lu);
                }
                return aux > 0;
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the same count as ExistenUsuariosAsync but never seeds a row.
        /// </summary>
        public bool ExistenUsuarios()
        {
            try
            {
                var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
                {
                    BusyTimeout = new TimeSpan(0, 0, 3)
                };
                int aux = db.ExecuteScalar<int>("SELECT Count(*) FROM UltimoUsuario");
                db.Close();

                return aux > 0;
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        /// <summary>
        /// The query has no WHERE or ORDER BY, so the active user is whichever row SQLite returns
        /// first. The list indexer throws when the table is empty.
        /// </summary>
        internal UltimoUsuario GetUsuarioActivo()
        {
            var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };

            List<UltimoUsuario> m = db.Query<UltimoUsuario>("SELECT  * FROM UltimoUsuario ");
            db.Close();

            return m[0];
        }

        /// <summary>
        /// Removes every row. ExecuteScalar is used only to run the statement, and its result is
        /// discarded.
        /// </summary>
        internal void DeleteAll()
        {
            var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };

            db.ExecuteScalar<int>("DELETE FROM UltimoUsuario ");
            db.Close();
        }
    }
}
