/*
 * Stores logged-in web users in the local SQLite table UsuarioWeb and makes the two login calls to
 * the web API. A new login posts phone, sub-company code and password to
 * api/wap/logincodigosubempresa and replaces all stored ParametrosWap rows with those returned.
 * ObtenerInstancia then reuses the local row that has the returned token, or inserts a new one. An
 * existing session is checked by posting the sub-company key and token to api/wap/logintoken. Each
 * local read or write opens its own connection with a three-second busy timeout, except
 * ExistenUsuarios, which sets none.
 */
using RestSharp;
using RestSharp.Serialization.Json;
using SQLite;
using MelmeVel.Modelo.Entrada;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using MelmeVel.Clases;

namespace MelmeVel.Modelo.Salida
{

    public class UsuarioWeb
    {
        private int midConductor;
        private List<ParametrosWap> mParametrosWap = new List<ParametrosWap>();

        [PrimaryKey, AutoIncrement]
        public int idConductor { get { return midConductor; } set { midConductor = value; } }

        public string Keysubempresa { get; set; }
        public string Mensaje { get; set; }
        public string Token { get; set; }
        public string Nombre { get; set; }
        public string Tipo { get; set; }
        public string Telefono { get; set; }
        public string Dominio { get; set; }
        // La clave solo vive en memoria: no se guarda en la base de datos local.
        [Ignore]
        public string Password { get; set; }
        public string Codigo { get; set; }

        /// <summary>
        /// This list is not stored in the UsuarioWeb table. It is filled only by deserialising the
        /// login response, and its items are saved through ParametrosWap.InsertarDatos.
        /// </summary>
        [Ignore]
        public List<ParametrosWap> Parametroswap { get { return mParametrosWap; } set { mParametrosWap = value; } }

        /// <summary>
        /// sqlite-net's Get throws when no row has that id.
        /// </summary>
        public UsuarioWeb GetUsuario(int idConductor)
        {
            var _usuario = new UsuarioWeb();

            var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };

            _usuario = db.Get<UsuarioWeb>(idConductor);
            db.Close();

            return _usuario;
        }

