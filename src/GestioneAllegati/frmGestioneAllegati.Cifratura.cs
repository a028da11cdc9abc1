using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GestioneAllegati.Tipi;

namespace GestioneAllegati
{
    /// <summary>
    /// Cifratura su disco degli allegati
    /// </summary>
    public partial class frmGestioneAllegati
    {
        /// <summary>
        /// Cifratura del primo avvio (backup, cifratura e data), null se non serve; parte quando il medico è noto
        /// (senza medico, dopo l'accesso): la modalità F la attende
        /// </summary>
        private Task cifraturaPrimoAvvio;

        /// <summary>
        /// Cifra i file degli allegati, sostituendoli (quelli già cifrati restano come sono).
        /// Gira anche su un thread secondario: non tocca i controlli della maschera.
        /// </summary>
        /// <param name="allegati">Allegati da cifrare</param>
        private void CriptMassivoAllegati(List<ExtendedAttachment> allegati)
        {
            int cifrati = 0;
            foreach (ExtendedAttachment a in allegati)
            {
                try
                {
                    // A false result is logged and not counted. An exception is logged and the
                    // loop moves on, so one bad file does not stop the others.
                    if (criptLogica.EncryptFile(a))
                    {
                        cifrati++;
                    }
                    else
                    {
                        logger.Warn("CIFRATURA: allegato non cifrato: " + a.AllegatoOriginario.NomeFile);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                }
            }
            // For example "cifrati 8 su 10" when two files failed.
            logger.Info("CIFRATURA: allegati cifrati " + cifrati + " su " + allegati.Count);
        }
    }
}
