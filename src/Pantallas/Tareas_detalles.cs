/*
 * Shows one task's details as a two-tab action bar screen. It reads the task number from the
 * launching intent and hands it to a general fragment and a goods fragment. Selecting a tab swaps
 * that tab's fragment into the form container. Any failure during setup is reported through
 * ShUtils.GenerarError instead of crashing the activity.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using static MelmeVel.Adaptadores;
using MelmeVel.Modelo.Salida;
using MelmeVel.Clases;
using MelmeVel.Fragmentos;

namespace MelmeVel.Pantallas
{
    [Activity(Label = "Detalle Tarea")]
    public class Tareas_detalles : Activity
    {
        /// <summary>
        /// This stays -1 until the intent extra is parsed, so an error raised before that point
        /// reports -1.
        /// </summary>
        int numeroTarea = -1;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            int LineaError = 0;
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.verTarea_principal);

            try
            {
                // A missing extra converts to 0, while non-numeric text throws and lands in the
                // catch below.
                numeroTarea = Convert.ToInt32(Intent.GetStringExtra("CodigoTarea"));

                // The action bar must be in tab mode before AddTab adds tabs.
                ActionBar.NavigationMode = ActionBarNavigationMode.Tabs;
                ActionBar.SetDisplayShowTitleEnabled(true);
                ActionBar.SetDisplayHomeAsUpEnabled(false);
                ActionBar.SetHomeButtonEnabled(false);

                Android.Graphics.Drawables.ColorDrawable bgActionBar = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.ParseColor("#3f9dd9"));
                ActionBar.SetDisplayUseLogoEnabled(true);
                ActionBar.SetBackgroundDrawable(bgActionBar);

                // Each fragment is built once here and reused every time its tab is selected.
                AddTab("General", Resource.Drawable.iniciomapa, new Tareas_detalles_general(numeroTarea));
                AddTab("Mercancias", Resource.Drawable.iniciomapa, new Tareas_detalles_mercancias(numeroTarea));

                ShUtils.ConfiguraTitulo(this, "Detalle tarea");
                return;
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, LineaError, "Servicios_Estadisticas Pedido: " + numeroTarea);
                return;
            }
        }

        private void btAtras_Click(object sender, EventArgs e)
        {
            Finish();
        }

        private void AddTab(string tabText, int iconResourceId, Android.App.Fragment fragment)
        {
            var tab = this.ActionBar.NewTab();
            tab.SetText(tabText);
            tab.SetIcon(iconResourceId);
            tab.TabSelected += (sender, e) => {
                // The framework commits this transaction, so the handler only queues the swap.
                e.FragmentTransaction.Replace(Resource.Id.form_container, fragment);
            };
            this.ActionBar.AddTab(tab);
        }
    }
}
