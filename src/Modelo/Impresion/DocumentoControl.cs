/*
 * Stores control documents in the local SQLite database and reads them back by task, checks or
 * deletes them by service or for the whole table. FromTo fills an instance from a
 * DocumentoControlEntrada received from the web and looks up the local task by itinerary line to
 * get the service and task ids; InsertarDatos then saves the row. Each method opens its own
 * connection to the path from ShComandos.GetRuta with a three-second busy timeout and closes it
 * before returning.
 */
using Android.Graphics;
using Android.Print;
using Android.Webkit;
using MelmeVel.Clases;
using MelmeVel.Modelo.Salida;
using MelmeVel.Pantallas;
using PCLStorage;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace MelmeVel.Modelo.Impresion
{
    class DocumentoControl
    {
        /// <summary>
        /// SQLite assigns this key on insert, and InsertarDatos copies it back onto the instance.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int idDocumentoControl { get; set; }
        public int idServicio { get; set; }
        public int idTarea { get; set; }
        public string codEmpresa { get; set; }
        public int CodigoPedido { get; set; }
        public int IdLineaItinerario { get; set; }
        public int Numero { get; set; }
        public string NombreTransportista { get; set; }
        public string DireccionTransportista { get; set; }
        public string PoblacionTransportista { get; set; }
        public string ProvinciaTransportista { get; set; }
        public string NifTransportista { get; set; }
        public string TelefonoTransportista { get; set; }
        public string NombreCargador { get; set; }
        public string DireccionCargador { get; set; }
        public string PoblacionCargador { get; set; }
        public string ProvinciaCargador { get; set; }
        public string NifCargador { get; set; }
        public string TelefonoCargador { get; set; }
        public string Modelo { get; set; }
        public string ChasisMatricula { get; set; }
        public string Kilos { get; set; }
        public DateTime Fecha { get; set; }
        public string MatriculaCamion { get; set; }
        public string MatriculaRemolque { get; set; }
        public string OrigenPoblacion { get; set; }
        public string OrigenProvincia { get; set; }
        public string DestinoPoblacion { get; set; }
        public string DestinoProvincia { get; set; }

        /// <summary>
        /// Finds the task by id and returns the documents whose itinerary line equals that task's
        /// IDLINEAPEDIDO for the given company. When no task matches, it logs an error with code 4
        /// and returns an empty list, so callers never receive null.
        /// </summary>
        public List<DocumentoControl> GetDocumento(int idtarea, string Empresa)
        {
            using var connection = new SQLiteConnection(ShComandos.GetRuta(), true)
            {
                BusyTimeout = TimeSpan.FromSeconds(3)
            };
            List<Salida.TAREA> listaTareas = connection.Query<Salida.TAREA>("SELECT * from TAREA WHERE IdTarea = " + idtarea.ToString()  );
            if (listaTareas.Count > 0)
            {
                // Only the first matching task is used: task 12 with IDLINEAPEDIDO 340 returns the
                // rows with idLineaItinerario 340 and codEmpresa equal to Empresa.
                List<DocumentoControl> lista = connection.Query<DocumentoControl>("SELECT * FROM DocumentoControl where idLineaItinerario=" + listaTareas.First().IDLINEAPEDIDO + " AND codEmpresa=?", Empresa);
                connection.Close();
                return lista;
            }
            else
            {
                ShUtils.GenerarError("Error: Sin tareas", 4, MethodBase.GetCurrentMethod().Name);
                return new List<DocumentoControl>();
            }
        }
        /// <summary>
        /// Matches on idTarea directly, unlike GetDocumento, which goes through the task's
        /// itinerary line, so the two methods can disagree for the same task.
        /// </summary>
        public bool ExisteDocumento(int idtarea, string Empresa)
        {
            var connection = new SQLiteConnection(ShComandos.GetRuta(), true)
            {
                BusyTimeout = TimeSpan.FromSeconds(3)
            };
            List<DocumentoControl> lista = connection.Query<DocumentoControl>("SELECT * FROM DocumentoControl where idTarea=" + idtarea + " AND codEmpresa=?", Empresa);
            connection.Close();
            if (lista.Count!=0)
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }
        /// <summary>
        /// Inserts Datos, which need not be this instance, and on success copies the generated key
        /// into this object. SQLite errors are swallowed and reported as false.
        /// </summary>
        public Boolean InsertarDatos(DocumentoControl Datos)
        {

            try
            {
                    using var connection = new SQLiteConnection(ShComandos.GetRuta(), true)
                    {
                        BusyTimeout = TimeSpan.FromSeconds(3)
                    };

                    int guardado = connection.Insert(Datos);
                    connection.Close();
                    // Insert returns the number of rows added, so 0 means nothing was stored.
                    if (guardado > 0)
                    {
                        this.idDocumentoControl = Datos.idDocumentoControl;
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
        /// <summary>
        /// Removes the documents of one service for one company. The result is true when
        /// some row was removed.
        /// </summary>
        public Boolean DeletePorServicio(int idservicio, string Empresa)
        {
            try
            {
                using var connection = new SQLiteConnection(ShComandos.GetRuta(), true)
                {
                    BusyTimeout = TimeSpan.FromSeconds(3)
                };

                int borrado = connection.Execute("DELETE FROM DocumentoControl where idServicio=" + idservicio  + " AND codEmpresa=?", Empresa);
                connection.Close();
                return borrado != 0;
            }
            catch (Exception ex) when (ex.HResult == -2146233088 && ex.Message.Contains("database is locked"))
            {
                // For an exception with that HResult whose message mentions a locked database, it
                // waits 100 ms and calls itself again, repeating for as long as the same error
                // keeps coming.
                Task.Delay(100).Wait();
                return DeletePorServicio(idservicio, Empresa);
            }
        }

        /// <summary>
        /// Counts rows across all companies; a SQLite error yields false, the same as an empty
        /// table.
        /// </summary>
        public Boolean ExistenDocumentos()
        {
            try
            {

                var connection = new SQLiteConnection(ShComandos.GetRuta(), true)
                {
                    BusyTimeout = TimeSpan.FromSeconds(3)
                };
                    int reg = connection.ExecuteScalar<int>("SELECT Count(*) FROM DocumentoControl");
                    connection.Close();
                    return reg > 0;
                


            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Empties the table for every company. The statement runs through ExecuteScalar, its
        /// result is ignored, and errors are not caught here.
        /// </summary>
        internal void DeleteAll()
        {
            var connection = new SQLiteConnection(ShComandos.GetRuta(), true)
            {
                BusyTimeout = TimeSpan.FromSeconds(3)
            };

            connection.ExecuteScalar<int>("DELETE FROM DocumentoControl ");
            connection.Close();
        }

        /// <summary>
        /// Copies every field from the web document and takes idServicio and idTarea from the local
        /// task found by itinerary line in the current company, which also becomes codEmpresa. The
        /// key is left untouched for SQLite to assign on insert.
        /// </summary>
        internal void FromTo(DocumentoControlEntrada documentoLeido)
        {
            Salida.TAREA t = new Salida.TAREA();
            Salida.TAREA tarea = t.GetTareaPorLINEAPEDIDO(documentoLeido.IdLineaItinerario,  ShUtils.GetEmpresaActual("FromTo"));

            CodigoPedido = documentoLeido.CodigoPedido;
            idServicio = tarea.idServicio;
            idTarea = tarea.idTarea;
            codEmpresa = ShUtils.GetEmpresaActual("FromTo");
            IdLineaItinerario = documentoLeido.IdLineaItinerario;
            Numero = documentoLeido.Numero;
            NombreTransportista = documentoLeido.NombreTransportista;
            DireccionTransportista = documentoLeido.DireccionTransportista;
            PoblacionTransportista = documentoLeido.PoblacionTransportista;
            ProvinciaTransportista = documentoLeido.ProvinciaTransportista;
            NifTransportista = documentoLeido.NifTransportista;
            TelefonoTransportista = documentoLeido.TelefonoTransportista;
            NombreCargador = documentoLeido.NombreCargador;
            DireccionCargador = documentoLeido.DireccionCargador;
            PoblacionCargador = documentoLeido.PoblacionCargador;
            ProvinciaCargador = documentoLeido.ProvinciaCargador;
            NifCargador = documentoLeido.NifCargador;
            TelefonoCargador = documentoLeido.TelefonoCargador;
            this.Modelo = documentoLeido.Modelo;
            ChasisMatricula = documentoLeido.ChasisMatricula;
            Kilos = documentoLeido.Kilos;
            Fecha = documentoLeido.Fecha;
            MatriculaCamion = documentoLeido.MatriculaCamion;
            MatriculaRemolque = documentoLeido.MatriculaRemolque;
            OrigenPoblacion = documentoLeido.OrigenPoblacion;
            OrigenProvincia = documentoLeido.OrigenProvincia;
            DestinoPoblacion = documentoLeido.DestinoPoblacion;
            DestinoProvincia = documentoLeido.DestinoProvincia;
        }
    }
}