        /// <summary>
        /// On success the generated idConductor is also copied into this instance. ObtenerInstancia
        /// calls instancia.InsertarDatos(instancia), so the object it returns carries its new key.
        /// Password is marked Ignore and is not written.
        /// </summary>
        public bool InsertarDatos(UsuarioWeb Datos)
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
                    idConductor = Datos.idConductor;
                    return true;
                }
                return false;
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        public bool Delete(int idconductor)
        {
            var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };
            int i = db.Delete<UsuarioWeb>(idconductor);
            db.Close();
            return i != 0;
        }

        /// <summary>
        /// LIKE treats % and _ in the token as wildcards and compares ASCII letters without regard
        /// to case. The result is true when at least one row was removed.
        /// </summary>
        public bool Delete(string token)
        {
            var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };
            int i = db.CreateCommand("DELETE FROM UsuarioWeb WHERE Token LIKE ?", token).ExecuteNonQuery();
            db.Close();
            return i != 0;
        }

        /// <summary>
        /// Returns false both when the table is empty and when SQLite throws.
        /// </summary>
        public async Task<bool> ExistenUsuarios()
        {
            try
            {
                var db = new SQLiteAsyncConnection(@ShComandos.GetRuta(), true);
                int aux = await db.ExecuteScalarAsync<int>("SELECT Count(*) FROM UsuarioWeb");
                db.CloseAsync();
                return aux > 0;
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns every stored user in table order, or null on any exception.
        /// </summary>
        public async Task<List<UsuarioWeb>> GetAll()
        {
            try
            {
                var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
                {
                    BusyTimeout = new TimeSpan(0, 0, 3)
                };

                TableQuery<UsuarioWeb> aux = db.Table<UsuarioWeb>();
                List<UsuarioWeb> aux2 = new List<UsuarioWeb>();

                foreach (var x in aux)
                {
                    aux2.Add(x);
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
        /// Each entry is "idConductor-Nombre"; for example, id 3 with Nombre N gives "3-N". Any
        /// exception returns null.
        /// </summary>
        public string[] GetAllTable()
        {
            try
            {
                var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
                {
                    BusyTimeout = new TimeSpan(0, 0, 3)
                };

                TableQuery<UsuarioWeb> aux = db.Table<UsuarioWeb>();
                string[] auxUsuarios = new string[aux.Count()];

                int i = 0;
                foreach (var x in aux)
                {
                    auxUsuarios[i] = x.idConductor.ToString() + "-" + x.Nombre;
                    i++;
                }
                db.Close();
                return auxUsuarios;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Matches Token exactly, unlike Delete(string), and returns an empty list when none match.
        /// </summary>
        public List<UsuarioWeb> GetUsuarios(string token)
        {
            var db = new SQLiteConnection(@ShComandos.GetRuta(), true)
            {
                BusyTimeout = new TimeSpan(0, 0, 3)
            };

            List<UsuarioWeb>  lista = db.Query<UsuarioWeb>("SELECT * FROM UsuarioWeb where Token=?", token);
            db.Close();

            return lista;
        }

        /// <summary>
        /// The result is never null. After a successful login it is the local row for the returned
        /// token, or a newly inserted one. After a failure it is an empty UsuarioWeb with
        /// idConductor 0 and a null Token, so callers must check its fields.
        /// </summary>
        public UsuarioWeb ValidarNuevoTokenUsuarioDesdeLaWeb(Activity actividad, string dominio, string telefono, string password)
        {
            //Modelo A la web que vamos enviar 
            //clase que enlacema modelo a la webs que vamos enviar 

            prLogin control = new prLogin();
            ParametrosWap parametrosWap = new ParametrosWap();

            control.TELEFONO = telefono;
            control.CODIGOSUBEMPRESA = dominio;
            control.PASSWORD = password;
            var json = JsonConvert.SerializeObject(control);

            ShUtils.GenerarInformacion("Obtener nuevo token", 1);
            var response = ShUtils.GetResponse("api/wap/logincodigosubempresa", json, Method.POST);

            UsuarioWeb respuesta = null;
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    respuesta = new JsonDeserializer().Deserialize<UsuarioWeb>(response);
                    // All stored ParametrosWap rows are deleted before the new ones are inserted,
                    // so after a good response the table holds exactly the received set.
                    parametrosWap.DeleteAll();
                    foreach (var item in respuesta.Parametroswap)
                    {
                        parametrosWap.InsertarDatos(item);
                    }
                    // The server's Keysubempresa is copied into control because ObtenerInstancia
                    // stores it as Dominio.
                    control.KEYSUBEMPRESA = respuesta.Keysubempresa;
                }
                catch (Exception error)
                {
                    // A deserialisation or storage error is shown to the user instead of being
                    // thrown.
                    ShUtils.MostrarMensaje(actividad, error.Message);
                }
            }
            else
            {
                // Every status other than 200, including server errors, shows the same
                // invalid-data dialog, and its OK button only closes it.
                AlertDialog alert = new AlertDialog.Builder(actividad).Create();
                alert.SetTitle("Inicio de sesión");
                alert.SetMessage("Los datos introducidos no son válidos.");
                alert.SetIcon(Resource.Drawable.mIncidencias);

                alert.SetButton("OK", (c, ev) =>
                {
                });
                alert.Show();
            }
            if (respuesta != null)
            {
                respuesta = respuesta.ObtenerInstancia(respuesta, control);
            }
            else
            {
                respuesta = new UsuarioWeb();
            }

            return respuesta;
        }

        /// <summary>
        /// Returns true only when the server's Mensaje, upper-cased and then trimmed, equals
        /// "CORRECTO"; for example, " correcto " passes while "OK" fails. A null Mensaje, a
        /// non-matching message or a failed deserialisation (logged through GenerarError) all give
        /// false. The HTTP status code is not checked.
        /// </summary>
        public bool ValidarUsuarioExistenteTokenUsuarioDesdeLaWeb(string keysubempresa, string token)
        {
            bool respuesta = false;

            //Modelo A la web que vamos enviar 
            prLoginToken control = new prLoginToken();
            control.KEYSUBEMPRESA = keysubempresa;
            control.TOKEN = token;

            //Los datos los codificamos 
            var json = JsonConvert.SerializeObject(control);

            //Los enviamos
            var response = ShUtils.GetResponse("api/wap/logintoken", json, Method.POST);
            rpLoginToken objLogin = null;

            //Si deja definir la variable es porque el resultado ha sido correcto 
            //En el es do contrario la variable es null
            try
            {
                objLogin = new JsonDeserializer().Deserialize<rpLoginToken>(response);
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1);

            }


            if (objLogin != null)
            {
                respuesta = objLogin.Mensaje?.ToUpper().Trim() == "CORRECTO";
            }



            return respuesta;
        }

        /// <summary>
        /// Looks up local rows by the returned Token. If none exist, the new instance is inserted
        /// with Codigo, Nombre, Token, Telefono and Dominio, where Dominio holds the server's
        /// KEYSUBEMPRESA. Otherwise the first stored row replaces the instance, so the fields just
        /// set, including the in-memory Password, are not part of the returned object.
        /// </summary>
        private UsuarioWeb ObtenerInstancia(UsuarioWeb objLogin, prLogin objUsuario)
        {
            UsuarioWeb instancia = new UsuarioWeb();
            List<UsuarioWeb> respuesta = objLogin.GetUsuarios(objLogin.Token);

            instancia.Codigo = objLogin.Codigo;
            instancia.Nombre = objLogin.Nombre;
            instancia.Dominio = objUsuario.KEYSUBEMPRESA;
            instancia.Telefono = objUsuario.TELEFONO;
            instancia.Password = objUsuario.PASSWORD;

            if (respuesta.Count == 0)
            {
                instancia.Nombre = objLogin.Nombre;
                instancia.Token = objLogin.Token;

                instancia.InsertarDatos(instancia);                
            }
            else
            {
                instancia = respuesta[0];
            }

            return instancia;
        }

        /// <summary>
        /// Resolves the UltimoUsuario pointer into the stored web user. It throws, through
        /// GetUsuario, when no UsuarioWeb has that idConductor.
        /// </summary>
        internal UsuarioWeb ValidarUsuario(UltimoUsuario ultimoUsuario)
        {
            var usuario = new UsuarioWeb();
            return usuario.GetUsuario(ultimoUsuario.idUsuarioWeb);
        }
    }

}
