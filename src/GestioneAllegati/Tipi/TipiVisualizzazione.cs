/*
 * Declares TipiVisualizzazione with three display modes: larghezza, pagina, centoPerCento.
 */
using log4net;

namespace GestioneAllegati.Tipi
{
	public enum TipiVisualizzazione {larghezza, pagina, centoPerCento};
}
