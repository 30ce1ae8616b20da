/*
 * Turns actions on services, tasks, incidents, images, errors, app events and push tokens into
 * JSON messages stored as rows in a local outgoing queue (ColasComunicaciones), and then starts a
 * background send. Most action methods follow one order: load the local entity, change its fields,
 * serialize a payload, insert the queue row, and save the local entity only when that insert
 * reports success. This keeps a local change together with its pending message. ForzarEnviar runs
 * TransmitirDatosPendientes without an activity, which starts pending image uploads and queue
 * transmission on pool threads. ActualizarServidorFCM posts the pending FCM token rows directly.
 */
using MelmeVel.Modelo.Entrada;
using MelmeVel.Modelo.Salida;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelmeVel.Clases
{
	/// <summary>
	/// Every method builds its own ColasComunicaciones instance and payload objects. The only
	/// static state the class keeps is myActividad.
	/// </summary>
	internal static class Negocios
	{
		/// <summary>
		/// Holds the activity whose sync indicator VisualizarControl and OcultarControl toggle.
		/// RunOnUiThread takes a parameterless action, so the activity is passed through this
		/// field, which is set just before each post. A call with a null activity leaves it
		/// unchanged.
		/// </summary>
		private static Android.App.Activity myActividad;

		/// <summary>
		/// Returns false and does nothing when ShUtils.ExisteConexion reports no connection.
		/// Otherwise it shows the indicator, starts image upload and queue transmission as
		/// fire-and-forget tasks, hides the indicator and returns true. Neither task is awaited, so
		/// true only means the work was started, and the hide is posted right after the tasks start
		/// rather than when they finish.
		/// </summary>
		public async static Task<bool> TransmitirDatosPendientes(Android.App.Activity actividad)
		{
			if (!ShUtils.ExisteConexion()) 
			{
				return false;
			}
			else
			{
				try
				{
					// A null activity, which is what ForzarEnviar passes, skips the indicator
					// entirely. Errors while posting are logged with step 1 and do not stop the
					// transmission below.
					if (actividad != null)
					{
						myActividad = actividad;
						actividad.RunOnUiThread(VisualizarControl);
					}
				}
				catch (Exception ex)
				{
					ShUtils.GenerarError(ex, 1, "TransmitirDatosPendientes");
				}
				// These are two separate pool tasks, so image uploads and queued message sends can
				// run at the same time. Exceptions thrown inside them are not observed here.
				GDTareas _Gds = new GDTareas();
				Task.Run(async () =>
				{
					await _Gds.ProcesarImagenesNoSubidas();
				});
				ColasComunicaciones colas = new ColasComunicaciones();
				Task.Run(async () =>
				{
					await colas.TransmitirDatosPendientes();
				});

				try
				{
					if (actividad != null)
					{
						myActividad = actividad;
						actividad.RunOnUiThread(OcultarControl);
					}
				}
				catch (Exception ex)
				{
					ShUtils.GenerarError(ex, 2, "TransmitirDatosPendientes");
				}
				return true;
			}
		}

		/// <summary>
		/// Fire-and-forget trigger used after queueing. It runs TransmitirDatosPendientes on a pool
		/// thread with no activity, so no indicator is shown and the true/false result is
		/// discarded. Callers return before any send happens.
		/// </summary>
		private static void ForzarEnviar()
		{
			Task.Run(async () =>
			{
				await Negocios.TransmitirDatosPendientes(null);
			});
		}

		/// <summary>
		/// Runs on the UI thread and reads myActividad when it runs, so it uses whichever activity
		/// was stored last. A layout without the SincroActivity image view yields null, which is
		/// ignored; other errors are logged with step 1.
		/// </summary>
		private static void VisualizarControl()
		{
			try
			{
				Android.Widget.ImageView pictureViewUpdate = myActividad.FindViewById<Android.Widget.ImageView>(Resource.Id.SincroActivity);
				if (pictureViewUpdate != null)
				{
					pictureViewUpdate.Visibility = Android.Views.ViewStates.Visible;
				}
			}
			catch (Exception ex)
			{
				ShUtils.GenerarError(ex, 1, "VisualizarControl");
			}
		}

		/// <summary>
		/// Counterpart of VisualizarControl. Invisible hides the image but keeps its space in the
		/// layout. This method has no local try/catch.
		/// </summary>
		private static void OcultarControl()
		{
			Android.Widget.ImageView pictureViewUpdate = myActividad.FindViewById<Android.Widget.ImageView>(Resource.Id.SincroActivity);
			if (pictureViewUpdate != null)
			{
				pictureViewUpdate.Visibility = Android.Views.ViewStates.Invisible;
			}
		}

		/// <summary>
		/// Applies a start, finish or restart action to the stored service NumeroServicio and
		/// queues a Modificar message with its resulting code, kilometres, dates and state. The
		/// record is reloaded by number. An action other than the three handled ones changes no
		/// field but still goes through the queueing steps below.
		/// </summary>
		internal static void ServicioIniciarFinalizar(SERVICIO servicio, int NumeroServicio, DateTime Fecha, int kilometros, ShUtils.AccionServicio AccionServicio)
		{
			ServiciosActualizar datosComunicacionesWaf = new ServiciosActualizar();
			ColasComunicaciones datos = new ColasComunicaciones();
			SERVICIO myServ = new SERVICIO();
			myServ = myServ.GetServicio(NumeroServicio);
			if (AccionServicio == ShUtils.AccionServicio.InicioServicio)
			{
				myServ.ESTADO = "I";
				myServ.KMINI = kilometros.ToString();
				myServ.FECENG = ShUtils.NormalizarFechaHora(Fecha.ToString());
				// KMAUX is set to the start kilometres only when it is empty. TareasCambioEstado
				// overwrites it with each task's reading.
				if (string.IsNullOrEmpty(myServ.KMAUX))
				{
					myServ.KMAUX = kilometros.ToString();
				}
				datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.ServicioIniciado;
				datosComunicacionesWaf.TIPOACCION = ColaMensajes.enTipoMensaje.ServicioIniciado;
				// A start recorded with 0 km sets state N instead of I. For example, kilometros 0
				// with InicioServicio stores KMINI "0" and ESTADO "N" while still queuing
				// ServicioIniciado.
				if (kilometros == 0)
				{
					myServ.ESTADO = "N";
				}
			}
			if (AccionServicio == ShUtils.AccionServicio.FinServicio)
			{
				myServ.ESTADO = "F";
				myServ.KMFIN = kilometros.ToString();
				myServ.FECDES = ShUtils.NormalizarFechaHora(Fecha.ToString());
				datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.ServicioFinalizado;
				// Likewise, a finish with 0 km keeps the service in state I. KMFIN and FECDES are
				// still set from the arguments, but ESTADO goes back from F to I.
				if (kilometros == 0)
				{
					myServ.ESTADO = "I";
				}
				datosComunicacionesWaf.TIPOACCION = ColaMensajes.enTipoMensaje.ServicioFinalizado;
			}
			// Restart returns the service to state A, sets both kilometre readings to "0" and both
			// dates to null, and the payload below sends these values unchanged.
			if (AccionServicio == ShUtils.AccionServicio.ReiniciarServicio)
			{
				myServ.ESTADO = "A";
				myServ.KMINI = "0";
				myServ.FECENG = null;
				myServ.KMFIN = "0";
				myServ.FECDES = null;
				datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.ServicioReiniciado;
				datosComunicacionesWaf.TIPOACCION = ColaMensajes.enTipoMensaje.ServicioReiniciado;
			}
			// The payload is filled from the reloaded record after the action was applied, so it
			// carries the new state.
			datosComunicacionesWaf.CODSERVICIO = myServ.CODIGO;
			datosComunicacionesWaf.KMFIN = myServ.KMFIN;
			datosComunicacionesWaf.KMINI = myServ.KMINI;
			datosComunicacionesWaf.FECHAINICIO = myServ.FECENG;
			datosComunicacionesWaf.FECHAFIN = myServ.FECDES;
			datosComunicacionesWaf.ESTADO = myServ.ESTADO;
			datosComunicacionesWaf.KEYSUBEMPRESA = myServ.KEYSUBEMPRESA;
			datos.EMPRESA = ShUtils.GetEmpresaActual("ServicioIniciarFinalizar");
			datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.Servicio);
			string json = JsonConvert.SerializeObject(datosComunicacionesWaf);
			datos.MENSAJEJSON = json;
			datos.RESPUESTAJSON = "";
			datos.PROCESADO = false;
			datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Modificar);
			// The local service is saved only if the queue row was stored. ForzarEnviar runs
			// either way.
			if (datos.InsertarDatos(datos))
			{
				myServ.UpdateDatos(myServ);
			}
			ForzarEnviar();
		}

		/// <summary>
		/// Queues a ServicioRecibido message stamped with the current time. The service code comes
		/// from the servicio argument, while the sub-company key comes from the record reloaded by
		/// NumeroServicio, so both must refer to the same service. After a successful insert, the
		/// reloaded record is saved back with no fields changed.
		/// </summary>
		internal static void ServicioNuevoServicioRecibido(SERVICIO servicio, int NumeroServicio)
		{
			ServicioRecibido datosWaf = new ServicioRecibido();
			ColasComunicaciones datos = new ColasComunicaciones();
			SERVICIO myServ = new SERVICIO();
			myServ = myServ.GetServicio(NumeroServicio);
			datosWaf.KEYSUBEMPRESA = myServ.KEYSUBEMPRESA;
			datosWaf.CODSERVICIO = servicio.CODIGO;
			datosWaf.FECHARECIBIDO = ShUtils.fechaHoraActual();
			datos.EMPRESA = ShUtils.GetEmpresaActual("ServicioNuevoServicioRecibido");
			datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.NuevoServicioRecibido);
			datosWaf.TIPOACCION = ColaMensajes.enTipoMensaje.ServicioRecibido;
			string json = JsonConvert.SerializeObject(datosWaf);
			datos.MENSAJEJSON = json;
			datos.RESPUESTAJSON = "";
			datos.PROCESADO = false;
			datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.ServicioRecibido;
			datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Modificar);
			if (datos.InsertarDatos(datos))
			{
				myServ.UpdateDatos(myServ);
			}
			ForzarEnviar();
		}

		/// <summary>
		/// Queues a ServicioAceptado message with the acceptance time. Only the argument's
		/// idServicio is used: the argument is replaced by the stored record before any other field
		/// is read. After a successful insert, that record is saved back with no fields changed.
		/// </summary>
		internal static void ServicioAceptar(SERVICIO objServicio)
		{
			ServicioAceptado datosWaf = new ServicioAceptado();
			ColasComunicaciones datos = new ColasComunicaciones();
			objServicio = objServicio.GetServicio(objServicio.idServicio);
			datosWaf.KEYSUBEMPRESA = objServicio.KEYSUBEMPRESA;
			datosWaf.CODSERVICIO = objServicio.CODIGO;
			datosWaf.FECHAACEPTADO = ShUtils.fechaHoraActual();
			datos.EMPRESA = ShUtils.GetEmpresaActual("ServicioAceptar");
			datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.ServicioAceptado);
			datosWaf.TIPOACCION = ColaMensajes.enTipoMensaje.ServicioAceptado;
			string json = JsonConvert.SerializeObject(datosWaf);
			datos.MENSAJEJSON = json;
			datos.RESPUESTAJSON = "";
			datos.PROCESADO = false;
			datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.ServicioAceptado;
			datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Modificar);
			if (datos.InsertarDatos(datos))
			{
				objServicio.UpdateDatos(objServicio);
			}
			ForzarEnviar();
		}

        /// <summary>
        /// Queues two messages for a rejection: a ServicioRechazado message with the cancellation
        /// time, then a ServicioDELETEPlanning message for the same service code and sub-company
        /// key. Both payloads are serialized before either insert. Any exception is written through
        /// GenerarInformacion with its details and the method name, and is not rethrown.
        /// </summary>
        internal static void ServicioRechazar(SERVICIO objServicio)
        {
            try
            {
                ServicioRechazado datosWaf = new ServicioRechazado();
                ePlanningDeleteDRAVINIX datosePlanning = new ePlanningDeleteDRAVINIX();
                ColasComunicaciones datos = new ColasComunicaciones();
                objServicio = objServicio.GetServicio(objServicio.idServicio);
                datosWaf.KEYSUBEMPRESA = objServicio.KEYSUBEMPRESA;
                datosWaf.CODSERVICIO = objServicio.CODIGO;
                datosWaf.FECHACANCELADO = ShUtils.fechaHoraActual();
                datosePlanning.KEYSUBEMPRESA = datosWaf.KEYSUBEMPRESA;
                datosePlanning.CODSER = datosWaf.CODSERVICIO;
                datosePlanning.TIPOACCION = Convert.ToInt32(ColaMensajes.enTipoMensaje.ServicioDELETEPlanning);
                datos.EMPRESA = ShUtils.GetEmpresaActual("ServicioRechazar");
                datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.ServicioRechazado);
                datosWaf.TIPOACCION = ColaMensajes.enTipoMensaje.ServicioRechazado;
                string json = JsonConvert.SerializeObject(datosWaf);
                string jsonPlanning = JsonConvert.SerializeObject(datosePlanning);
                datos.MENSAJEJSON = json;
                datos.RESPUESTAJSON = "";
                datos.PROCESADO = false;
                datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.ServicioRechazado;
                // State R is saved locally only when the first insert succeeds. The second message
                // is queued regardless.
                objServicio.ESTADO = "R";
                datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Modificar);
                if (datos.InsertarDatos(datos))
                {
                    objServicio.UpdateDatos(objServicio);
                }
                // The same ColasComunicaciones instance is reused for the second message after its
                // fields are reassigned. The result of this second insert is not checked.
                datos.EMPRESA = ShUtils.GetEmpresaActual("ServicioRechazar");
                datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.ServicioDeletePlanning);
                datos.MENSAJEJSON = jsonPlanning;
                datos.RESPUESTAJSON = "";
                datos.PROCESADO = false;
                datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.ServicioDELETEPlanning;
                datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Modificar);
                datos.InsertarDatos(datos);
                ForzarEnviar();
            }
            catch (Exception ex)
            {
                ShUtils.GenerarInformacion("HResult: " + ex.HResult + " - Exception: " + ex.Message + " - Inner Exception: " + ex.InnerException?.Message + " - Source: " + ex.Source + " - Stack Trace: " + ex.StackTrace, 0, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


		/// <summary>
		/// Records an arrival, start, finish or departure on task NumeroTarea. It sets the task's
		/// real time and FINALIZADO flag, updates the parent service's KMAUX to KM, and queues a
		/// Tarea message whose type depends on both the action and the task's TIPO letter. Finally
		/// it stores a local TareaCambioEstado record with position, manual time and real time.
		/// FechaManual is normalised for the local record but sent unnormalised as HORAMANUAL.
		/// </summary>
		internal static void TareasCambioEstado(int NumeroTarea, string FechaManual, int KM, ShUtils.EnAccionAplicacion EstadoTarea)
		{
			TareasCambioEstado datosTareasCambioEstado = new TareasCambioEstado();
			TareaCambioEstado myDatosEnvioTarea = new TareaCambioEstado();
			TAREA myTareaEnCurso = new TAREA();
			SERVICIO myServ = new SERVICIO();
			ColasComunicaciones datos = new ColasComunicaciones();
			myTareaEnCurso = myTareaEnCurso.GetTarea(NumeroTarea);
			myDatosEnvioTarea.EMPRESA = ShUtils.GetEmpresaActual("TareasCambioEstado");
			myDatosEnvioTarea.CODTAR = NumeroTarea;
			myDatosEnvioTarea.FECHAMANUAL = ShUtils.NormalizarFechaHora(FechaManual);
			myDatosEnvioTarea.FECHAREAL = ShUtils.fechaHoraActualString();
			myDatosEnvioTarea.idServicio = myTareaEnCurso.idServicio;
			myDatosEnvioTarea.KILOMETROS = KM;
			myDatosEnvioTarea.LATITUD = ShUtils.ULTIMALATITUD;
			myDatosEnvioTarea.LONGITUD = ShUtils.ULTIMALONGITUD;
			myDatosEnvioTarea.ORDEN = 0;
			// The parent service's KMAUX is saved before any message is built, so it changes even
			// when the later queue insert fails.
			var servicioTarea = myServ.GetServicio(myTareaEnCurso.idServicio);
			servicioTarea.KMAUX = Convert.ToString(KM);
			servicioTarea.UpdateDatos(servicioTarea);

			myTareaEnCurso.FECHAREAL = myDatosEnvioTarea.FECHAREAL;
			// Each action block sets ESTADOACTUAL and picks the message type from TIPO C, D, E or
			// S. For example, TareaInicio on a task with TIPO "D" gives IniciadaCargaDescarga and
			// InicioDEScarga. Any other letter leaves CLASEMENSAJE and TIPOACCION at the values
			// they had on construction.
			if (EstadoTarea == ShUtils.EnAccionAplicacion.TareaLlegada)
			{
				myDatosEnvioTarea.ESTADOACTUAL = Convert.ToInt32(ShUtils.EstadoTarea.LlegadaAZona);
				myTareaEnCurso.FINALIZADO = "N";
				if (myTareaEnCurso.TIPO == "C")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.LlegadaAzonaCarga;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.LlegadaAzonaCarga;
				}
				if (myTareaEnCurso.TIPO == "D")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.LlegadaAzonaDEScarga;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.LlegadaAzonaDEScarga;
				}
				if (myTareaEnCurso.TIPO == "E")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.LlegadaAzonaEnganche;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.LlegadaAzonaEnganche;
				}
				if (myTareaEnCurso.TIPO == "S")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.LlegadaAzonaDESEnganche;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.LlegadaAzonaDESEnganche;
				}
			}
			if (EstadoTarea == ShUtils.EnAccionAplicacion.TareaInicio)
			{
				myDatosEnvioTarea.ESTADOACTUAL = Convert.ToInt32(ShUtils.EstadoTarea.IniciadaCargaDescarga);
				myTareaEnCurso.FINALIZADO = "N";
				if (myTareaEnCurso.TIPO == "C")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.InicioCarga;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.InicioCarga;
				}
				if (myTareaEnCurso.TIPO == "D")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.InicioDEScarga;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.InicioDEScarga;
				}
				if (myTareaEnCurso.TIPO == "E")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.InicioEnganche;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.InicioEnganche;
				}
				if (myTareaEnCurso.TIPO == "S")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.InicioDESEnganche;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.InicioDESEnganche;
				}
			}
			if (EstadoTarea == ShUtils.EnAccionAplicacion.TareaFin)
			{
				myDatosEnvioTarea.ESTADOACTUAL = Convert.ToInt32(ShUtils.EstadoTarea.FinalizadaCargaDescarga);
				myTareaEnCurso.FINALIZADO = "N";
				if (myTareaEnCurso.TIPO == "C")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.FinCarga;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.FinCarga;
				}
				if (myTareaEnCurso.TIPO == "D")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.FinDEScarga;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.FinDEScarga;
				}
				if (myTareaEnCurso.TIPO == "E")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.FinEnganche;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.FinEnganche;
				}
				if (myTareaEnCurso.TIPO == "S")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.FinDESEnganche;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.FinDESEnganche;
				}
			}
			// Only departure marks the task as finished (FINALIZADO "S"); arrival, start and
			// finish all set it to "N".
			if (EstadoTarea == ShUtils.EnAccionAplicacion.TareaSalida)
			{
				myDatosEnvioTarea.ESTADOACTUAL = Convert.ToInt32(ShUtils.EstadoTarea.SalidaDeZona);
				myTareaEnCurso.FINALIZADO = "S";
				if (myTareaEnCurso.TIPO == "C")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.SalidaZonaCarga;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.SalidaZonaCarga;
				}
				if (myTareaEnCurso.TIPO == "D")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.SalidaZonaDEScarga;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.SalidaZonaDEScarga;
				}
				if (myTareaEnCurso.TIPO == "E")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.SalidaZonaEnganche;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.SalidaZonaEnganche;
				}
				if (myTareaEnCurso.TIPO == "S")
				{
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.SalidaZonaDESEnganche;
					datosTareasCambioEstado.TIPOACCION = ColaMensajes.enTipoMensaje.SalidaZonaDESEnganche;
				}
			}

			// HORAREAL is the single timestamp read above from fechaHoraActualString, so the local
			// history record and the message carry the same time.
			datosTareasCambioEstado.KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa();
			datosTareasCambioEstado.CODIGOTAREA = myTareaEnCurso.CODIGO;
			datosTareasCambioEstado.HORAREAL = myTareaEnCurso.FECHAREAL;
			datosTareasCambioEstado.HORAMANUAL = FechaManual;
			datosTareasCambioEstado.KM = myDatosEnvioTarea.KILOMETROS;
			datosTareasCambioEstado.ESTADO = myDatosEnvioTarea.ESTADOACTUAL;
			datos.EMPRESA = ShUtils.GetEmpresaActual("TareasCambioEstado");
			datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.Tarea);
			string json = JsonConvert.SerializeObject(datosTareasCambioEstado);
			datos.MENSAJEJSON = json;
			datos.RESPUESTAJSON = "";
			datos.PROCESADO = false;
            // The task is saved here before the queue insert and saved again when the insert
            // succeeds. Its new state is therefore kept even if queueing fails.
            myTareaEnCurso.UpdateDatos(myTareaEnCurso);
            datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Modificar);
            if (datos.InsertarDatos(datos))
			{
			  myTareaEnCurso.UpdateDatos(myTareaEnCurso);
			}
            ForzarEnviar();
			// The local history record is inserted after ForzarEnviar has started the background
			// send, whatever the result of the queue insert.
			myDatosEnvioTarea.InsertarDatos(myDatosEnvioTarea);
		}

		/// <summary>
		/// Marks a task as started or finished with the given date and queues a TareaIniciada or
		/// TareaFinalizada message. The task is reloaded by NumeroTarea, and it is saved only if
		/// the queue row was stored.
		/// </summary>
		internal static void TareasIniciarFinalizar(TAREA tarea, int NumeroTarea, DateTime Fecha, ShUtils.AccionTarea AccionTarea, ShUtils.EstadoTarea EstadoTarea)
		{
			TareasActualizar datosTareasActualizar = new TareasActualizar();
			ColasComunicaciones datos = new ColasComunicaciones();
			TAREA myTarea = new TAREA();
			myTarea = myTarea.GetTarea(NumeroTarea);
			if (AccionTarea == ShUtils.AccionTarea.IniciarTarea)
			{
				myTarea.FINALIZADO = "N";
				myTarea.FECHAREAL = ShUtils.NormalizarFechaHora(Fecha.ToString());
				datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.TareaIniciada;
				datosTareasActualizar.TIPOACCION = ColaMensajes.enTipoMensaje.TareaIniciada;
			}
			if (AccionTarea == ShUtils.AccionTarea.FinalizarTarea)
			{
				myTarea.FINALIZADO = "S";
				myTarea.FECHAREAL = ShUtils.NormalizarFechaHora(Fecha.ToString());
				datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.TareaFinalizada;
				datosTareasActualizar.TIPOACCION = ColaMensajes.enTipoMensaje.TareaFinalizada;
			}
			datosTareasActualizar.KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa();
			datosTareasActualizar.CODIGOTAREA = myTarea.CODIGO;
			datosTareasActualizar.HORAREAL = ShUtils.NormalizarFechaHora(myTarea.FECHAREAL);
			datosTareasActualizar.FINALIZADO = myTarea.FINALIZADO;
			// TIPOACCION is set again from CLASEMENSAJE. For the two handled actions both fields
			// already hold the same value.
			datosTareasActualizar.TIPOACCION = (ColaMensajes.enTipoMensaje)datos.CLASEMENSAJE;
			datos.EMPRESA = ShUtils.GetEmpresaActual("TareasIniciarFinalizar");
			datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.Tarea);
			string json = JsonConvert.SerializeObject(datosTareasActualizar);
			datos.MENSAJEJSON = json;
			datos.RESPUESTAJSON = "";
			datos.PROCESADO = false;
			datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Modificar);
			if (datos.InsertarDatos(datos))
			{
				myTarea.UpdateDatos(myTarea);
			}
			ForzarEnviar();
		}

		/// <summary>
		/// Creates (NuevoSN "S") or updates (NuevoSN "N") an incident on a task from form values
		/// and queues an IncidenciaNueva or IncidenciaModificada message. For an update, the
		/// incident is reloaded by NumeroIncidencia, which must parse as an integer, and replaces
		/// the passed object. For a new incident, the passed object is filled in. Any NuevoSN other
		/// than "S" is queued as a modification, but it is reloaded only when it is "N".
		/// </summary>
		internal static void IncidenciasCrearOModificar(Incidencias objIncidencia, string NuevoSN, string NumeroIncidencia, int NumeroTarea, string TxtObservaciones, int CodigoSeleccionadoTipo, int IndiceSeleccionadoClase, string TxtFecha, string TxtHora, string TxtImporte)
		{
			if (NuevoSN == "N")
            {
				objIncidencia = objIncidencia.GetINCIDENCIA(Convert.ToInt32(NumeroIncidencia));
			}
			TipoIncidencia myTipoIncidencia = new TipoIncidencia();
			TAREA myTarea = new TAREA();
			ColasComunicaciones datos = new ColasComunicaciones();
			myTipoIncidencia = myTipoIncidencia.GetElemento(CodigoSeleccionadoTipo);
			myTarea = myTarea.GetTarea(NumeroTarea);
			objIncidencia.EMPRESA = ShUtils.GetEmpresaActual("IncidenciasCrearOModificar");
			objIncidencia.CODTAR = NumeroTarea;
			objIncidencia.DESCRIPCION = TxtObservaciones;
			objIncidencia.CODINDICENCIA = CodigoSeleccionadoTipo;
			// ASOCIADAA takes the description of the class at IndiceSeleccionadoClase. FECHA joins
			// the date and time texts with one space before normalising them.
			objIncidencia.ASOCIADAA = ShUtils.CargaClaseIncidencia(IndiceSeleccionadoClase).Descripcion;
			objIncidencia.FECHA = ShUtils.NormalizarFechaHora(TxtFecha + " " + TxtHora);
            if (TxtImporte == "")
            {
                TxtImporte = "0";
            }
			// A comma is read as the decimal point, whatever the device's culture: "12,5" and "12.5" give 12.5.
			objIncidencia.IMPORTE = Convert.ToDouble(TxtImporte.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
			objIncidencia.PROCESADO = false;
			IncidenciasInsertar datosWaf = new IncidenciasInsertar
			{
				CODTAR = objIncidencia.CODTAR,
				SOBRE = objIncidencia.ASOCIADAA,
				CONCEPTO = myTipoIncidencia.NOMBRE,
				FECHA = objIncidencia.FECHA,
				IMPORTE = objIncidencia.IMPORTE,
				OBSERVACIONES = objIncidencia.DESCRIPCION
			};
			datosWaf.KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa();
			datosWaf.TOKEN = ShUtils.GetToken();
			datosWaf.IDLINCAR = myTarea.CODIGO;
			datosWaf.ORDEN = myTarea.ORDEN;
			datosWaf.IDINCIDENCIA = objIncidencia.IDINCIDENCIA;
			if (NuevoSN=="S")
			{
				datosWaf.TIPOACCION = ColaMensajes.enTipoMensaje.IncidenciaNueva;
			}
			else
            {
				datosWaf.TIPOACCION = ColaMensajes.enTipoMensaje.IncidenciaModificada;
			}
			datos.EMPRESA = ShUtils.GetEmpresaActual("IncidenciasCrearOModificar");
			datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.Incidencias);
			string json = JsonConvert.SerializeObject(datosWaf);
			datos.MENSAJEJSON = json;
			datos.RESPUESTAJSON = "";
			datos.PROCESADO = false;
			// A new incident is stored locally first so that its IDINCIDENCIA is known. The
			// payload is then serialized again with that id and queued. If the local insert fails,
			// nothing is queued.
			if (NuevoSN == "S")
			{
				datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.IncidenciaNueva;
				datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Insertar);
				if (objIncidencia.InsertarDatos(objIncidencia))
				{
					datosWaf.IDINCIDENCIA = objIncidencia.IDINCIDENCIA;
					json = JsonConvert.SerializeObject(datosWaf);
					datos.MENSAJEJSON = json;
					datos.InsertarDatos(datos);
				}
			}
            else
			{
				// An update runs the other way round: the queue row is inserted first, and the
				// local incident is updated only if that succeeds.
				datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Modificar);
				datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.IncidenciaModificada;
				if (datos.InsertarDatos(datos))
				{
					objIncidencia.Update(objIncidencia);
				}
			}
			ForzarEnviar();
		}

		/// <summary>
		/// Queues an Eliminar message for an incident, identified by its id and by its task's code
		/// and order. The local incident is deleted only if the queue row was stored.
		/// </summary>
		internal static void IncidenciasEliminar(Incidencias objIncidencia)
		{
			TAREA myTarea = new TAREA();
			myTarea = myTarea.GetTarea(objIncidencia.CODTAR);
			ColasComunicaciones datos = new ColasComunicaciones();
			IncidenciasEliminar datosWaf = new IncidenciasEliminar
			{
				CODINC = objIncidencia.IDINCIDENCIA,
				CODTAR = objIncidencia.CODTAR,
				KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa(),
				TOKEN = ShUtils.GetToken(),
				TIPOACCION = ColaMensajes.enTipoMensaje.IncidenciaEliminada,
				IDLINCAR = myTarea.CODIGO,
				ORDEN = myTarea.ORDEN,
				IDINCIDENCIA = objIncidencia.IDINCIDENCIA
			};
			datos.EMPRESA = ShUtils.GetEmpresaActual("IncidenciasEliminar");
			datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.Incidencias);
			datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Eliminar);
			string json = JsonConvert.SerializeObject(datosWaf);
			datos.MENSAJEJSON = json;
			datos.RESPUESTAJSON = "";
			datos.PROCESADO = false;
			datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.IncidenciaEliminada;
			if (datos.InsertarDatos(datos))
			{
				objIncidencia.Delete(objIncidencia.IDINCIDENCIA);
			}
			ForzarEnviar();
		}

		/// <summary>
		/// Queues an ImagenEliminada message for image record id, with its class, storage key and
		/// task code and order. The local record is deleted only if queueing succeeded. An id with
		/// no local record does nothing, and no send is triggered.
		/// </summary>
		internal static void ImagenesEliminar(int id)
		{
			GDTareas objGDTareas = new GDTareas();
			objGDTareas = objGDTareas.GetGD(id);
			if (objGDTareas != null)
			{
				TAREA myTarea = new TAREA();
				myTarea = myTarea.GetTareaPorCODIGO(objGDTareas.CODTAR, ShUtils.GetEmpresaActual("ImagenesEliminar"));
				ColasComunicaciones datos = new ColasComunicaciones();
				ImagenesEliminar objEliminar = new ImagenesEliminar
				{
					CODIGOARCHIVO = objGDTareas.idGD,
					CLASE = objGDTareas.CLASE,
					KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa(),
					NOMBREARCHIVOAMAZON = objGDTareas.ClaveAmazon,
					TIPOACCION = ColaMensajes.enTipoMensaje.ImagenEliminada,
					IDLINCAR = myTarea.CODIGO,
					ORDEN = myTarea.ORDEN
				};
				datos.EMPRESA = ShUtils.GetEmpresaActual("ImagenesEliminar");
				datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.Gd);
				datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Eliminar);
				string json = JsonConvert.SerializeObject(objEliminar);
				datos.MENSAJEJSON = json;
				datos.RESPUESTAJSON = "";
				datos.PROCESADO = false;
				datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.ImagenEliminada;
				if (datos.InsertarDatos(datos))
				{
					objGDTareas.Delete(objGDTareas.idGD);
				}
				ForzarEnviar();
			}
		}

		/// <summary>
		/// With Nuevo true, creates a new image record whose storage key is a fresh GUID; with
		/// Nuevo false, changes the class of the existing record found by NumeroID. It then queues
		/// an ImagenNueva or ImagenModificada message. Exceptions are logged through
		/// GenerarInformacion and not rethrown. This method does not call ForzarEnviar.
		/// </summary>
		internal static void ImagenesGDCrearoModificar(bool Nuevo, string NumeroID, string rutaImagen, string Empresa, int Codigotarea, TipoGd objTipoGd)
		{
			try
            {
				GDTareas datosGDTarea = new GDTareas();
				ColasComunicaciones datos = new ColasComunicaciones();
				TAREA tarea = new TAREA();
				tarea = tarea.GetTareaPorCODIGO(Codigotarea, Empresa);

				ImagenesInsertar objImagen = new ImagenesInsertar();
				if (Nuevo && tarea != null)
				{
					string guid = Guid.NewGuid().ToString();
					datosGDTarea.ClaveAmazon = guid;
					// FECHA uses the device's short date and short time formats, so its text
					// depends on the current culture.
					datosGDTarea.FECHA = (DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
					datosGDTarea.URI = rutaImagen;
					datosGDTarea.EMPRESA = Empresa;
					datosGDTarea.CODTAR = Codigotarea;
					datosGDTarea.CLASE = Convert.ToString(objTipoGd.CODIGO);
					datosGDTarea.DESCRIPCION = objTipoGd.NOMBRE;
					datosGDTarea.PROCESADO = false;

					// CODIGO is read here before the record has been inserted. It is set again
					// from idGD after the local insert below.
					objImagen.CODIGO = datosGDTarea.idGD;
					objImagen.CLASE = datosGDTarea.CLASE;
					objImagen.KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa();
					objImagen.NOMBREARCHIVOAMAZON = datosGDTarea.ClaveAmazon;
					objImagen.TIPOACCION = ColaMensajes.enTipoMensaje.ImagenNueva;
					objImagen.IDLINCAR = tarea.CODIGO;
					objImagen.ORDEN = tarea.ORDEN;
					string json = JsonConvert.SerializeObject(objImagen);
					datos.MENSAJEJSON = json;
					datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Insertar);
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.ImagenNueva;
				}
				// When the task is not found, or an existing image is missing, no message is built
				// and nothing is queued or stored.
				if (Nuevo==false && tarea != null)
				{
					datosGDTarea = datosGDTarea.GetGD(Convert.ToInt32(NumeroID));
					if (datosGDTarea != null)
					{
						datosGDTarea.CLASE = Convert.ToString(objTipoGd.CODIGO);
						datosGDTarea.DESCRIPCION = objTipoGd.NOMBRE;

						ImagenesActualizar objActualizarImagen = new ImagenesActualizar
						{
							CODIGO = datosGDTarea.idGD,
							CLASE = datosGDTarea.CLASE,
							KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa(),
							NOMBREARCHIVOAMAZON = datosGDTarea.ClaveAmazon,
							TIPOACCION = ColaMensajes.enTipoMensaje.ImagenModificada,
							IDLINCAR = tarea.CODIGO,
							ORDEN = tarea.ORDEN
						};
						string json = JsonConvert.SerializeObject(objActualizarImagen);
						datos.MENSAJEJSON = json;
						datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Modificar);
						datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.ImagenModificada;
					}
				}
				datos.EMPRESA = Empresa;
				datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.Gd);
				datos.RESPUESTAJSON = "";
				datos.PROCESADO = false;
				// A null MENSAJEJSON means neither branch built a message. Otherwise the local
				// record is written only after the queue row is stored.
				if (datos.MENSAJEJSON != null && datos.InsertarDatos(datos) && datosGDTarea != null)
				{
					if (Nuevo)
					{
						// For a new image, the queue row exists before the record does. After
						// InsertarDatos, the record's idGD is copied into CODIGO, the payload is
						// serialized again, and the queued row is updated so the message names the
						// stored record.
						datosGDTarea.InsertarDatos(datosGDTarea);
						objImagen.CODIGO = datosGDTarea.idGD;
						string json = JsonConvert.SerializeObject(objImagen);
						datos.MENSAJEJSON = json;
						datos.Update(datos);
					}
					else
					{
						datosGDTarea.Update(datosGDTarea);                    
                    }
				}
			}
			catch (Exception ex)
			{
                ShUtils.GenerarInformacion("HResult: " + ex.HResult + " - Exception: " + ex.Message + " - Inner Exception: " + ex.InnerException?.Message + " - Source: " + ex.Source + " - Stack Trace: " + ex.StackTrace, 0, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Queues an ImagenTransferida message that names the uploaded file nombreficheroamazon for
		/// image record NumeroID. If queueing succeeds, the record is saved back with no fields
		/// changed. This method does not trigger a send itself.
		/// </summary>
		internal static void ImagenesGDImagenTransferida(int NumeroID, string nombreficheroamazon)
		{
			GDTareas datosGdTarea = new GDTareas();
			ColasComunicaciones datos = new ColasComunicaciones();
			datosGdTarea = datosGdTarea.GetGD(NumeroID);
			TAREA tarea = new TAREA();
			tarea = tarea.GetTareaPorCODIGO(datosGdTarea.CODTAR, ShUtils.GetEmpresaActual("ImagenesGDImagenTransferida"));
			ImagenesActualizar datosWaf = new ImagenesActualizar()
			{
				CODIGO = datosGdTarea.idGD,
				CLASE = datosGdTarea.CLASE,
				KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa(),
				NOMBREARCHIVOAMAZON = nombreficheroamazon,
				IDLINCAR = tarea.CODIGO,
				ORDEN = tarea.ORDEN,
				TIPOACCION = ColaMensajes.enTipoMensaje.ImagenTransferida
			};
			string json = JsonConvert.SerializeObject(datosWaf);
			datos.MENSAJEJSON = json;
			datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Modificar);
			datos.EMPRESA = ShUtils.GetEmpresaActual("ImagenesGDImagenTransferida");
			datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.Gd);
			datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.ImagenTransferida;
			datos.PROCESADO = false;
			if (datos.InsertarDatos(datos))
			{
				datosGdTarea.Update(datosGdTarea);
			}
		}

		/// <summary>
		/// Queues a stored error record for sending only when ShComandos.ModoPrueba returns true;
		/// otherwise the payload is built and then dropped. Exceptions are logged through
		/// GenerarInformacion with the method name.
		/// </summary>
		internal static void SistemaErrorInsertar(int NumeroID)
		{            
			try
			{
				RegistroErrores datosSistemaErrores = new RegistroErrores();
				ColasComunicaciones datos = new ColasComunicaciones();
				datosSistemaErrores = datosSistemaErrores.GetError(NumeroID);
				RegistroErroresInsertar datosErrores = new RegistroErroresInsertar()
				{
					IDERROR = datosSistemaErrores.IdError,
					PASO = datosSistemaErrores.Paso,
					KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa(),
					FECHA = datosSistemaErrores.FechaHora,
					DETALLEERROR = datosSistemaErrores.DetalleError,
					TIPOACCION = ColaMensajes.enTipoMensaje.ErrorInterno
				};
				if (ShComandos.ModoPrueba())
				{
					string json = JsonConvert.SerializeObject(datosErrores);
					datos.MENSAJEJSON = json;
					datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Modificar);
					datos.EMPRESA = ShUtils.GetEmpresaActual("SistemaErrorInsertar");
					datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.Sistema);
					datos.CLASEMENSAJE = (int)ColaMensajes.enTipoMensaje.ErrorInterno;
					datos.PROCESADO = false;
					datos.InsertarDatos(datos);
					ForzarEnviar();
				}
			}
			catch (Exception ex)
			{
                ShUtils.GenerarInformacion("HResult: " + ex.HResult + " - Exception: " + ex.Message + " - Inner Exception: " + ex.InnerException?.Message + " - Source: " + ex.Source + " - Stack Trace: " + ex.StackTrace, 0, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Queues an Insertar message for an application event with the current time and last known
		/// position. DESCRIPCION is the enum member's name, and the event value is used as both
		/// CLASEMENSAJE and TIPOACCION.
		/// </summary>
		internal static void SistemaEventosAplicacion(ColaMensajes.enTipoMensaje tipoevento)
		{
			ColasComunicaciones datos = new ColasComunicaciones();
			SistemaEventosAplicacion datosEvento = new SistemaEventosAplicacion()
			{
				EVENTO = (int)tipoevento,
				DESCRIPCION = tipoevento.ToString(),
				KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa(),
				FECHAHORA = ShUtils.fechaHoraActual(),
				LATITUD = ShUtils.ULTIMALATITUD,
				LONGITUD = ShUtils.ULTIMALONGITUD,
				TIPOACCION = tipoevento
			};
			string json = JsonConvert.SerializeObject(datosEvento);
			datos.MENSAJEJSON = json;
			datos.TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Insertar);
			datos.EMPRESA = ShUtils.GetEmpresaActual("SistemaEventosAplicacion");
			datos.ENTIDAD = Convert.ToInt32(ShUtils.Entidades.Sistema);
			datos.CLASEMENSAJE = (int)tipoevento;
			datos.PROCESADO = false;
			datos.InsertarDatos(datos);
			ForzarEnviar();
		}

		/// <summary>
		/// Replaces the push token stored in application parameter 3 by deleting it and inserting
		/// it again. When graboEnCola is true and the insert succeeds, it also queues an FCM
		/// registration message with the session token and sub-company key. The queued row has no
		/// CLASEMENSAJE, and no send is triggered here; ActualizarServidorFCM posts FCM rows.
		/// </summary>
		internal static void FCMRegistrarToken(string token, bool graboEnCola)
		{
			string Respuesta = "";
			ParametrosAplicacion myToken = new ParametrosAplicacion
			{
				idParametro = 3,
				Detalle = "Token Push",
				ValorCadena = token,
				ValorFecha = ShUtils.fechaHoraActual()
			};
			// A failed delete is logged with step 1, and the insert is still attempted.
			try
			{
				myToken.Delete(myToken.idParametro);
			}
			catch (Exception ex)
			{
				ShUtils.GenerarError(ex, 1, "FCMRegistrarToken");
			}
			try
			{
				if (myToken.InsertarDatos(myToken))
				{
					if (graboEnCola)
					{
						Respuesta = JsonConvert.SerializeObject(new RegistrarFCM
						{
							TOKEN = ShUtils.GetToken(),
							KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa(),
							FCM = myToken.ValorCadena
						});
						ColasComunicaciones datos = new ColasComunicaciones
						{
							EMPRESA = ShUtils.GetEmpresaActual("FCMRegistrarToken"),
							ENTIDAD = Convert.ToInt32(ShUtils.Entidades.FCM),
							MENSAJEJSON = Respuesta,
							RESPUESTAJSON = "",
							PROCESADO = false,
							TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Insertar)
						};
						datos.InsertarDatos(datos);
					}
				}
			}
			catch (Exception ex)
			{
				ShUtils.GenerarError(ex, 1, "AlmacenarTokenPush");
			}
		}

		/// <summary>
		/// Queues an FCM registration message for the push token already stored in parameter 3. The
		/// stored value is not changed.
		/// </summary>
		internal static void GrabarColaTokenFCMR()
		{
			string Respuesta = "";
			ParametrosAplicacion myToken = new ParametrosAplicacion();
			try
			{
				myToken = myToken.GetParametro(3);
				// The message is queued only when the loaded parameter carries id 3.
				if (myToken.idParametro == 3)
				{
					Respuesta = JsonConvert.SerializeObject(new RegistrarFCM
					{
						TOKEN = ShUtils.GetToken(),
						KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa(),
						FCM = myToken.ValorCadena
					});
					ColasComunicaciones datos = new ColasComunicaciones
					{
						EMPRESA = ShUtils.GetEmpresaActual("GrabarColaTokenFCMR"),
						ENTIDAD = Convert.ToInt32(ShUtils.Entidades.FCM),
						MENSAJEJSON = Respuesta,
						RESPUESTAJSON = "",
						PROCESADO = false,
						TIPO = Convert.ToInt32(ShUtils.EnTipoCola.Insertar)
					};
					datos.InsertarDatos(datos);
				}
			}
			catch (Exception ex)
			{
				ShUtils.GenerarError(ex, 1, "AlmacenarTokenPush");
			}
		}

		/// <summary>
		/// Returns at once; the FCM posting runs on a pool thread.
		/// </summary>
		public static void ForzarActualizacionServidor()
		{
			Task.Run(() =>
			{
				ActualizarServidorFCM();
			});
		}

		/// <summary>
		/// Walks every queue row of the current company and posts each unprocessed FCM row to
		/// Keys.ApiURL_RegistrarFCM; rows of other entities are skipped. Because the method is
		/// async void, callers cannot await it, and an exception from GetAll does not reach them.
		/// </summary>
		internal async static void ActualizarServidorFCM()
		{
            ColasComunicaciones objColasComunicaciones = new ColasComunicaciones();
			List<ColasComunicaciones> arrayClass = await objColasComunicaciones.GetAll(ShUtils.GetEmpresaActual("ActualizarServidorFCM"));
            int index = 0;
			foreach (var ItemArrayClass in arrayClass)
            {
				if (!ItemArrayClass.PROCESADO)
                {
					try
					{
						index = ItemArrayClass.ID;
						if (ItemArrayClass.ENTIDAD == Convert.ToInt32(ShUtils.Entidades.FCM))
						{
						    ShUtils.GetResponse(Keys.ApiURL_RegistrarFCM, ItemArrayClass.MENSAJEJSON, Method.POST);
							// A row is marked processed, with the send time, once GetResponse
							// returns without throwing; the reply is not inspected. An exception
							// leaves the row unprocessed and is logged with the row ID as the step
							// number.
							ItemArrayClass.PROCESADO = true;
							ItemArrayClass.ULTIMOENVIO = ShUtils.fechaHoraActual();
							ItemArrayClass.Update(ItemArrayClass);
						}
					}
					catch (Exception ex)
					{
						ShUtils.GenerarError(ex, index, "ActualizarServidorFCM");
					}
				}
			}
        }
    }
}
