/*
 * Keeps link navigation inside the same WebView by loading each requested URL into it and
 * returning false.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using MelmeVel.Modelo;
using RestSharp;


namespace MelmeVel.Pantallas
{
    [Activity(Label = "webChecking")]
    public class webChecking : WebViewClient
    {
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            view.LoadUrl(url);
            return false;
        }
    }
}
