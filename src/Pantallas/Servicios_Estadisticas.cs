/*
 * Shows one service's load and entry dates and times, start and end kilometres and a description.
 * The service code comes from the "CodigoServicio" string extra. OnCreate converts that code,
 * loads the service, fills the text views and then lets the service's associated tasks override
 * the description. The paso counter marks the step reached, so a failure anywhere is logged with
 * that step and the order number. The back image finishes the activity.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;
using Android.Views;
using System;

namespace MelmeVel.Pantallas
{
    [Activity(Label = "Servicios_Estadisticas")]
    public class Servicios_Estadisticas : Activity
    {
        /// <summary>
        /// Stays -1 in the error log if the extra cannot be converted.
        /// </summary>
        int numeroPedido = -1;
        Modelo.Salida.SERVICIO objServicio = new Modelo.Salida.SERVICIO();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ShUtils.QuitarBarraTitulo(this);
            SetContentView(Resource.Layout.Servicios_Estadisticas);

            ShUtils.ConfiguraTitulo(this, "Detalle servicio");

            // Records how far OnCreate got before an exception. 0 means the extra could not be
            // converted, 1 that GetServicio threw, 3 that a view lookup failed, 4 that filling the
            // fields failed and 5 that the task part failed.
            int paso = 0;

            try
            {
                // Convert.ToInt32 turns a missing (null) extra into 0 and throws FormatException
                // on non-numeric text.
                numeroPedido = Convert.ToInt32(Intent.GetStringExtra("CodigoServicio"));
                paso = 1;
                objServicio = objServicio.GetServicio(numeroPedido);
                paso = 2;
                // When no service is found, the fields keep their layout values and the back image
                // gets no click handler.
                if (objServicio != null)
                {
                    paso = 3;

                    TextView txtFechaCarga = FindViewById<TextView>(Resource.Id.txt_Estadisticas_fechacarga);
                    TextView txtFechaEntrada = FindViewById<TextView>(Resource.Id.txt_Estadisticas_FechaEntrada);
                    TextView txtHoraCarga = FindViewById<TextView>(Resource.Id.txt_Estadisticas_Horacarga);
                    TextView txtHoraEntrada = FindViewById<TextView>(Resource.Id.txt_Estadisticas_Horaentrada);

                    TextView txtKmInicial = FindViewById<TextView>(Resource.Id.txt_Estadisticas_kinicial);
                    TextView txtKmFinal = FindViewById<TextView>(Resource.Id.txt_Estadisticas_kfinal);
                    TextView txtDescripcion = FindViewById<TextView>(Resource.Id.tvDescripProdesdor);

                    paso = 4;
                    // FECENG feeds both carga fields and FECDES both entrada fields; each date and
                    // time pair comes from the same value.
                    txtFechaCarga.Text = ShUtils.MostrarFecha(objServicio.FECENG);
                    txtFechaEntrada.Text = ShUtils.MostrarFecha(objServicio.FECDES);

                    txtHoraCarga.Text = ShUtils.MostrarHora(objServicio.FECENG);
                    txtHoraEntrada.Text = ShUtils.MostrarHora(objServicio.FECDES);

                    txtKmInicial.Text = ShUtils.MostrarTexto(objServicio.KMINI);
                    txtKmFinal.Text = ShUtils.MostrarTexto(objServicio.KMFIN);

                    txtDescripcion.Text = ShUtils.MostrarTexto(objServicio.DETALLE);


                    paso = 5;
                    ImageView btAtras = (ImageView)FindViewById(Resource.Id.imageView2);
                    btAtras.Click += btAtras_Click;

                    Modelo.Salida.TAREA objTarea = new Modelo.Salida.TAREA();

                    List<Modelo.Salida.TAREA> lstTareas = objTarea.GetTareasAsociadas(objServicio.idServicio, ShUtils.GetEmpresaActual("OnCreate"));
                    // A null result is treated as an empty list, so the service's own DETALLE
                    // stays.
                    if (lstTareas == null)
                    {
                        lstTareas = new List<Modelo.Salida.TAREA>();
                    }
                    // Each task of type S or E overwrites the description with "*" plus its own
                    // detail, so the last match wins: tasks S "A" then E "B" leave "*B".
                    foreach (Modelo.Salida.TAREA tarea in lstTareas)
                    {
                        if (tarea.TIPO == "S" || tarea.TIPO == "E")
                        {
                            txtDescripcion.Text = "*" + tarea.DETALLE;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, paso, "Servicios_Estadisticas Pedido: " + numeroPedido);
            }

        }

       
     

        private void btAtras_Click(object sender, EventArgs e)
        {
            this.Finish();
        }
    }
}
