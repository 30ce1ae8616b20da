/*
 * Prints the control document screen's web view by wrapping the print adapter the WebView creates
 * and forwarding each print stage to it unchanged. OnFinish also destroys the web view and clears
 * the screen's reference, so the screen cannot use mWebView after printing ends. The nested
 * WebViewClient calls the screen's CreatePdf whenever a page finishes loading, which ties PDF
 * creation to page load.
 */
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using Android.Print;
using Android.Webkit;
using MelmeVel.Clases;
using MelmeVel.Pantallas;
using PCLStorage;
using static Android.Print.PrintAttributes;

namespace MelmeVel.Modelo.Impresion
{
    public class ImpresionDocumentoControlAdapter : PrintDocumentAdapter
    {
        PrintDocumentAdapter mWrappedInstance;
        MelmeVel.Pantallas.DocumentoControl self;
        public ImpresionDocumentoControlAdapter(MelmeVel.Pantallas.DocumentoControl self)
        {
            this.self = self;
            // The inner adapter is taken from the screen's web view at construction, so mWebView
            // must be non-null when this adapter is built.
            mWrappedInstance = self.mWebView.CreatePrintDocumentAdapter();

        }

        public override void OnStart()
        {
            mWrappedInstance.OnStart();
            return;
        }

        public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes,
            Android.OS.CancellationSignal cancellationSignal, LayoutResultCallback callback, Android.OS.Bundle extras)
        {
            mWrappedInstance.OnLayout(oldAttributes, newAttributes, cancellationSignal, callback, extras);
            return;
        }

        public override void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, Android.OS.CancellationSignal cancellationSignal, WriteResultCallback callback)
        {
            mWrappedInstance.OnWrite(pages, destination, cancellationSignal, callback);
            return;
        }

        public override void OnFinish()
        {
            mWrappedInstance.OnFinish();
            self.mWebView.Destroy();
            self.mWebView = null;
            return;
        }

        internal class MyWebViewClientDocumentoControl : WebViewClient
        {
            MelmeVel.Pantallas.DocumentoControl self;

            public MyWebViewClientDocumentoControl(MelmeVel.Pantallas.DocumentoControl self)
            {
                this.self = self;
            }

            /// <summary>
            /// Android can report a finished page more than once, for example after later
            /// navigation, so CreatePdf may run several times.
            /// </summary>
            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                self.CreatePdf();
            }
        }

    }
}
