using System;
using Beans;

namespace GestioneAllegati
{
    /// <summary>
    /// Procedura di aggiunta degli allegati (da file o da scanner) per il medico e il paziente della maschera
    /// </summary>
    public class IdeAggiuntaAllegati
    {
        private log4net.ILog logger = log4net.LogManager.GetLogger(typeof(IdeAggiuntaAllegati));
        private IUser medico;
        private IPaziente paziente;
        private LogicImpostazioni logicUtils;
        private LogicAggiunta aggiuntaLogica;
        private LogicLettura letturaLogica;
        private LogicCloud cloudLogica;
        private LogicEncryption criptLogica;

        public IdeAggiuntaAllegati(IUser medico, IPaziente paziente, LogicImpostazioni imp, LogicAggiunta aggiunta, LogicLettura lettura, LogicCloud cloud, LogicEncryption cript)
        {
            this.medico = medico;
            this.paziente = paziente;
            this.logicUtils = imp;
            this.aggiuntaLogica = aggiunta;
            this.letturaLogica = lettura;
            this.cloudLogica = cloud;
            this.criptLogica = cript;
        }
    }
}
