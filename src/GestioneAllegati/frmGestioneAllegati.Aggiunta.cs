/*
 * Holds the form's handlers for adding, annotating, deleting and linking attachments. Each handler
 * hands the work to formsAggiunta or aggiuntaFileLogica. Only when that step reports success does
 * it call RicaricaListaAllegati, which drops the cached list and shows page one. Every handler
 * catches its exceptions and only logs them, so a failure leaves the list as it was and shows no
 * message.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;
using Beans;
using GestioneAllegati.Tipi;

namespace GestioneAllegati
{
    public partial class frmGestioneAllegati
    {
        private void nuovoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The list is reloaded only when AggiungiDaFile returns true, so a cancelled
                // dialog changes nothing.
                if (formsAggiunta.AggiungiDaFile(this, openFileDialogDaFile))
                {
                    RicaricaListaAllegati();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        private void daScannerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (formsAggiunta.AggiungiDaScanner(this))
                {
                    RicaricaListaAllegati();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        private void buttonSalvaNota_Click(object sender, EventArgs e)
        {
            try
            {
                if (ctrlAllegatoVisualizzato != null)
                {
                    // SalvaNota returns null when nothing was saved, and then the cache is left
                    // alone.
                    Allegato prima = aggiuntaFileLogica.SalvaNota(ctrlAllegatoVisualizzato.Allegato.AllegatoOriginario, textBoxNota.Text, cloudLogica);
                    if (prima != null && allegati != null)
                    {
                        // Copies the new note onto every cached entry with the same Progressivo,
                        // so the note is current without rereading the list.
                        foreach (ExtendedAttachment ext in allegati.FindAll(x => x.AllegatoOriginario.Progressivo == prima.Progressivo))
                        {
                            ext.AllegatoOriginario.Annotazione = prima.Annotazione;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The selection is read once, so the count in the question matches exactly the
                // list that gets deleted.
                List<ExtendedAttachment> selezionati = AllegatiSelezionati;
                // With nothing selected the question is skipped, because of the short-circuit on
                // Count.
                if (selezionati.Count > 0 && MessageBox.Show(this, "Eliminare gli allegati selezionati (" + selezionati.Count + "), con i loro file e le copie sul cloud?", "Millewin", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    aggiuntaFileLogica.EliminaAllegati(selezionati, cloudLogica);
                    RicaricaListaAllegati();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        private void buttonCollegaAcc_Click(object sender, EventArgs e)
        {
            try
            {
                List<ExtendedAttachment> selezionati = AllegatiSelezionati;
                // Linking needs exactly one selection; with zero or several selected the click
                // silently does nothing.
                if (selezionati.Count == 1 && formsAggiunta.CollegaAllegato(this, selezionati[0].AllegatoOriginario))
                {
                    RicaricaListaAllegati();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        /// <summary>
        /// Rilegge gli allegati dopo un'aggiunta, un collegamento o un'eliminazione e mostra la prima pagina della lista
        /// </summary>
        private void RicaricaListaAllegati()
        {
            // A null list makes AggiornaLista reread it from the database, unless the view is in
            // cloud mode or rowidAllegato is set.
            allegati = null;
            // The page is reset before AggiornaLista runs, because the list can shrink and the old
            // page number could point past its end.
            currentPage = 1;
            AggiornaLista();
        }
    }
}
