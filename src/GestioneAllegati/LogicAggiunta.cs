using System;
using Utility;

namespace GestioneAllegati
{
    /// <summary>
    /// Aggiunta, collegamento, nota ed eliminazione degli allegati
    /// </summary>
    public class LogicAggiunta
    {
        /// <summary>
        /// Variabile di log
        /// </summary>
        private log4net.ILog logger = log4net.LogManager.GetLogger(typeof(LogicAggiunta));
        private DBConnectionParams parameters;
        private LogicImpostazioni logicUtils;
        private LogicEncryption criptLogica;

        public LogicAggiunta(DBConnectionParams pars, LogicImpostazioni imp, LogicEncryption cript)
        {
            this.parameters = pars;
            this.logicUtils = imp;
            this.criptLogica = cript;
        }
    }
}
