namespace GestioneAllegati.Tipi
{
    /// <summary>
    /// Tipo di riferimento relativo ai documenti scannerizzati
    /// </summary>
    public enum RiferimentoAllegato {
        /// <summary>
        /// Riferierimento generico
        /// </summary>
        allegati = 0,
        /// <summary>
        /// Riferimento agli accertamenti
        /// </summary>
        accertamenti = 1,
        /// <summary>
        /// Riferimento ai certificati
        /// </summary>
        certificati = 2,
        /// <summary>
        /// Riferimento ai problemi
        /// </summary>
        problemi = 3,
        /// <summary>
        /// Riferimento ai piani terapeutici
        /// </summary>
        pianiterapeutici = 4,
        /// <summary>
        /// Riferimento alle concessioni
        /// </summary>
        concessioni = 5
    };
}
