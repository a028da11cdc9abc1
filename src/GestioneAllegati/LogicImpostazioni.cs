using System;
using System.Collections.Generic;
using System.Linq;
using MilleBridge;
using Utility;

namespace GestioneAllegati
{
    /// <summary>
    /// Impostazioni dei percorsi degli allegati, lette dalle opzioni di Millewin
    /// </summary>
    public class LogicImpostazioni
    {
        /// <summary>
        /// Variabile di log
        /// </summary>
        private log4net.ILog logger = log4net.LogManager.GetLogger(typeof(LogicImpostazioni));
        private DBConnectionParams parameters;
        private string mainPath;
        private List<string> savedPaths;

        public LogicImpostazioni(DBConnectionParams pars)
        {
            this.parameters = pars;
        }

        /// <summary>
        /// Percorso principale degli allegati (wmdata): opzione PathAllegati
        /// </summary>
        public string GetMainPath()
        {
            // null means "not read yet". A failed read leaves it null, so the next call queries
            // the database again.
            if (mainPath == null)
            {
                // Only the first value is used when several rows exist. The result is null when
                // there are none or on error.
                mainPath = LeggiOpzioni("PathAllegati")?.FirstOrDefault();
            }
            return mainPath;
        }

        /// <summary>
        /// Percorsi in cui gli allegati sono stati salvati in passato: opzioni PathAllegatiStorico
        /// </summary>
        public List<string> SavedPaths()
        {
            if (savedPaths == null)
            {
                savedPaths = LeggiOpzioni("PathAllegatiStorico");
            }
            // Never returns null to callers, but the empty list for a failed read is not cached.
            return savedPaths ?? new List<string>();
        }

        private List<string> LeggiOpzioni(string opzione)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicImpostazioni.LeggiOpzioni " + opzione);
            }
            try
            {
                using (MilleDbStorage store = new MilleDbStorage(this.parameters))
                {
                    // Passes an empty user argument, whereas GetOpzioniScanner passes the user id.
                    return store.GetGenericUserOpzioni("", " opzione = '" + opzione + "' ").Select(o => o.valore).ToList();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // null rather than an empty list, so the caches above stay unset and are retried
                // on the next call.
                return null;
            }
        }
    }
}
