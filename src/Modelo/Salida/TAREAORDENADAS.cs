/*
 * Holds a copy of a TAREA whose start and end dates are DateTime values instead of text, so they
 * can be compared as dates. The copy constructor carries over the task's columns and parses the
 * two dates through ShUtils.ConvertirDateTime.
 */
using MelmeVel.Clases;
using Newtonsoft.Json;
using SQLite;
using System;

namespace MelmeVel.Modelo.Salida
{
    public class TAREAORDENADAS{
		public TAREAORDENADAS ()
		{
		
		}

		/// <summary>
		/// DOCUMENTOS and the goods list are not copied, so DOCUMENTOS keeps its default value.
		/// </summary>
		public TAREAORDENADAS(TAREA itemA){
			this.idTarea = itemA.idTarea;
			this.idServicio = itemA.idServicio;
			this.EMPRESA = itemA.EMPRESA;
			this.CODIGO = itemA.CODIGO; 
			this.ORDEN = itemA.ORDEN; 
			this.TIPO = itemA.TIPO; 
			this.CODLUG = itemA.CODLUG; 
			// How unparseable text is handled depends on ShUtils.ConvertirDateTime.
			this.FECHAINI = ShUtils.ConvertirDateTime(itemA.FECHAINI);
			this.FECHAFIN = ShUtils.ConvertirDateTime(itemA.FECHAFIN);
			this.FECHAREAL = itemA.FECHAREAL; 
			this.CONTACTO = itemA.CONTACTO; 
			this.REFERENCIA = itemA.REFERENCIA; 
			this.FINALIZADO = itemA.FINALIZADO; 
			this.MODIFICACION = itemA.MODIFICACION; 
			this.DETALLE = itemA.DETALLE; 
			this.LATITUD = itemA.LATITUD; 
			this.LONGITUD = itemA.LONGITUD; 
			this.ESTADOTAREA = itemA.ESTADOTAREA; 
			this.LUGAR = itemA.LUGAR; 
			this.DIRECCION = itemA.DIRECCION; 
			this.CODPOSTAL = itemA.CODPOSTAL; 
			this.POBLACION = itemA.POBLACION; 
			this.PROVINCIA = itemA.PROVINCIA;
			this.PAIS = itemA.PAIS; 
			this.IDLINEACARGA = itemA.IDLINEACARGA; 
			this.IDLINEAPEDIDO = itemA.IDLINEAPEDIDO;
			this.CODCAR = itemA.CODCAR; 
			this.GuidPlantilla = itemA.GuidPlantilla;
			this.IDCHECKING = itemA.IDCHECKING; 
		}

			/// <summary>
			/// The constructor carries over the TAREA key, so the copy keeps the same idTarea as
			/// its source row.
			/// </summary>
			[PrimaryKey, AutoIncrement]
			public int idTarea { get; set; }
			public int idServicio { get; set; }

			public string EMPRESA { get; set; }
			public int CODIGO { get; set; }
			public int ORDEN { get; set; }
			public string TIPO { get; set; }
			public int CODLUG { get; set; }
			public DateTime FECHAINI { get; set; }
			public DateTime FECHAFIN { get; set; }
			public string FECHAREAL { get; set; }
			public string CONTACTO { get; set; }
			public string REFERENCIA { get; set; }
			public string FINALIZADO { get; set; }
			public string DOCUMENTOS { get; set; }
			public string MODIFICACION { get; set; }
			public string DETALLE { get; set; }
			public string LATITUD { get; set; }
			public string LONGITUD { get; set; }
			public int ESTADOTAREA { get; set; }
			public string LUGAR { get; set; }
			public string DIRECCION { get; set; }
			public string CODPOSTAL { get; set; }
			public string POBLACION { get; set; }
			public string PROVINCIA { get; set; }
			public string PAIS { get; set; }
			public int IDLINEACARGA { get; set; }
			public int IDLINEAPEDIDO { get; set; }
			public int CODCAR { get; set; }
			public string GuidPlantilla { get; set; }
			public int IDCHECKING { get; set; }
	}
}
