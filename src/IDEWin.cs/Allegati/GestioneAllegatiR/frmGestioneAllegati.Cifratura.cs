using System;
using System.Collections.Generic;
using GestioneAllegati.Tipi;

namespace GestioneAllegati
{
    /// <summary>
    /// Cifratura su disco degli allegati
    /// </summary>
    public partial class frmGestioneAllegati
    {
        /// <summary>
        /// Una cifratura massiva alla volta: la modalità F e la cifratura del primo avvio possono girare insieme
        /// e sostituirebbero gli stessi file passando per lo stesso file temporaneo
        /// </summary>
        private static readonly object lockCifratura = new object();

        /// <summary>
        /// Cifra i file degli allegati, sostituendoli (quelli già cifrati restano come sono).
        /// Gira anche su un thread secondario: non tocca i controlli della maschera.
        /// </summary>
        /// <param name="allegati">Allegati da cifrare</param>
        private void CriptMassivoAllegati(List<ExtendedAttachment> allegati)
        {
            int cifrati = 0;
            lock (lockCifratura)
            {
                foreach (ExtendedAttachment a in allegati)
                {
                    try
                    {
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
            }
            logger.Info("CIFRATURA: allegati cifrati " + cifrati + " su " + allegati.Count);
        }
    }
}
