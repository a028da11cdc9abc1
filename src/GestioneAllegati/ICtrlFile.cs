using GestioneAllegati.Tipi;

namespace GestioneAllegati
{
    /// <summary>
    /// Riquadro di un allegato nella lista
    /// </summary>
    public interface ICtrlFile
    {
        /// <summary>Allegato mostrato</summary>
        ExtendedAttachment Allegato { get; }

        /// <summary>Casella di selezione</summary>
        bool Selezionato { get; set; }

        /// <summary>Evidenzia il riquadro dell'allegato visualizzato</summary>
        void Evidenzia(bool evidenziato);
    }
}
