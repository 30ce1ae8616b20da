/*
 * Activity that, through Ruta, gets the system location service and picks the name of a location
 * provider able to give fine accuracy, storing both in fields; it implements the location listener
 * interface, but every callback has an empty body.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Locations;
using System.Collections.Generic;
using System.Linq;

namespace MelmeVel.Pantallas
{
    class Localizacion : Activity, ILocationListener
    {
        Android.Locations.Location _currentLocation;
        LocationManager _locationManager;

        /// <summary>
        /// Name of the chosen provider, or an empty string when no enabled provider meets the
        /// criteria.
        /// </summary>
        string _locationProvider;
        #region IlocationListener implementation

        public void OnLocationChanged(Android.Locations.Location location)
        {

        }


        public void OnProviderDisabled(string provider)
        {

        }

        public void OnProviderEnabled(string provider)
        {

        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {

        }

        #endregion

        private void Ruta()
        {
            InitializeLocationManager();
        }

        void InitializeLocationManager()
        {
            _locationManager = (LocationManager)GetSystemService(Context.LocationService);
            Criteria criteriaForLocationService = new Criteria
            {
                Accuracy = Accuracy.Fine
            };
            // Passing true limits the list to providers that are enabled at the moment of the
            // call.
            IList<string> acceptableLocationProviders = _locationManager.GetProviders(criteriaForLocationService, true);

            if (acceptableLocationProviders.Any())
            {
                // The first match is taken, with no ranking among several candidates.
                _locationProvider = acceptableLocationProviders.First();
            }
            else
            {
                _locationProvider = string.Empty;
            }
        }
    }
}
