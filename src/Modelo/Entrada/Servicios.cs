using MelmeVel.Clases;
using static MelmeVel.Modelo.Salida.ColaMensajes;
using System;
using System.Collections.Generic;

namespace MelmeVel.Modelo.Entrada
{
    // Clase de entrada de la función "ServiciosSolicitar"
    class ServiciosSolicitar : EntradaBase
    {
        public string TOKEN { get; set; }
        /// <summary>
        /// MODIFICADO is text, so its format is set by the caller.
        /// </summary>
        public string MODIFICADO { get; set; }
    }

    // Clase de entrada de la función "ServicioRecibido"
    public class ServicioRecibido  : EntradaBase
    {
        public int CODSERVICIO { get; set; }

        /// <summary>
        /// These dates are DateTime, while ServiciosActualizar sends FECHAINICIO and FECHAFIN as
        /// text.
        /// </summary>
        public DateTime FECHARECIBIDO { get; set; }
    }

    // Clase de entrada de la función "ServicioAceptado"
    public class ServicioAceptado : EntradaBase
    {
       public int CODSERVICIO { get; set; }

        public DateTime FECHAACEPTADO{ get; set; }
    }


    
    // Clase de entrada de la función "ServicioRechazado"
    public class ServicioRechazado : EntradaBase
    {
        public int CODSERVICIO { get; set; }

        public DateTime FECHACANCELADO { get; set; }
    }


    // Clase de entrada de la función "ServiciosActualizar"
    public class ServiciosActualizar : EntradaBase
    {
        public int  CODSERVICIO { get; set; }
        public string ESTADO { get; set; } 
        public string FECHAINICIO { get; set; } 
        /// <summary>
        /// Kilometre readings go as text, unlike KM in TareasCambioEstado, which is an int.
        /// </summary>
        public string KMINI { get; set; }       
        public string FECHAFIN { get; set; }
        public string KMFIN { get; set; }  
    }

    // Clase de respuesta de la función "ServiciosActualizar"
    public class ServiciosActualizarRespuesta
    {
        public string id { get; set; }
        public string Mensaje { get; set; } 
    }


    // Clase de entrada de la función "ServicioEliminar"
    public class ServicioEliminar
    {
        // Cabecera de la entrada.
        public string KEYSUBEMPRESA { get; set; }
        /// <summary>
        /// Not based on EntradaBase, so only the company key and token are sent.
        /// </summary>
        public string TOKEN { get; set; }
    }

    // Clase de respuesta de la función "ServicioEliminar"
    public class ServicioEliminarRespuesta
    {
        /// <summary>
        /// Starts empty, so a response without the list still yields an empty list.
        /// </summary>
        private List<int> mLista= new List<int>();
        public List<int> listaServiciosEliminados
        {
            get
            {
                return mLista;
            }
            set
            {
                mLista= value;
            }
        }
    }

    public class ePlanningDeleteDRAVINIX
    {
        public string KEYSUBEMPRESA { get; set; }
        /// <summary>
        /// TIPOACCION is a plain int here, not the enTipoMensaje of EntradaBase.
        /// </summary>
        public int CODSER { get; set; }
        public int TIPOACCION { get; set; }
    }
}
