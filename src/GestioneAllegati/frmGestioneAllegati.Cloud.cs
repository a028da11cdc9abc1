using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Beans;
using GestioneAllegati.Tipi;

namespace GestioneAllegati
{
    /// <summary>
    /// Cloud: comandi e spazio, invio, scarico ed eliminazione dei documenti, vista del cloud e filtri
    /// </summary>
    public partial class frmGestioneAllegati
    {
        /// <summary>
        /// Avviso quando non tutti gli allegati sono stati inviati (lo stesso della modalità batch B)
        /// </summary>
        private const string MessaggioInvioIncompleto = "Non è stato possibile inviare tutti gli allegati al cloud. Qualche paziente o allegato potrebbe non soddisfare i requisiti per l'upload: consultare il log per i dettagli";

        /// <summary>
        /// Mostra i comandi del cloud solo se il cloud è attivo, con lo spazio occupato e acquistato
        /// </summary>
        private void DoCloudActions()
        {
            bool attivo = cloudLogica.CloudEnabled;
            foreach (Control c in new Control[] { buttonUpload, buttonDownload, buttonCancellaSoloCloud, buttonVisualizzazioneCloud })
            {
                c.Visible = attivo;
            }
            // The filters act only on the local list, so they are hidden in the cloud view.
            groupBoxFiltriCloud.Visible = attivo && !modalitaCloud;
            toolStripButtonInviaTuttiCloud.Visible = attivo;
            toolStripSeparator5.Visible = attivo;
            toolStripLabelCloud.Visible = attivo;
            long occupato, comprato;
            // When the space cannot be read, the label keeps its previous text. 5242880 bytes show
            // as 5.00 MB.
            if (attivo && cloudLogica.GetSpazioOccupato(out occupato, out comprato))
            {
                toolStripLabelCloud.Text = string.Format("Spazio cloud: {0:0.00} MB occupati su {1:0.00} MB acquistati", occupato / 1048576.0, comprato / 1048576.0);
            }
        }

        /// <summary>
        /// Mostra i documenti del paziente presenti sul cloud
        /// </summary>
        private void PopolaListaAllegatiCloud(List<Allegato> lst)
        {
            string mainPath = logicUtils.GetMainPath();
            List<string> paths = logicUtils.SavedPaths();
            List<ExtendedAttachment> documenti = new List<ExtendedAttachment>();
            // A null list shows an empty list.
            foreach (Allegato a in lst ?? new List<Allegato>())
            {
                documenti.Add(new ExtendedAttachment(a, mainPath, paths) { DataVisualizzata = a.DataInserimento });
            }
            PopolaListaAllegati(documenti);
        }

        /// <summary>
        /// Scrive in un file temporaneo il documento del cloud (vista del cloud) e ne restituisce il percorso; null se non si legge
        /// </summary>
        private string FileTemporaneoCloud(ExtendedAttachment att)
        {
            // Testo holds the cloud document id. The temp file takes the original extension so it
            // can be shown by type; it is not deleted here.
            byte[] documento = cloudLogica.GetDocument(att.AllegatoOriginario.Testo);
            if (documento == null)
            {
                return null;
            }
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(att.AllegatoOriginario.NomeFile));
            File.WriteAllBytes(file, documento);
            return file;
        }

