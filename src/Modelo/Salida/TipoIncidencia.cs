/*
 * Downloads incident types from the server and keeps them in the local SQLite table
 * TipoIncidencia. TiposIncidencia is the shape of the reply. Its ObtenerRegistrosDesdeWeb posts
 * the request and checks each returned item against CODIGO and EMPRESA: with no local row it is
 * inserted, otherwise that row is updated in place. Rows absent from the reply are therefore kept.
 * TipoIncidencia is both the mapped row and the holder of its data methods, each opening its own
 * connection with a three-second busy timeout. Clearing the table is a separate step, done through
 * DeleteAll.
 */
using MelmeVel.Clases;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelmeVel.Modelo.Salida
{
    public class TiposIncidencia
    {
        public string Mensaje { get; set; }
        public List<TipoIncidencia> TiposIncidencias { get; set; }
        internal TiposIncidencia ObtenerRegistrosDesdeWeb(string token, string keysubempresa, string fecha)
        {

            MelmeVel.Modelo.Entrada.SolicitarTiposIncidencias Parametros = new Entrada.SolicitarTiposIncidencias();
            TiposIncidencia Respuesta = new TiposIncidencia();



            //Parametros de entrada
            Parametros.TOKEN = token;
            Parametros.KEYSUBEMPRESA = keysubempresa;


            string parametrosJSon = Newtonsoft.Json.JsonConvert.SerializeObject(Parametros);
            // nerror is never advanced, so every error logged by this method carries step 1.
            int nerror = 1;
            


            try
            {
                RestSharp.IRestResponse RespuestaServidor = ShUtils.GetResponse("api/wap/conceptosincidencias", parametrosJSon, RestSharp.Method.POST);

                // A non-OK status logs nothing. The method then returns the empty reply created
                // above, whose list is null.
                if (RespuestaServidor.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var deserial = new RestSharp.Serialization.Json.JsonDeserializer();

                    Respuesta = deserial.Deserialize<TiposIncidencia>(RespuestaServidor);

                    if (Respuesta.TiposIncidencias != null)
                    {
                       foreach (TipoIncidencia tipoIncidencia in Respuesta.TiposIncidencias)
                        {
                            
                            // Existence is decided by the local id read for this code and company,
                            // with a null company compared as an empty string.
                            if (!tipoIncidencia.ExisteRegistro(tipoIncidencia.EMPRESA, tipoIncidencia.CODIGO))
                            {                                
                                tipoIncidencia.InsertarDatos(tipoIncidencia);
                            }
                            else
                            {
                                // Update finds the local row by CODIGO and EMPRESA and keeps its id.
                                tipoIncidencia.Update(tipoIncidencia);
                            }
                        }
                        
                    }
                    else
                    {
                        // Reached when the status was OK but the reply carried no list, so the
                        // logged text is the OK status itself. Nothing is stored or deleted in
                        // this case.
                        ShUtils.GenerarError(RespuestaServidor.StatusCode.ToString(), nerror, "ObtenerTiposIncidenciasDesdeWeb");
                    }
                }
            }
            catch (Exception error)
            {
                
                // An error partway through leaves the items already handled in the table and
                // returns the reply as deserialized.
                ShUtils.GenerarError(error, nerror, "ObtenerTiposIncidenciasDesdeWeb");
                return Respuesta;
            }
            return Respuesta;

        }

        public void DeleteAll()
        {
            TipoIncidencia ti = new TipoIncidencia();
            // A throwaway instance runs the delete, and its result is discarded.
            ti.DeleteAll();
        }
    }

    public class TipoIncidencia
    {       
        #region
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public int CODIGO { get; set; }
        public string EMPRESA { get; set; }
        public string GRUPO { get; set; }
        public string NOMBRE { get; set; }
        #endregion

        #region Métodos de la clase

        public TipoIncidencia GetElemento(int idclave)
        {
            // An exception from Get, such as one for a key with no row, is not caught here.
            var db = new SQLiteConnection(ShComandos.GetRuta(), true)
            { BusyTimeout = System.TimeSpan.FromSeconds(3) };

            TipoIncidencia Dato = db.Get<TipoIncidencia>(idclave);
            db.Close();
            return Dato;
        }

        /// <summary>
        /// Función para insertar datos
        /// </summary>
        /// <param name="Datos">Estos son objetos de clase tipo Tipo</param>
        public bool InsertarDatos(TipoIncidencia Datos)
        {
            try
            {
                using var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };
                int i = db.Insert(Datos);
                db.Close();
                if (i > 0)
                {
                    // The key SQLite assigned to Datos is copied to this instance.
                    id = Datos.id;
                    return true;
                }
                else { return false; }
            }
            catch (SQLiteException e)
            {
                // A SQLite error is logged with code 1 before false is returned, which the other
                // insert methods here do not do.
                ShUtils.GenerarError(e, 1, "insertardatos tiposindicencias");
                return false;
            }
        }

        /// <summary>
        /// Función para eliminar datos
        /// </summary>
        public bool Delete(int idclave)
        {
            var db = new SQLiteConnection(ShComandos.GetRuta(), true)
            { BusyTimeout = System.TimeSpan.FromSeconds(3) };
            // A database error is not caught here. A key with no row deletes nothing and gives
            // false.
            int i = db.Delete<TipoIncidencia>(idclave);
            db.Close();

            if (i != 0)
            { return true; }
            else { return false; }
        }

        /// <summary>
        /// Updates the local row with the same CODIGO and EMPRESA. SQLite exceptions are not
        /// caught here, unlike InsertarDatos.
        /// </summary>
        public bool Update(TipoIncidencia Datos)
        {
            var db = new SQLiteConnection(ShComandos.GetRuta(), true)
            { BusyTimeout = System.TimeSpan.FromSeconds(3) };
            // When no row matches, the scalar comes back as 0, the update touches no row and the
            // result is false. When several rows match, the first one's id is used. Either way,
            // the caller's object keeps the looked-up id afterwards.
            Datos.id = db.ExecuteScalar<int>("SELECT id FROM TipoIncidencia WHERE CODIGO=? AND EMPRESA=?", Datos.CODIGO, Datos.EMPRESA ?? "");
            int i = db.Update(Datos);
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
                var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };

                // True when any incident type is stored. A SQLite error reads as none.
                int i = db.ExecuteScalar<int>("SELECT Count(*) FROM TipoIncidencia");
                db.Close();
                return (i > 0);
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        internal bool ExisteRegistro(string Empresa, int Codigo)
        {
            try
            {
                var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };

                // The scalar is the first column of the first matching row, which is the
                // autoincrement id for a table created from this class, and 0 with no match. A
                // value above 0 therefore means found.
                int i = db.ExecuteScalar<int>("SELECT * FROM TipoIncidencia WHERE CODIGO=? AND EMPRESA=?", Codigo, Empresa ?? "");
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
        public async Task<List<TipoIncidencia>> GetAll()
        {
            // Returns the same rows as GetAllSincrono. There is no await, so the work runs
            // synchronously, and any exception yields null.
            try
            {

                var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };
                var query = db.Table<TipoIncidencia>();

                List<TipoIncidencia> tipos = new List<TipoIncidencia>();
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
        public List<TipoIncidencia> GetAllSincrono()
        {
            try
            {

                var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };
                var query = db.Table<TipoIncidencia>();

                List<TipoIncidencia> tipos = new List<TipoIncidencia>();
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
        /// Función para limpiar la información antes de un sincronismo
        /// </summary>
        internal bool DeleteAll()
        {
            try
            {
                var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };

                int i = db.Execute("DELETE FROM TipoIncidencia");
                db.Close();
                // The result is true only when some row was removed, so an already empty table
                // also gives false.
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

        /// <summary>
        /// Deletes the rows matching the code and company; the result is true when some row was
        /// removed.
        /// </summary>
        internal bool DeletePorCodigo(string Empresa, int Codigo)
        {
            try
            {
                var db = new SQLiteConnection(ShComandos.GetRuta(), true)
                { BusyTimeout = System.TimeSpan.FromSeconds(3) };

                // A null company is compared as an empty string, so rows whose EMPRESA is NULL are
                // never removed by this call.
                int i = db.Execute("DELETE FROM TipoIncidencia WHERE CODIGO=? AND EMPRESA=?", Codigo, Empresa ?? "");
                db.Close();
                return (i > 0);
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
        #endregion
    }
}
