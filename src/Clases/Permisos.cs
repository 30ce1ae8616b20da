using Android;
using Android.App;
using Android.Content.PM;

namespace MelmeVel.Clases
{
    /// <summary>
    /// Comprueba los permisos que necesita la aplicación y solicita los que faltan.
    /// </summary>
    class Permisos
    {
        const int SolicitudPermisos = 100;
        readonly Activity actividad;

        public Permisos(Activity actividad)
        {
            this.actividad = actividad;
        }

        /// <summary>
        /// Solicita de una vez todos los permisos que aún no están concedidos.
        /// </summary>
        public void ComprobarPermisosInicial()
        {
            var pendientes = new System.Collections.Generic.List<string>();
            foreach (string permiso in new[] { Manifest.Permission.AccessFineLocation, Manifest.Permission.AccessCoarseLocation, Manifest.Permission.Camera, Manifest.Permission.WriteExternalStorage, Manifest.Permission.ReadExternalStorage })
            {
                if (!Concedido(permiso))
                    pendientes.Add(permiso);
            }
            if (pendientes.Count > 0)
                actividad.RequestPermissions(pendientes.ToArray(), SolicitudPermisos);
        }

        public bool ComprobarPermisosGpsDatos() { return Comprobar(Manifest.Permission.AccessFineLocation); }
        public bool ComprobarPermisosGpsWifi() { return Comprobar(Manifest.Permission.AccessCoarseLocation); }
        public bool ComprobarPermisoCamara() { return Comprobar(Manifest.Permission.Camera); }
        public bool ComprobarPermisoEscritura() { return Comprobar(Manifest.Permission.WriteExternalStorage); }
        public bool ComprobarPermisoLectura() { return Comprobar(Manifest.Permission.ReadExternalStorage); }

        /// <summary>
        /// Devuelve si el permiso está concedido; si no lo está, lo solicita.
        /// </summary>
        bool Comprobar(string permiso)
        {
            if (Concedido(permiso))
                return true;
            actividad.RequestPermissions(new[] { permiso }, SolicitudPermisos);
            return false;
        }

        bool Concedido(string permiso)
        {
            return (int)actividad.CheckSelfPermission(permiso) == (int)Permission.Granted;
        }
    }
}
