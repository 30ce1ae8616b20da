using Android.App;
using Android.Views;
using Android.Widget;
using MelmeVel.Clases;
using MelmeVel.Modelo.Entrada;
using System;

namespace MelmeVel.Pantallas {
    /// <summary>
    /// Yes/no confirmation dialog. Accept raises DismissedOK and then closes. Cancel only closes
    /// and never raises DismissedNO.
    /// </summary>
    public class MessageBox : DialogFragment
    {
        public class DialogEventArgs : EventArgs
        {
            public string ValorRetorno { get; set; }
        }

        public delegate void DialogEventHandler(object sender, DialogEventArgs args);
        public event DialogEventHandler DismissedOK;
        public event DialogEventHandler DismissedNO;
        


        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        readonly string mCaption = "";
        readonly string mTexto = "";
        /// <summary>
        /// The system uses this constructor when it re-creates the dialog (rotation, restored
        /// process); caption and text are then empty.
        /// </summary>
        public MessageBox() { }
        /// <summary>
        /// Caption and text are kept in fields, not in Arguments, so they are only applied to the
        /// view created from this instance.
        /// </summary>
        public MessageBox(string Caption, string Texto) {
            mTexto = Texto;
            mCaption = Caption;
        }

        //Apartado obligatorio que enlaza con la pantalla 
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.MessageBox, container, false);
            TextView Caption = view.FindViewById<TextView>(Resource.Id.txtCaption);
            TextView Texto = view.FindViewById<TextView>(Resource.Id.txtTexto);

            Caption.Text = mCaption;

            Texto.Text = mTexto;
                
               
            view.FindViewById<Button>(Resource.Id.Servicio_Izquierda).Click += delegate
            {
                // A dialog re-created by the system has lost its caller's handler, so Accept then
                // only closes it.
                DismissedOK?.Invoke(null, null);
                Dismiss();
            };

            view.FindViewById<Button>(Resource.Id.Servicio_Derecha).Click += delegate
            {
                
                Dismiss();
            };

            return view;
        }
    }
}
