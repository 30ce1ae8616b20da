/*
 * Downloads TipoGd entries of type PC from the server and mirrors them in the local SQLite table
 * TipoGd. TiposGd is the shape of the reply. Its ObtenerRegistrosDesdeWeb posts the request,
 * empties the table when the reply carries a list, and stores each item through TipoGd's methods.
 * TipoGd is both the row mapped to the table and the holder of its data methods, each of which
 * opens and closes its own connection with a three-second busy timeout. GetAllSincrono later reads
 * back the stored PC entries of one company.
 */
using MelmeVel.Clases;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace MelmeVel.Modelo.Salida
{
    public class TiposGd
    {
        public string Mensaje { get; set; }
        public List<TipoGd> TipoGD { get; set; }
        internal TiposGd ObtenerRegistrosDesdeWeb(string token, string keysubempresa, string fecha)
        {
            // nerror records the last step reached. It is passed with any logged error to show
            // where the download stopped.
            int nerror = 1;

            MelmeVel.Modelo.Entrada.SolicitarTiposGd Parametros = new Entrada.SolicitarTiposGd();
            TiposGd Respuesta = new TiposGd();


            //Parametros de entrada
            Parametros.TOKEN = token;
            Parametros.KEYSUBEMPRESA = keysubempresa;
            // Only type PC is requested, and GetAllSincrono filters stored rows by the same value.
            Parametros.TIPO = "PC";

            nerror = 2;


            string parametrosJSon = Newtonsoft.Json.JsonConvert.SerializeObject(Parametros);
            nerror = 3;


            try
            {
                RestSharp.IRestResponse RespuestaServidor = ShUtils.GetResponse("api/wap/tiposgd", parametrosJSon, RestSharp.Method.POST);
                nerror = 4;


                if (RespuestaServidor.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var deserial = new RestSharp.Serialization.Json.JsonDeserializer();

                    nerror = 5;


                    Respuesta = deserial.Deserialize<TiposGd>(RespuestaServidor);
                    // The local table is emptied only when the reply holds a list to store in its
                    // place; a failed insert still leaves that type off the device.
                    if (Respuesta.TipoGD != null)
                        Respuesta.DeleteAll();
                    nerror = 6;


                    nerror = 7;

                    // A reply without a TipoGD list throws here; the catch logs it and returns the
                    // reply, and the stored types stay.
                    foreach (TipoGd tipoGD in Respuesta.TipoGD)
                    {

                        // Because the table was just emptied, this finds a row only when the reply
                        // repeats a CODIGO and EMPRESA pair, or when the delete failed and old
                        // rows remain. If GetPorCodigo then finds nothing, reading its ID throws,
                        // and the catch logs the error and ends the loop.
                        if (!tipoGD.ExisteRegistro(tipoGD.EMPRESA, tipoGD.CODIGO))
                        {
                            tipoGD.InsertarDatos(tipoGD);
                        }
                        else
                        {

                            // The local row with this code and company is removed and then the
                            // item is inserted again as a new row.
                            tipoGD.Delete(tipoGD.GetPorCodigo(tipoGD.CODIGO, tipoGD.EMPRESA).ID);
                            tipoGD.InsertarDatos(tipoGD);
                        }
                    }

                }
                else
                {
                    // A non-OK status is logged with step 4. The method then returns the empty
                    // reply created at the start, whose TipoGD is null.
                    ShUtils.GenerarError(RespuestaServidor.StatusCode.ToString(), nerror, "ObtenerTiposGdDesdeWeb");
                }
            }
            catch (Exception error)
            {

                // An error after deserialization returns the reply as received. Items stored
                // before the failure stay in the table.
                ShUtils.GenerarError(error, nerror, "ObtenerTiposGdDesdeWeb");
                return Respuesta;
            }
            return Respuesta;

        }

        internal bool DeleteAll()
        {
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };

                int i = db.Execute("DELETE FROM TipoGd");
                db.Close();
                // True only when at least one row was removed, so clearing an already empty table
                // also returns false. A SQLite error returns false as well.
                return (i > 0);
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
    }

    public class TipoGd
    {
        #region
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int CODIGO { get; set; }
        public string EMPRESA { get; set; }
        public string TIPO { get; set; }
        public string NOMBRE { get; set; }
        #endregion

        #region Métodos de la clase
        public TipoGd GetElemento(int idclave)
        {
            // Uses a read-write connection. An exception from Get, such as one for a key with no
            // row, reaches the caller.
            using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
            { BusyTimeout = System.TimeSpan.FromSeconds(3) };

            TipoGd Dato = db.Get<TipoGd>(idclave);
            db.Close();
            return Dato;
        }

        /// <summary>
        /// Función para insertar datos
        /// </summary>
        /// <param name="Datos">Estos son objetos de clase tipo Tipo</param>
        public bool InsertarDatos(TipoGd Datos)
        {
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };
                // Insert fills Datos.ID with the new key, which is then copied to this instance. A
                // SQLite error gives false.
                int i = db.Insert(Datos);
                db.Close();
                if (i > 0)
                {
                    ID = Datos.ID;
                    return true;
                }
                else { return false; }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        /// <summary>
        /// Función para eliminar datos
        /// </summary>
        public bool Delete(int idclave)
        {
            using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
            { BusyTimeout = System.TimeSpan.FromSeconds(3) };
            // A database error is not caught here. A key with no row deletes nothing and gives
            // false.
            int i = db.Delete<TipoGd>(idclave);
            db.Close();

            if (i != 0)
            { return true; }
            else { return false; }
        }

        /// <summary>
        /// Función para saber si hay datos
        /// </summary>
        /// <returns>Devuelve True o False</returns>
        public bool ExistenRegistros()
        {
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };

                // True when the table has any row, whatever its company or type. A SQLite error
                // reads as none.
                int i = db.ExecuteScalar<int>("SELECT Count(*) FROM TipoGd");
                db.Close();
                return (i > 0);
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        /// <summary>
        /// Función que obtiene todos los datos
        /// </summary>
        public async Task<List<TipoGd>> GetAll()
        {
            // There is no await inside, so the list is built synchronously. Any exception gives
            // null instead of a partial list.
            try
            {

                using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };
                var query = db.Table<TipoGd>();

                List<TipoGd> tipos = new List<TipoGd>();
                foreach (var tipo in query)
                {
                    tipos.Add(tipo);
                }
                db.Close();
                return tipos;
            }
            catch (Exception)
            {
                return null;
            }
        }



        /// <summary>
        /// Función que obtiene todos los datos
        /// </summary>
        public List<TipoGd> GetAllSincrono(string empresa)
        {
            try
            {

                using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };
                var query = db.Table<TipoGd>();

                List<TipoGd> tipos = new List<TipoGd>();
                foreach (var tipo in query)
                {
                    // All rows are read and filtered in memory. The string compare is exact and
                    // case-sensitive, and a null empresa matches only rows whose EMPRESA is null.
                    if (tipo.EMPRESA == empresa && tipo.TIPO == "PC")
                    {
                        tipos.Add(tipo);
                    }


                }
                db.Close();
                return tipos;
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal bool ExisteRegistro(string Empresa, int Codigo)
        {
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };

                // ExecuteScalar reads the first column of the first matching row, which is ID in a
                // table created from this class, and gives 0 with no match. Autoincrement keys
                // start at 1, so a value above 0 means found. A null company is compared as an
                // empty string.
                int i = db.ExecuteScalar<int>("SELECT * FROM TipoGd WHERE CODIGO=? AND EMPRESA=?", Codigo, Empresa ?? "");
                db.Close();
                return (i > 0);
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        public override string ToString()
        {
            return (NOMBRE);
        }

        public TipoGd GetPorCodigo(int codigo , string Empresa)
        {
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };
                var query = db.Table<TipoGd>();

                // Returns the first row with this code and company, or null when none matches or
                // the read fails. Unlike ExisteRegistro, a null company is not turned into an
                // empty string here.
                TipoGd tipo =query.FirstOrDefault(u => u.CODIGO == codigo && u.EMPRESA == Empresa);
               
                db.Close();
                return tipo;
            }
            catch (Exception)
            {
                return null;
            }
        }





        #endregion
    }
}
