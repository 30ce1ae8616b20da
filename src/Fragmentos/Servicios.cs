/*
 * Shows a dialog fragment whose content is one inflated layout; creation only defers to the base
 * class, and the view is built freshly on each OnCreateView call.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.App;
using MelmeVel.Modelo.Salida;
using MelmeVel.Clases;

namespace MelmeVel.Fragmentos
{
    public class Servicios: Android.App.DialogFragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without a parent, so the view is returned unattached.
            View view = inflater.Inflate(Resource.Layout.fragment_servicios_notificaciones, null);

            return view;
        }
    }
}
