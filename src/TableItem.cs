/*
 * Holds data with no logic: publicly settable strings, four image resource ints, a UriImagen and
 * an ID.
 */
using System;

namespace MelmeVel
{
	public class TableItem
	{
		public string Titulo { get; set; }
		public string Subtitulo { get; set; }
		public string Linea1 { get; set; }
		public string Linea2 { get; set; }
		public string Linea3 { get; set; }
		/// <summary>
		/// Unset ints read 0, and unset strings or UriImagen read null; nothing here checks any
		/// value.
		/// </summary>
		public int ImageResourceId { get; set; }
		public int ImageResourceId2 { get; set; }
		public int ImageResourceId3 { get; set; }
		public int ImageResourceId4 { get; set; }
		public Android.Net.Uri UriImagen { get; set; }
		public string Path { get; set; }
		public int ID { get; set; }
	}
}
