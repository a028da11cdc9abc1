using Beans;

namespace GestioneAllegatiLib.Tipi
{
    /// <summary>
    /// Concessione con il nome del piano terapeutico, per le griglie
    /// </summary>
    public class ExtConcessione : Concessione
    {
        public ExtConcessione(Concessione c)
        {
            Id = c.Id;
            IdPaziente = c.IdPaziente;
            DataAutorizzazione = c.DataAutorizzazione;
            Ppip = c.Ppip;
        }

        /// <summary>
        /// Nome del piano terapeutico della concessione
        /// </summary>
        public string NomePpip
        {
            get { return Ppip != null ? Ppip.Nome : null; }
        }
    }
}
