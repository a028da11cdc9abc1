using System;
using log4net;

namespace GestioneAllegati.Tipi
{
	/// <summary>
	///Enum rappresentante i diversi tipi di file allegati supportati 
	/// </summary>
	public enum TipiDiAllegato {altro, testo, rtf, documento, pdf, immagine, excel, html};
}