        /// <summary>
        /// Invia gli allegati al cloud, ognuno nella cartella del suo paziente, e memorizza l'id del documento
        /// </summary>
        /// <param name="res">elenco degli allegati non inviati</param>
        /// <param name="cntInviati">numero degli allegati inviati</param>
        /// <returns>false se un invio si è interrotto per un errore</returns>
        private bool UploadMassivoAllegati(List<ExtendedAttachment> allegati, LogicCloud cloud, ref string res, ref int cntInviati)
        {
            bool ok = true;
            foreach (ExtendedAttachment att in allegati)
            {
                Allegato a = att.AllegatoOriginario;
                string idCloud = null;
                // An exception marks the run as failed but the loop goes on. The attachment counts
                // as sent only if an id came back and was saved on the attachment; otherwise it is
                // added to res.
                try
                {
                    IPaziente paziente = letturaDaDbLogica.GetPaziente(a.IdPazienteMw.IdStr);
                    string titolo = AllegatiUtils.CercaTitolo(a, att.AccRelativo, att.CertificatoRelativo, att.ProblemaRelativo, att.PianoTerapeuticoRelativo, att.ConcessioneRelativa, null);
                    using (MemoryStream contenuto = LeggiInChiaro(a.FullPathName))
                    {
                        idCloud = cloud.ChangePatientAndUpload(paziente, contenuto, a.Id, a.Annotazione, a.NomeFile, titolo);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    ok = false;
                }
                if (!string.IsNullOrEmpty(idCloud) && aggiuntaFileLogica.AggiornaIdCloud(a, idCloud))
                {
                    cntInviati++;
                }
                else
                {
                    res += "Allegato non inviato al cloud: " + a.IdPazienteMw.IdStr + " " + a.NomeFile + Environment.NewLine;
                }
            }
            if (!string.IsNullOrEmpty(res))
            {
                logger.Warn(res);
            }
            return ok;
        }

        /// <summary>
        /// Contenuto in chiaro del file di un allegato (decifrato se è cifrato)
        /// </summary>
        private MemoryStream LeggiInChiaro(string file)
        {
            // When the file is not encrypted the same path comes back, and it must not be deleted.
            // The bytes are read into memory before the temp copy is removed.
            string chiaro = criptLogica.GetDecryptedTempFile(file);
            MemoryStream contenuto = new MemoryStream(File.ReadAllBytes(chiaro));
            if (chiaro != file)
            {
                File.Delete(chiaro);
            }
            return contenuto;
        }

        /// <summary>
        /// Invia gli allegati, torna allo spazio del titolare e alla cartella del paziente visitato, aggiorna lista e spazio;
        /// avvisa se non sono stati inviati tutti
        /// </summary>
        private void InviaAlCloud(List<ExtendedAttachment> daInviare, int totale)
        {
            Cursor = Cursors.WaitCursor;
            string res = "";
            int cntInviati = 0;
            bool ok = UploadMassivoAllegati(daInviare, cloudLogica, ref res, ref cntInviati);
            // ChangePatientAndUpload may have switched doctor and patient, so the space and folder
            // of the visited patient are set again before the list is refreshed.
            cloudLogica.setMedicoTitolare(titolare);
            cloudLogica.SetUserFolder(true);
            cloudLogica.SetPatient(pazienteVisitato, true);
            AggiornaLista();
            DoCloudActions();
            Cursor = Cursors.Default;
            // In buttonUpload totale also counts oversized files: 5 selected with 1 too big sends
            // at most 4, and 4 < 5 shows the warning.
            if (!ok || cntInviati < totale)
            {
                MessageBox.Show(this, MessaggioInvioIncompleto, "Millewin", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void toolStripButtonInviaTuttiCloud_Click(object sender, EventArgs e)
        {
            // Unsynchronised attachments of the logged-in doctor, for any patient.
            List<ExtendedAttachment> daInviare = letturaDaDbLogica.GetAllegatiEstesiNonSincronizzati(medicoLoggato.IdMw);
            // gli allegati inviati sono altre istanze: la lista del paziente si rilegge
            allegati = null;
            // come la modalità batch B: gli allegati del medico loggato vanno nel suo spazio, dove si riapre anche la cartella
            // del paziente visitato (ChangePatientAndUpload la cambia solo per un altro paziente)
            cloudLogica.setMedicoTitolare(medicoLoggato);
            cloudLogica.SetUserFolder(true);
            cloudLogica.SetPatient(pazienteVisitato, false);
            InviaAlCloud(daInviare, daInviare.Count);
        }

        private void buttonUpload_Click(object sender, EventArgs e)
        {
            // Attachments already on the cloud are skipped. Only files smaller than MaxSize are
            // sent, the same limit the tile flags as too big.
            List<ExtendedAttachment> selezionati = AllegatiSelezionati.FindAll(a => !cloudLogica.CheckIdCloud(a.AllegatoOriginario));
            InviaAlCloud(selezionati.FindAll(a => a.FileSize < cloudLogica.MaxSize), selezionati.Count);
        }

        private void buttonDownload_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            int nonScaricati = 0;
            foreach (ExtendedAttachment att in AllegatiSelezionati.FindAll(a => cloudLogica.CheckIdCloud(a.AllegatoOriginario)))
            {
                Allegato a = att.AllegatoOriginario;
                // A document that cannot be read is counted and skipped; the local record is left
                // as it is.
                byte[] documento = cloudLogica.GetDocument(a.Testo);
                if (documento == null)
                {
                    nonScaricati++;
                    continue;
                }
                // il file torna al suo posto, cifrato come gli altri allegati
                a.FullPathName = Path.Combine(a.NomeDirectory ?? logicUtils.GetMainPath(), a.NomeFile);
                using (MemoryStream contenuto = new MemoryStream(documento))
                {
                    criptLogica.EncryptFile(contenuto, a.FullPathName);
                }
            }
            MostraListaAllegati();
            Cursor = Cursors.Default;
            if (nonScaricati > 0)
            {
                MessageBox.Show(this, "Non è stato possibile scaricare dal cloud " + nonScaricati + " allegati: consultare il log per i dettagli", "Millewin", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void buttonCancellaSoloCloud_Click(object sender, EventArgs e)
        {
            int nonEliminati = 0;
            foreach (ExtendedAttachment att in AllegatiSelezionati.FindAll(a => cloudLogica.CheckIdCloud(a.AllegatoOriginario)))
            {
                string idCloud = att.AllegatoOriginario.Testo;
                // When deletion fails, the local cloud id is kept.
                if (!cloudLogica.DeleteDocument(idCloud))
                {
                    nonEliminati++;
                    continue;
                }
                // nella vista del cloud il riquadro è il documento: l'id si toglie dall'allegato locale che lo porta
                ExtendedAttachment locale = !modalitaCloud ? att : (allegati ?? letturaDaDbLogica.GetAllegati(pazienteVisitato.IdMw.IdStr)).SelectMany(x => x.Duplicati.Concat(new[] { x })).FirstOrDefault(x => x.AllegatoOriginario.Testo == idCloud);
                if (locale != null)
                {
                    aggiuntaFileLogica.AggiornaIdCloud(locale.AllegatoOriginario, null);
                }
            }
            AggiornaLista();
            DoCloudActions();
            if (nonEliminati > 0)
            {
                MessageBox.Show(this, "Non è stato possibile eliminare dal cloud " + nonEliminati + " allegati: consultare il log per i dettagli", "Millewin", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void buttonVisualizzazioneCloud_Click(object sender, EventArgs e)
        {
            modalitaCloud = !modalitaCloud;
            buttonVisualizzazioneCloud.Text = modalitaCloud ? "Visualizza locali" : "Visualizza cloud";
            groupBoxFiltriCloud.Visible = !modalitaCloud;
            // The other view has a different number of items, so paging restarts.
            currentPage = 1;
            AggiornaLista();
        }

        private void radioButtonFiltroCloud_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both the radio that turns off and the one that turns on.
            // Only the checked one refreshes, so a change gives one reload. Nothing happens before
            // the list is loaded.
            if (((RadioButton)sender).Checked && allegati != null)
            {
                currentPage = 1;
                AggiornaLista();
            }
        }

        /// <summary>
        /// Mostra la lista con i filtri applicati; la lista locale si rilegge se è stata scartata dopo un invio al cloud
        /// </summary>
        private void AggiornaLista()
        {
            // The list is read again only in the local view and only when rowidAllegato is empty.
            if (allegati == null && !modalitaCloud && string.IsNullOrWhiteSpace(rowidAllegato))
            {
                allegati = letturaDaDbLogica.GetAllegati(pazienteVisitato.IdMw.IdStr);
            }
            FiltraAllegati();
            MostraListaAllegati();
        }

        /// <summary>
        /// Allegati filtrati per stato sul cloud e, se applicato, per data; null senza filtri
        /// </summary>
        private void FiltraAllegati()
        {
            // null means no filter: the whole list is shown.
            allegatiFiltrati = null;
            if (allegati != null && (checkBoxDataApplica.Checked || !radioButtonTuttiCloud.Checked))
            {
                DateTime da = dateTimePickerDa.Value.Date;
                // The upper bound is midnight after the "A" day and is exclusive. With A = 10/03,
                // items up to 10/03 23:59 are kept. Items without DataVisualizzata fail both
                // comparisons and drop out.
                DateTime a = dateTimePickerA.Value.Date.AddDays(1);
                allegatiFiltrati = allegati.FindAll(x => (!checkBoxDataApplica.Checked || (x.DataVisualizzata >= da && x.DataVisualizzata < a))
                    && (radioButtonTuttiCloud.Checked || cloudLogica.CheckIdCloud(x.AllegatoOriginario) == radioButtonUploaded.Checked));
            }
        }
    }
}
