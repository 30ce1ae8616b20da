#pragma warning disable 1591

namespace MelmeVel.com.movildata.ws {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.Data;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="wsUsersSoap", Namespace="http://ws.movildata.com/ws/wsUsers")]
    public class wsUsers : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback getLastLocationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getLastLocationOperationCompleted;
        
        private System.Threading.SendOrPostCallback getLastLocationPlateOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDistanceAtDateOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFMSDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback getTachoDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback getTachoReportBisemanalOperationCompleted;
        
        private System.Threading.SendOrPostCallback getTachoDataResumedOperationCompleted;
        
        private System.Threading.SendOrPostCallback getTachoDataResumedByMatriculaOperationCompleted;
        
        private System.Threading.SendOrPostCallback getTachoDataResumedByIdTarjetaOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDisponibilidadConductoresOperationCompleted;
        
        private System.Threading.SendOrPostCallback getInfoTraficoOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDisponibilidadConductorOperationCompleted;
        
        private System.Threading.SendOrPostCallback getTemperatureDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback getGPSDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback getGPSDataNoFilterOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVehiculosOperationCompleted;
        
        private System.Threading.SendOrPostCallback getInfoVehiculosOperationCompleted;
        
        private System.Threading.SendOrPostCallback getRutaOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCierreKmVehiculosOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCierreKmByMatriculaOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCierreKmConductoresOperationCompleted;
        
        private System.Threading.SendOrPostCallback getInformacionTotalesRemolquesOperationCompleted;
        
        private System.Threading.SendOrPostCallback getAlarmasOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public wsUsers() {
            this.Url = "http://ws.movildata.com/ws/wsUsers.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event getLastLocationsCompletedEventHandler getLastLocationsCompleted;
        
        /// <remarks/>
        public event getLastLocationCompletedEventHandler getLastLocationCompleted;
        
        /// <remarks/>
        public event getLastLocationPlateCompletedEventHandler getLastLocationPlateCompleted;
        
        /// <remarks/>
        public event getDistanceAtDateCompletedEventHandler getDistanceAtDateCompleted;
        
        /// <remarks/>
        public event getFMSDataCompletedEventHandler getFMSDataCompleted;
        
        /// <remarks/>
        public event getTachoDataCompletedEventHandler getTachoDataCompleted;
        
        /// <remarks/>
        public event getTachoReportBisemanalCompletedEventHandler getTachoReportBisemanalCompleted;
        
        /// <remarks/>
        public event getTachoDataResumedCompletedEventHandler getTachoDataResumedCompleted;
        
        /// <remarks/>
        public event getTachoDataResumedByMatriculaCompletedEventHandler getTachoDataResumedByMatriculaCompleted;
        
        /// <remarks/>
        public event getTachoDataResumedByIdTarjetaCompletedEventHandler getTachoDataResumedByIdTarjetaCompleted;
        
        /// <remarks/>
        public event getDisponibilidadConductoresCompletedEventHandler getDisponibilidadConductoresCompleted;
        
        /// <remarks/>
        public event getInfoTraficoCompletedEventHandler getInfoTraficoCompleted;
        
        /// <remarks/>
        public event getDisponibilidadConductorCompletedEventHandler getDisponibilidadConductorCompleted;
        
        /// <remarks/>
        public event getTemperatureDataCompletedEventHandler getTemperatureDataCompleted;
        
        /// <remarks/>
        public event getGPSDataCompletedEventHandler getGPSDataCompleted;
        
        /// <remarks/>
        public event getGPSDataNoFilterCompletedEventHandler getGPSDataNoFilterCompleted;
        
        /// <remarks/>
        public event getVehiculosCompletedEventHandler getVehiculosCompleted;
        
        /// <remarks/>
        public event getInfoVehiculosCompletedEventHandler getInfoVehiculosCompleted;
        
        /// <remarks/>
        public event getRutaCompletedEventHandler getRutaCompleted;
        
        /// <remarks/>
        public event getCierreKmVehiculosCompletedEventHandler getCierreKmVehiculosCompleted;
        
        /// <remarks/>
        public event getCierreKmByMatriculaCompletedEventHandler getCierreKmByMatriculaCompleted;
        
        /// <remarks/>
        public event getCierreKmConductoresCompletedEventHandler getCierreKmConductoresCompleted;
        
        /// <remarks/>
        public event getInformacionTotalesRemolquesCompletedEventHandler getInformacionTotalesRemolquesCompleted;
        
        /// <remarks/>
        public event getAlarmasCompletedEventHandler getAlarmasCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getLastLocations", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getLastLocations(string apikey, bool direcciones) {
            object[] results = this.Invoke("getLastLocations", new object[] {
                        apikey,
                        direcciones});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getLastLocationsAsync(string apikey, bool direcciones) {
            this.getLastLocationsAsync(apikey, direcciones, null);
        }
        
        /// <remarks/>
        public void getLastLocationsAsync(string apikey, bool direcciones, object userState) {
            if ((this.getLastLocationsOperationCompleted == null)) {
                this.getLastLocationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLastLocationsOperationCompleted);
            }
            this.InvokeAsync("getLastLocations", new object[] {
                        apikey,
                        direcciones}, this.getLastLocationsOperationCompleted, userState);
        }
        
        private void OngetLastLocationsOperationCompleted(object arg) {
            if ((this.getLastLocationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLastLocationsCompleted(this, new getLastLocationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getLastLocation", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getLastLocation(string apikey, string IMEI) {
            object[] results = this.Invoke("getLastLocation", new object[] {
                        apikey,
                        IMEI});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getLastLocationAsync(string apikey, string IMEI) {
            this.getLastLocationAsync(apikey, IMEI, null);
        }
        
        /// <remarks/>
        public void getLastLocationAsync(string apikey, string IMEI, object userState) {
            if ((this.getLastLocationOperationCompleted == null)) {
                this.getLastLocationOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLastLocationOperationCompleted);
            }
            this.InvokeAsync("getLastLocation", new object[] {
                        apikey,
                        IMEI}, this.getLastLocationOperationCompleted, userState);
        }
        
        private void OngetLastLocationOperationCompleted(object arg) {
            if ((this.getLastLocationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLastLocationCompleted(this, new getLastLocationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getLastLocationPlate", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getLastLocationPlate(string apikey, string Plate) {
            object[] results = this.Invoke("getLastLocationPlate", new object[] {
                        apikey,
                        Plate});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getLastLocationPlateAsync(string apikey, string Plate) {
            this.getLastLocationPlateAsync(apikey, Plate, null);
        }
        
        /// <remarks/>
        public void getLastLocationPlateAsync(string apikey, string Plate, object userState) {
            if ((this.getLastLocationPlateOperationCompleted == null)) {
                this.getLastLocationPlateOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLastLocationPlateOperationCompleted);
            }
            this.InvokeAsync("getLastLocationPlate", new object[] {
                        apikey,
                        Plate}, this.getLastLocationPlateOperationCompleted, userState);
        }
        
        private void OngetLastLocationPlateOperationCompleted(object arg) {
            if ((this.getLastLocationPlateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLastLocationPlateCompleted(this, new getLastLocationPlateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getDistanceAtDate", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getDistanceAtDate(string apikey, string matricula, System.DateTime fecha) {
            object[] results = this.Invoke("getDistanceAtDate", new object[] {
                        apikey,
                        matricula,
                        fecha});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getDistanceAtDateAsync(string apikey, string matricula, System.DateTime fecha) {
            this.getDistanceAtDateAsync(apikey, matricula, fecha, null);
        }
        
        /// <remarks/>
        public void getDistanceAtDateAsync(string apikey, string matricula, System.DateTime fecha, object userState) {
            if ((this.getDistanceAtDateOperationCompleted == null)) {
                this.getDistanceAtDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDistanceAtDateOperationCompleted);
            }
            this.InvokeAsync("getDistanceAtDate", new object[] {
                        apikey,
                        matricula,
                        fecha}, this.getDistanceAtDateOperationCompleted, userState);
        }
        
        private void OngetDistanceAtDateOperationCompleted(object arg) {
            if ((this.getDistanceAtDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDistanceAtDateCompleted(this, new getDistanceAtDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getFMSData", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getFMSData(string apikey, string matricula, System.DateTime desde, System.DateTime hasta) {
            object[] results = this.Invoke("getFMSData", new object[] {
                        apikey,
                        matricula,
                        desde,
                        hasta});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getFMSDataAsync(string apikey, string matricula, System.DateTime desde, System.DateTime hasta) {
            this.getFMSDataAsync(apikey, matricula, desde, hasta, null);
        }
        
        /// <remarks/>
        public void getFMSDataAsync(string apikey, string matricula, System.DateTime desde, System.DateTime hasta, object userState) {
            if ((this.getFMSDataOperationCompleted == null)) {
                this.getFMSDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFMSDataOperationCompleted);
            }
            this.InvokeAsync("getFMSData", new object[] {
                        apikey,
                        matricula,
                        desde,
                        hasta}, this.getFMSDataOperationCompleted, userState);
        }
        
        private void OngetFMSDataOperationCompleted(object arg) {
            if ((this.getFMSDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFMSDataCompleted(this, new getFMSDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getTachoData", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getTachoData(string apikey, string matricula, System.DateTime desde, System.DateTime hasta) {
            object[] results = this.Invoke("getTachoData", new object[] {
                        apikey,
                        matricula,
                        desde,
                        hasta});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getTachoDataAsync(string apikey, string matricula, System.DateTime desde, System.DateTime hasta) {
            this.getTachoDataAsync(apikey, matricula, desde, hasta, null);
        }
        
        /// <remarks/>
        public void getTachoDataAsync(string apikey, string matricula, System.DateTime desde, System.DateTime hasta, object userState) {
            if ((this.getTachoDataOperationCompleted == null)) {
                this.getTachoDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetTachoDataOperationCompleted);
            }
            this.InvokeAsync("getTachoData", new object[] {
                        apikey,
                        matricula,
                        desde,
                        hasta}, this.getTachoDataOperationCompleted, userState);
        }
        
        private void OngetTachoDataOperationCompleted(object arg) {
            if ((this.getTachoDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getTachoDataCompleted(this, new getTachoDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getTachoReportBisemanal", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getTachoReportBisemanal(string apikey) {
            object[] results = this.Invoke("getTachoReportBisemanal", new object[] {
                        apikey});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getTachoReportBisemanalAsync(string apikey) {
            this.getTachoReportBisemanalAsync(apikey, null);
        }
        
        /// <remarks/>
        public void getTachoReportBisemanalAsync(string apikey, object userState) {
            if ((this.getTachoReportBisemanalOperationCompleted == null)) {
                this.getTachoReportBisemanalOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetTachoReportBisemanalOperationCompleted);
            }
            this.InvokeAsync("getTachoReportBisemanal", new object[] {
                        apikey}, this.getTachoReportBisemanalOperationCompleted, userState);
        }
        
        private void OngetTachoReportBisemanalOperationCompleted(object arg) {
            if ((this.getTachoReportBisemanalCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getTachoReportBisemanalCompleted(this, new getTachoReportBisemanalCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getTachoDataResumed", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getTachoDataResumed(string apikey) {
            object[] results = this.Invoke("getTachoDataResumed", new object[] {
                        apikey});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getTachoDataResumedAsync(string apikey) {
            this.getTachoDataResumedAsync(apikey, null);
        }
        
        /// <remarks/>
        public void getTachoDataResumedAsync(string apikey, object userState) {
            if ((this.getTachoDataResumedOperationCompleted == null)) {
                this.getTachoDataResumedOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetTachoDataResumedOperationCompleted);
            }
            this.InvokeAsync("getTachoDataResumed", new object[] {
                        apikey}, this.getTachoDataResumedOperationCompleted, userState);
        }
        
        private void OngetTachoDataResumedOperationCompleted(object arg) {
            if ((this.getTachoDataResumedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getTachoDataResumedCompleted(this, new getTachoDataResumedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getTachoDataResumedByMatricula", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getTachoDataResumedByMatricula(string apikey, string matricula) {
            object[] results = this.Invoke("getTachoDataResumedByMatricula", new object[] {
                        apikey,
                        matricula});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getTachoDataResumedByMatriculaAsync(string apikey, string matricula) {
            this.getTachoDataResumedByMatriculaAsync(apikey, matricula, null);
        }
        
        /// <remarks/>
        public void getTachoDataResumedByMatriculaAsync(string apikey, string matricula, object userState) {
            if ((this.getTachoDataResumedByMatriculaOperationCompleted == null)) {
                this.getTachoDataResumedByMatriculaOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetTachoDataResumedByMatriculaOperationCompleted);
            }
            this.InvokeAsync("getTachoDataResumedByMatricula", new object[] {
                        apikey,
                        matricula}, this.getTachoDataResumedByMatriculaOperationCompleted, userState);
        }
        
        private void OngetTachoDataResumedByMatriculaOperationCompleted(object arg) {
            if ((this.getTachoDataResumedByMatriculaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getTachoDataResumedByMatriculaCompleted(this, new getTachoDataResumedByMatriculaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getTachoDataResumedByIdTarjeta", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getTachoDataResumedByIdTarjeta(string apikey, string idtarjeta) {
            object[] results = this.Invoke("getTachoDataResumedByIdTarjeta", new object[] {
                        apikey,
                        idtarjeta});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getTachoDataResumedByIdTarjetaAsync(string apikey, string idtarjeta) {
            this.getTachoDataResumedByIdTarjetaAsync(apikey, idtarjeta, null);
        }
        
        /// <remarks/>
        public void getTachoDataResumedByIdTarjetaAsync(string apikey, string idtarjeta, object userState) {
            if ((this.getTachoDataResumedByIdTarjetaOperationCompleted == null)) {
                this.getTachoDataResumedByIdTarjetaOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetTachoDataResumedByIdTarjetaOperationCompleted);
            }
            this.InvokeAsync("getTachoDataResumedByIdTarjeta", new object[] {
                        apikey,
                        idtarjeta}, this.getTachoDataResumedByIdTarjetaOperationCompleted, userState);
        }
        
        private void OngetTachoDataResumedByIdTarjetaOperationCompleted(object arg) {
            if ((this.getTachoDataResumedByIdTarjetaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getTachoDataResumedByIdTarjetaCompleted(this, new getTachoDataResumedByIdTarjetaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getDisponibilidadConductores", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getDisponibilidadConductores(string apikey) {
            object[] results = this.Invoke("getDisponibilidadConductores", new object[] {
                        apikey});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getDisponibilidadConductoresAsync(string apikey) {
            this.getDisponibilidadConductoresAsync(apikey, null);
        }
        
        /// <remarks/>
        public void getDisponibilidadConductoresAsync(string apikey, object userState) {
            if ((this.getDisponibilidadConductoresOperationCompleted == null)) {
                this.getDisponibilidadConductoresOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDisponibilidadConductoresOperationCompleted);
            }
            this.InvokeAsync("getDisponibilidadConductores", new object[] {
                        apikey}, this.getDisponibilidadConductoresOperationCompleted, userState);
        }
        
        private void OngetDisponibilidadConductoresOperationCompleted(object arg) {
            if ((this.getDisponibilidadConductoresCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDisponibilidadConductoresCompleted(this, new getDisponibilidadConductoresCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getInfoTrafico", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet getInfoTrafico(string apikey) {
            object[] results = this.Invoke("getInfoTrafico", new object[] {
                        apikey});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void getInfoTraficoAsync(string apikey) {
            this.getInfoTraficoAsync(apikey, null);
        }
        
        /// <remarks/>
        public void getInfoTraficoAsync(string apikey, object userState) {
            if ((this.getInfoTraficoOperationCompleted == null)) {
                this.getInfoTraficoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetInfoTraficoOperationCompleted);
            }
            this.InvokeAsync("getInfoTrafico", new object[] {
                        apikey}, this.getInfoTraficoOperationCompleted, userState);
        }
        
        private void OngetInfoTraficoOperationCompleted(object arg) {
            if ((this.getInfoTraficoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getInfoTraficoCompleted(this, new getInfoTraficoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getDisponibilidadConductor", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getDisponibilidadConductor(string apikey, string idtarjeta) {
            object[] results = this.Invoke("getDisponibilidadConductor", new object[] {
                        apikey,
                        idtarjeta});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getDisponibilidadConductorAsync(string apikey, string idtarjeta) {
            this.getDisponibilidadConductorAsync(apikey, idtarjeta, null);
        }
        
        /// <remarks/>
        public void getDisponibilidadConductorAsync(string apikey, string idtarjeta, object userState) {
            if ((this.getDisponibilidadConductorOperationCompleted == null)) {
                this.getDisponibilidadConductorOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDisponibilidadConductorOperationCompleted);
            }
            this.InvokeAsync("getDisponibilidadConductor", new object[] {
                        apikey,
                        idtarjeta}, this.getDisponibilidadConductorOperationCompleted, userState);
        }
        
        private void OngetDisponibilidadConductorOperationCompleted(object arg) {
            if ((this.getDisponibilidadConductorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDisponibilidadConductorCompleted(this, new getDisponibilidadConductorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getTemperatureData", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getTemperatureData(string apikey, string matricula, System.DateTime desde, System.DateTime hasta) {
            object[] results = this.Invoke("getTemperatureData", new object[] {
                        apikey,
                        matricula,
                        desde,
                        hasta});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getTemperatureDataAsync(string apikey, string matricula, System.DateTime desde, System.DateTime hasta) {
            this.getTemperatureDataAsync(apikey, matricula, desde, hasta, null);
        }
        
        /// <remarks/>
        public void getTemperatureDataAsync(string apikey, string matricula, System.DateTime desde, System.DateTime hasta, object userState) {
            if ((this.getTemperatureDataOperationCompleted == null)) {
                this.getTemperatureDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetTemperatureDataOperationCompleted);
            }
            this.InvokeAsync("getTemperatureData", new object[] {
                        apikey,
                        matricula,
                        desde,
                        hasta}, this.getTemperatureDataOperationCompleted, userState);
        }
        
        private void OngetTemperatureDataOperationCompleted(object arg) {
            if ((this.getTemperatureDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getTemperatureDataCompleted(this, new getTemperatureDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getGPSData", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getGPSData(string apikey, string matricula, System.DateTime desde, System.DateTime hasta) {
            object[] results = this.Invoke("getGPSData", new object[] {
                        apikey,
                        matricula,
                        desde,
                        hasta});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getGPSDataAsync(string apikey, string matricula, System.DateTime desde, System.DateTime hasta) {
            this.getGPSDataAsync(apikey, matricula, desde, hasta, null);
        }
        
        /// <remarks/>
        public void getGPSDataAsync(string apikey, string matricula, System.DateTime desde, System.DateTime hasta, object userState) {
            if ((this.getGPSDataOperationCompleted == null)) {
                this.getGPSDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetGPSDataOperationCompleted);
            }
            this.InvokeAsync("getGPSData", new object[] {
                        apikey,
                        matricula,
                        desde,
                        hasta}, this.getGPSDataOperationCompleted, userState);
        }
        
        private void OngetGPSDataOperationCompleted(object arg) {
            if ((this.getGPSDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getGPSDataCompleted(this, new getGPSDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getGPSDataNoFilter", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getGPSDataNoFilter(string apikey, string matricula, System.DateTime desde, System.DateTime hasta) {
            object[] results = this.Invoke("getGPSDataNoFilter", new object[] {
                        apikey,
                        matricula,
                        desde,
                        hasta});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getGPSDataNoFilterAsync(string apikey, string matricula, System.DateTime desde, System.DateTime hasta) {
            this.getGPSDataNoFilterAsync(apikey, matricula, desde, hasta, null);
        }
        
        /// <remarks/>
        public void getGPSDataNoFilterAsync(string apikey, string matricula, System.DateTime desde, System.DateTime hasta, object userState) {
            if ((this.getGPSDataNoFilterOperationCompleted == null)) {
                this.getGPSDataNoFilterOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetGPSDataNoFilterOperationCompleted);
            }
            this.InvokeAsync("getGPSDataNoFilter", new object[] {
                        apikey,
                        matricula,
                        desde,
                        hasta}, this.getGPSDataNoFilterOperationCompleted, userState);
        }
        
        private void OngetGPSDataNoFilterOperationCompleted(object arg) {
            if ((this.getGPSDataNoFilterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getGPSDataNoFilterCompleted(this, new getGPSDataNoFilterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getVehiculos", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet getVehiculos(string apikey) {
            object[] results = this.Invoke("getVehiculos", new object[] {
                        apikey});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void getVehiculosAsync(string apikey) {
            this.getVehiculosAsync(apikey, null);
        }
        
        /// <remarks/>
        public void getVehiculosAsync(string apikey, object userState) {
            if ((this.getVehiculosOperationCompleted == null)) {
                this.getVehiculosOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVehiculosOperationCompleted);
            }
            this.InvokeAsync("getVehiculos", new object[] {
                        apikey}, this.getVehiculosOperationCompleted, userState);
        }
        
        private void OngetVehiculosOperationCompleted(object arg) {
            if ((this.getVehiculosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVehiculosCompleted(this, new getVehiculosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getInfoVehiculos", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet getInfoVehiculos(string apikey) {
            object[] results = this.Invoke("getInfoVehiculos", new object[] {
                        apikey});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void getInfoVehiculosAsync(string apikey) {
            this.getInfoVehiculosAsync(apikey, null);
        }
        
        /// <remarks/>
        public void getInfoVehiculosAsync(string apikey, object userState) {
            if ((this.getInfoVehiculosOperationCompleted == null)) {
                this.getInfoVehiculosOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetInfoVehiculosOperationCompleted);
            }
            this.InvokeAsync("getInfoVehiculos", new object[] {
                        apikey}, this.getInfoVehiculosOperationCompleted, userState);
        }
        
        private void OngetInfoVehiculosOperationCompleted(object arg) {
            if ((this.getInfoVehiculosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getInfoVehiculosCompleted(this, new getInfoVehiculosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getRuta", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getRuta(string apikey, string matricula, System.DateTime inicio, System.DateTime fin) {
            object[] results = this.Invoke("getRuta", new object[] {
                        apikey,
                        matricula,
                        inicio,
                        fin});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getRutaAsync(string apikey, string matricula, System.DateTime inicio, System.DateTime fin) {
            this.getRutaAsync(apikey, matricula, inicio, fin, null);
        }
        
        /// <remarks/>
        public void getRutaAsync(string apikey, string matricula, System.DateTime inicio, System.DateTime fin, object userState) {
            if ((this.getRutaOperationCompleted == null)) {
                this.getRutaOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetRutaOperationCompleted);
            }
            this.InvokeAsync("getRuta", new object[] {
                        apikey,
                        matricula,
                        inicio,
                        fin}, this.getRutaOperationCompleted, userState);
        }
        
        private void OngetRutaOperationCompleted(object arg) {
            if ((this.getRutaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getRutaCompleted(this, new getRutaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getCierreKmVehiculos", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getCierreKmVehiculos(string apikey, System.DateTime desde, System.DateTime hasta) {
            object[] results = this.Invoke("getCierreKmVehiculos", new object[] {
                        apikey,
                        desde,
                        hasta});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getCierreKmVehiculosAsync(string apikey, System.DateTime desde, System.DateTime hasta) {
            this.getCierreKmVehiculosAsync(apikey, desde, hasta, null);
        }
        
        /// <remarks/>
        public void getCierreKmVehiculosAsync(string apikey, System.DateTime desde, System.DateTime hasta, object userState) {
            if ((this.getCierreKmVehiculosOperationCompleted == null)) {
                this.getCierreKmVehiculosOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCierreKmVehiculosOperationCompleted);
            }
            this.InvokeAsync("getCierreKmVehiculos", new object[] {
                        apikey,
                        desde,
                        hasta}, this.getCierreKmVehiculosOperationCompleted, userState);
        }
        
        private void OngetCierreKmVehiculosOperationCompleted(object arg) {
            if ((this.getCierreKmVehiculosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCierreKmVehiculosCompleted(this, new getCierreKmVehiculosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getCierreKmByMatricula", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getCierreKmByMatricula(string apikey, string matricula, System.DateTime desde, System.DateTime hasta) {
            object[] results = this.Invoke("getCierreKmByMatricula", new object[] {
                        apikey,
                        matricula,
                        desde,
                        hasta});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getCierreKmByMatriculaAsync(string apikey, string matricula, System.DateTime desde, System.DateTime hasta) {
            this.getCierreKmByMatriculaAsync(apikey, matricula, desde, hasta, null);
        }
        
        /// <remarks/>
        public void getCierreKmByMatriculaAsync(string apikey, string matricula, System.DateTime desde, System.DateTime hasta, object userState) {
            if ((this.getCierreKmByMatriculaOperationCompleted == null)) {
                this.getCierreKmByMatriculaOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCierreKmByMatriculaOperationCompleted);
            }
            this.InvokeAsync("getCierreKmByMatricula", new object[] {
                        apikey,
                        matricula,
                        desde,
                        hasta}, this.getCierreKmByMatriculaOperationCompleted, userState);
        }
        
        private void OngetCierreKmByMatriculaOperationCompleted(object arg) {
            if ((this.getCierreKmByMatriculaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCierreKmByMatriculaCompleted(this, new getCierreKmByMatriculaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getCierreKmConductores", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getCierreKmConductores(string apikey, System.DateTime desde, System.DateTime hasta) {
            object[] results = this.Invoke("getCierreKmConductores", new object[] {
                        apikey,
                        desde,
                        hasta});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getCierreKmConductoresAsync(string apikey, System.DateTime desde, System.DateTime hasta) {
            this.getCierreKmConductoresAsync(apikey, desde, hasta, null);
        }
        
        /// <remarks/>
        public void getCierreKmConductoresAsync(string apikey, System.DateTime desde, System.DateTime hasta, object userState) {
            if ((this.getCierreKmConductoresOperationCompleted == null)) {
                this.getCierreKmConductoresOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCierreKmConductoresOperationCompleted);
            }
            this.InvokeAsync("getCierreKmConductores", new object[] {
                        apikey,
                        desde,
                        hasta}, this.getCierreKmConductoresOperationCompleted, userState);
        }
        
        private void OngetCierreKmConductoresOperationCompleted(object arg) {
            if ((this.getCierreKmConductoresCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCierreKmConductoresCompleted(this, new getCierreKmConductoresCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getInformacionTotalesRemolques", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getInformacionTotalesRemolques(string apikey, System.DateTime desde, System.DateTime hasta) {
            object[] results = this.Invoke("getInformacionTotalesRemolques", new object[] {
                        apikey,
                        desde,
                        hasta});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getInformacionTotalesRemolquesAsync(string apikey, System.DateTime desde, System.DateTime hasta) {
            this.getInformacionTotalesRemolquesAsync(apikey, desde, hasta, null);
        }
        
        /// <remarks/>
        public void getInformacionTotalesRemolquesAsync(string apikey, System.DateTime desde, System.DateTime hasta, object userState) {
            if ((this.getInformacionTotalesRemolquesOperationCompleted == null)) {
                this.getInformacionTotalesRemolquesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetInformacionTotalesRemolquesOperationCompleted);
            }
            this.InvokeAsync("getInformacionTotalesRemolques", new object[] {
                        apikey,
                        desde,
                        hasta}, this.getInformacionTotalesRemolquesOperationCompleted, userState);
        }
        
        private void OngetInformacionTotalesRemolquesOperationCompleted(object arg) {
            if ((this.getInformacionTotalesRemolquesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getInformacionTotalesRemolquesCompleted(this, new getInformacionTotalesRemolquesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.movildata.com/ws/wsUsers/getAlarmas", RequestNamespace="http://ws.movildata.com/ws/wsUsers", ResponseNamespace="http://ws.movildata.com/ws/wsUsers", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getAlarmas(string apikey, System.DateTime desde, System.DateTime hasta) {
            object[] results = this.Invoke("getAlarmas", new object[] {
                        apikey,
                        desde,
                        hasta});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getAlarmasAsync(string apikey, System.DateTime desde, System.DateTime hasta) {
            this.getAlarmasAsync(apikey, desde, hasta, null);
        }
        
        /// <remarks/>
        public void getAlarmasAsync(string apikey, System.DateTime desde, System.DateTime hasta, object userState) {
            if ((this.getAlarmasOperationCompleted == null)) {
                this.getAlarmasOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetAlarmasOperationCompleted);
            }
            this.InvokeAsync("getAlarmas", new object[] {
                        apikey,
                        desde,
                        hasta}, this.getAlarmasOperationCompleted, userState);
        }
        
        private void OngetAlarmasOperationCompleted(object arg) {
            if ((this.getAlarmasCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getAlarmasCompleted(this, new getAlarmasCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}

#pragma warning restore 1591
