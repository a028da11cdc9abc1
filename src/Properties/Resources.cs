namespace GestioneAllegati.Properties
{
    /// <summary>
    /// Risorse del programma
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Icona "apri esternamente" (segnaposto vuoto 24x24)
        /// </summary>
        internal static System.Drawing.Bitmap external_link_24
        {
            get { return new System.Drawing.Bitmap(24, 24); }
        }
    }
}
