/*
 * Persists outgoing messages in a local SQLite table and sends the unsent ones. Each row stores a
 * company, an entity code, a message class and its JSON. TransmitirDatosPendientes reads the
 * current company's unsent rows through GetAllSinTransmitir and wraps each in a ColaMensajes. It
 * marks a row PROCESADO, with a new ULTIMOENVIO, only when the send call reports success. Every
 * method opens and closes its own connection to the path from ShComandos.GetRuta; reads open
 * read-only, and the synchronous connections wait up to three seconds on a busy database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelmeVel.Clases;
using MelmeVel.Modelo.Salida;
using Newtonsoft.Json;
using SQLite;



namespace MelmeVel.Modelo.Salida
{
    class ColasComunicaciones
    {
        private int mCLASEMENSAJE;

        public ColasComunicaciones()
        {
        }

        /// <summary>
        /// SQLite assigns this on insert; Get, Delete and Update all locate the row by it.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string EMPRESA { get; set; }
        public int ENTIDAD { get; set; }
        public int TIPO { get; set; }
        public string MENSAJEJSON { get; set; }
        public DateTime ULTIMOENVIO { get; set; }
        public string RESPUESTAJSON { get; set; }
        /// <summary>
        /// Holds the numeric value of a ColaMensajes.enTipoMensaje member, cast back to that enum
        /// when the row is sent.
        /// </summary>
        public int CLASEMENSAJE { get { return mCLASEMENSAJE; } set { mCLASEMENSAJE = value; } }

        /// <summary>
        /// Stays false until a send succeeds; GetAllSinTransmitir selects on this flag, so a failed
        /// send leaves the row to be retried on the next run.
        /// </summary>
        public bool PROCESADO { get; set; }


        public ColasComunicaciones GetRegistro(int id)
        {
            ColasComunicaciones gDatos = new ColasComunicaciones();

            using var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true) { BusyTimeout = TimeSpan.FromSeconds(3) };
            // There is no catch here: if Get fails, for instance when no row has this id, the
            // exception reaches the caller.
            gDatos = db.Get<ColasComunicaciones>(id);
            db.Close();
            return gDatos;
        }

        public bool InsertarDatos(ColasComunicaciones Datos)
        {
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = TimeSpan.FromSeconds(3) };
                // sqlite-net writes the generated key back into Datos.ID after the insert, and
                // that key is then copied onto this instance.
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
                // Only database errors become false; other exception types are not caught.
                return false;
            }
        }

        public bool Delete(int id)
        {
            using var db = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = TimeSpan.FromSeconds(3) };
            int borrados = db.Delete<ColasComunicaciones>(id);
            db.Close();
            if (borrados > 0)
                return true;
            else
                return false;
        }

        public bool Update(ColasComunicaciones Datos)
        {
            using var db = new SQLiteConnection(ShComandos.GetRuta(), true) { BusyTimeout = TimeSpan.FromSeconds(3) };
            // Update matches on the primary key, so Datos.ID must belong to an existing row;
            // otherwise 0 rows change and the method returns false.
            int actualizados = db.Update(Datos);
            db.Close();

            if (actualizados > 0)
            {
                return true;
            }
            return false;
        }

        public async Task<bool> ExistenMensajes(string Empresa)
        {
            var db = new SQLiteAsyncConnection(ShComandos.GetRuta(), true);
            try
            {
                string sql = @"SELECT Count(*) FROM ColasComunicaciones WHERE EMPRESA=?";

                // The count covers sent and unsent rows alike; 0 gives false and any count of 1 or
                // more gives true, e.g. 3 → true.
                var numero = await db.ExecuteScalarAsync<int>(sql, Empresa);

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
            finally
            {
                await db.CloseAsync();
            }
        }

        /// <summary>
        /// Every row is loaded and filtered in memory by company; an empty list is returned on any
        /// error.
        /// </summary>
        public async Task<List<ColasComunicaciones>> GetAll(string Empresa)
        {
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true) { BusyTimeout = TimeSpan.FromSeconds(3) };
                var list = db.Table<ColasComunicaciones>();
                List<ColasComunicaciones> lReunion = new List<ColasComunicaciones>();

                foreach (var item in list)
                {
                    // The comparison is exact and case-sensitive; passing null selects rows whose
                    // EMPRESA is null.
                    if (item.EMPRESA == Empresa)
                    {
                        lReunion.Add(item);
                    }
                }
                db.Close();
                return lReunion;
            }
            catch (Exception e)
            {
                return new List<ColasComunicaciones>();
            }

        }

        public string[] GetAllTable(string Empresa)
        {
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true) { BusyTimeout = TimeSpan.FromSeconds(3) };
                var list = db.Table<ColasComunicaciones>();

                // The array is sized by the row count of all companies, but only matching rows are
                // written, so later entries stay null. For example, 5 rows with 2 matching give 2
                // strings followed by 3 nulls.
                string[] lReunion = new string[list.Count()];
                int pos = 0;

                foreach (var item in list)
                {
                    if (item.EMPRESA == Empresa)
                    {
                        // Each entry joins the row ID and TIPO with a hyphen, e.g. ID 12 with TIPO
                        // 3 gives "12-3".
                        lReunion[pos] = item.ID + "-" + item.TIPO;
                        pos++;
                    }
                }

                db.Close();
                return lReunion;
            }
            catch (Exception e)
            {
                // Unlike GetAll, an error here returns null rather than an empty array, so callers
                // must check for null.
                return null;
            }

        }

        /// <summary>
        /// Sends every unsent row of the current company; FCM rows are skipped, and
        /// ServicioDeletePlanning rows go through the delete-planning call.
        /// </summary>
        public async Task<bool> TransmitirDatosPendientes()
        {
            ColasComunicaciones objLista = new ColasComunicaciones();
            // One envelope is reused for every row, and each of its fields is overwritten before
            // every send, so no value carries over from the previous row.
            ColaMensajes objColaEnviar = new ColaMensajes();


            // GetAllSinTransmitir returns an empty list on a read error, so nothing is sent in this run.
            List<ColasComunicaciones> lData = await objLista.GetAllSinTransmitir(ShUtils.GetEmpresaActual("TransmitirDatosPendientes"));
            foreach (var item in lData)
            {
                // This test and the one below are disjoint, so a row takes at most one send path
                // per run.
                if (item.ENTIDAD != (int)ShUtils.Entidades.FCM && item.ENTIDAD != (int)ShUtils.Entidades.ServicioDeletePlanning)
                {
                    objColaEnviar.APIKEYSUBEMPRESA = ShUtils.GetKeySubEmpresa();
                    objColaEnviar.FECHAENVIO = ShUtils.fechaHoraActual();
                    objColaEnviar.MENSAJEJSON = item.MENSAJEJSON;
                    objColaEnviar.CLASECOLA = (MelmeVel.Modelo.Salida.ColaMensajes.enTipoMensaje)item.CLASEMENSAJE;
                    objColaEnviar.LATITUD = ShUtils.ULTIMALATITUD;
                    objColaEnviar.LONGITUD = ShUtils.ULTIMALONGITUD;
                    // This timestamp reaches the database only through the Update after a
                    // successful send; on failure it stays in memory and is lost.
                    item.ULTIMOENVIO = ShUtils.fechaHoraActual();

                    bool bResultadoCola = ShUtils.TransmitirMensajeCola(objColaEnviar);
                    if (bResultadoCola)
                    {
                        item.PROCESADO = true;
                        item.ULTIMOENVIO = ShUtils.fechaHoraActual();
                        // The row saves itself through its own connection; if that Update fails,
                        // PROCESADO stays false in the table and the row is sent again on the next
                        // run.
                        item.Update(item);
                    }
                }
                if (item.ENTIDAD == (int)ShUtils.Entidades.ServicioDeletePlanning)
                {
                    objColaEnviar.APIKEYSUBEMPRESA = ShUtils.GetKeySubEmpresa();
                    objColaEnviar.FECHAENVIO = ShUtils.fechaHoraActual();
                    objColaEnviar.MENSAJEJSON = item.MENSAJEJSON;
                    objColaEnviar.CLASECOLA = (MelmeVel.Modelo.Salida.ColaMensajes.enTipoMensaje)item.CLASEMENSAJE;
                    objColaEnviar.LATITUD = ShUtils.ULTIMALATITUD;
                    objColaEnviar.LONGITUD = ShUtils.ULTIMALONGITUD;

                    bool bResultadoCola = ShUtils.TransmitirDeletePlanning(objColaEnviar);
                    if (bResultadoCola)
                    {
                        item.PROCESADO = true;
                        item.ULTIMOENVIO = ShUtils.fechaHoraActual();
                        item.Update(item);
                    }
                }
            }

            // The result does not reflect individual sends; callers can learn what succeeded only
            // from the PROCESADO flags.
            return true;
        }

        /// <summary>
        /// Unsent rows of one company, read in table order; an empty list on any error.
        /// </summary>
        public async Task<List<ColasComunicaciones>> GetAllSinTransmitir(string Empresa)
        {
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true) { BusyTimeout = TimeSpan.FromSeconds(3) };
                var list = db.Table<ColasComunicaciones>();
                List<ColasComunicaciones> lReunion = new List<ColasComunicaciones>();

                foreach (var item in list)
                {
                    if (item.EMPRESA == Empresa)
                        if (item.PROCESADO == false)
                        {
                            lReunion.Add(item);
                        }
                }
                db.Close();
                return lReunion;
            }
            catch (Exception e)
            {
                return new List<ColasComunicaciones>();
            }

        }
    }
}
