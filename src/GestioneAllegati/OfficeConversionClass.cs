namespace GestioneAllegati
{
    /// <summary>
    /// Conversione dei documenti Office: il visualizzatore apre i documenti direttamente, senza conversione
    /// </summary>
    public class OfficeConversionClass
    {
    }
}
