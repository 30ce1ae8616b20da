/*
 * Keeps GDTareas records in a local SQLite database whose path comes from ShComandos.GetRuta. Each
 * record holds a URI, coordinates, three address lines and two flags, and the records are queried
 * by company code. Every method opens its own connection with a three-second busy timeout and
 * closes it before returning, so no connection is shared between calls. A successful insert starts
 * an upload pass: InsertarDatos calls ProcesarImagenesNoSubidas, which reads the current company's
 * rows that still have SubidoWeb false through GetAllSinSubir. It then hands each row's URI, idGD
 * and ClaveAmazon to AmazonWs.SubirS3.
 */
using SQLite;
using MelmeVel.Clases;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace MelmeVel.Modelo.Salida
{
    class GDTareas
    {
        /// <summary>
        /// SQLite assigns this key on insert, and GetGD, Delete and Update all address a row by it.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int idGD { get; set; }
        public string EMPRESA { get; set; }
        public int CODTAR { get; set; }
        public String URI { get; set; }
        public Double LATITUD { get; set; }
        public Double LONGITUD { get; set; }
        public String FECHA { get; set; }
        public String DIRECCION1 { get; set; }
        public String DIRECCION2 { get; set; }
        public String DIRECCION3 { get; set; }
        public String CLASE { get; set; }
        public String DESCRIPCION { get; set; }
        public Boolean PROCESADO { get; set; }
        public String ClaveAmazon { get; set; }
        /// <summary>
        /// GetAllSinSubir selects only rows where this is false, so a row is sent again on every
        /// upload pass until it is saved with true through Update.
        /// </summary>
        public Boolean SubidoWeb { get; set; }

        public GDTareas() { }


        /// <summary>
        /// Opens the database read-only, so this call cannot change it. sqlite-net's Get throws
        /// when no row has the given key, and that exception reaches the caller.
        /// </summary>
        public GDTareas GetGD(int idGD)
        {
            var gd = new GDTareas();

            // BusyTimeout makes SQLite wait up to three seconds for a lock held by another
            // connection before it fails.
            using var db = new SQLiteConnection(@ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };

            gd = db.Get<GDTareas>(idGD);
            db.Close();

            return gd;
        }

        /// <summary>
        /// Returns true only when a row was inserted. sqlite-net writes the new autoincrement key
        /// back into Datos, and that key is then copied into this instance's idGD. A
        /// SQLiteException, such as a database still locked after the three-second wait, gives
        /// false and skips the upload pass.
        /// </summary>
        public  async Task<bool> InsertarDatos(GDTareas Datos)
        {
            try
            {
                using var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
                {
                    BusyTimeout = new TimeSpan(0, 0, 3)
                };

                int aux = db.Insert(Datos);
                db.Close();
                if (aux > 0)
                {
                    idGD = Datos.idGD;
                    // The upload pass runs after the connection is closed and covers every pending
                    // row of the current company, not only Datos. It always returns true, so it
                    // cannot turn this result into false.
                    await ProcesarImagenesNoSubidas();
                    return true;
                }
                return false;
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        /// <summary>
        /// Errors from reading or uploading go to ShUtils.GenerarError and are swallowed, so the
        /// result is always true. A null list, which GetAllSinSubir returns on failure, means
        /// nothing is uploaded.
        /// </summary>
        public async Task<bool> ProcesarImagenesNoSubidas()
        {
            var gd = new GDTareas();
            List<GDTareas> lista = new List<GDTareas>();
            try {
                lista = await gd.GetAllSinSubir(ShUtils.GetEmpresaActual());
                if(lista != null)
                {
                    foreach (var cgd in lista)
                    {
                        AmazonWs.SubirS3(cgd.URI, cgd.idGD, cgd.ClaveAmazon);
                    }
                }
            }catch(Exception ex)
            {
                ShUtils.GenerarError(ex, 1);

            }
            
            return true;
        }

        /// <summary>
        /// Returns true when a row with that key was removed. Deleting the same id twice returns
        /// true the first time and false the second.
        /// </summary>
        public bool Delete(int idGD)
        {
            using var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };
            int i = db.Delete<GDTareas>(idGD);
            db.Close();
            return i != 0;
        }

        /// <summary>
        /// Rows are matched by idGD, so Datos must carry the key of an existing row; if no row
        /// changes, the result is false.
        /// </summary>
        public bool Update(GDTareas Datos)
        {
            using var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };
            int i = db.Update(Datos);
            db.Close();
            return i != 0;
        }

        /// <summary>
        /// The count uses a bound parameter. Any SQLiteException reads as "none", and the finally
        /// block closes the connection on both paths.
        /// </summary>
        public async Task<bool> ExisteGD(string Empresa)
        {
            var db = new SQLiteAsyncConnection(@ShComandos.GetRuta(), true);
            try
            {
                int aux = await db.ExecuteScalarAsync<int>("SELECT Count(*) FROM GDTareas WHERE EMPRESA=?", Empresa);
                return aux > 0;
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
        /// Reads every row and keeps those whose EMPRESA equals Empresa under an exact,
        /// case-sensitive string comparison. Any exception returns null rather than an empty list,
        /// so callers must check for null. Although declared async, it contains no await and
        /// completes synchronously.
        /// </summary>
        public async Task<List<GDTareas>> GetAll(string Empresa)
        {
            try
            {
                using var db = new SQLiteConnection(@ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly)
                {
                    BusyTimeout = new TimeSpan(0, 0, 3)
                };

                TableQuery<GDTareas> aux = db.Table<GDTareas>();
                List<GDTareas> aux2 = new List<GDTareas>();

                foreach (var x in aux)
                {
                    if (x.EMPRESA == Empresa)
                    {
                        aux2.Add(x);
                    }
                }
                db.Close();
                return aux2;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds "id-URI" strings for the company's rows; for example, idGD 7 with URI "a.jpg"
        /// gives "7-a.jpg". Any exception returns null.
        /// </summary>
        public string[] GetAllTable(string Empresa)
        {
            try
            {
                using var db = new SQLiteConnection(@ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly)
                {
                    BusyTimeout = new TimeSpan(0, 0, 3)
                };

                TableQuery<GDTareas> aux = db.Table<GDTareas>();
                string[] tabla = new string[aux.Count()];

                int i = 0;
                foreach (var x in aux)
                {
                    if (x.EMPRESA == Empresa)
                    {
                        tabla[i] = x.idGD.ToString() + "-" + x.URI;
                        i++;
                    }
                }
                db.Close();
                return tabla;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns rows that match both the task code and the company, or an empty list when none
        /// match. Exceptions are not caught here.
        /// </summary>
        public List<GDTareas> GetGDAsociados(int codigotarea, string Empresa)
        {
            using var db = new SQLiteConnection(@ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };

            List<GDTareas> lista = db.Query<GDTareas>("SELECT * FROM GDTareas where CODTAR=" + codigotarea.ToString() + " AND EMPRESA=?", Empresa);
            db.Close();

            return lista;
        }

        /// <summary>
        /// Runs the same full-table scan as GetAll with an extra check on SubidoWeb. It returns
        /// null on any exception, and ProcesarImagenesNoSubidas treats null as nothing to upload.
        /// </summary>
        internal async Task<List<GDTareas>> GetAllSinSubir(string Empresa)
        {
            try
            {
                using var db = new SQLiteConnection(@ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly)
                {
                    BusyTimeout = new TimeSpan(0, 0, 3)
                };

                TableQuery<GDTareas> aux = db.Table<GDTareas>();
                List<GDTareas> aux2 = new List<GDTareas>();

                foreach (var x in aux)
                {
                    if (x.EMPRESA == Empresa && x.SubidoWeb == false)
                    {
                        aux2.Add(x);
                    }
                }
                db.Close();
                return aux2;
            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}
