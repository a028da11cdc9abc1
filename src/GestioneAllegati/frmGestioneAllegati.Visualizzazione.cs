/*
 * Shows the attachment chosen in the list. It gets a plaintext file, either a cloud temporary copy
 * or a decrypted temporary file, loads it into the viewer for its type and loads its note. The
 * fields fileInChiaroVisualizzato, fileInChiaroTemporaneo, tipoAllegatoVisualizzato and
 * ctrlAllegatoVisualizzato hold the shown attachment. Zoom, rotation, printing, export and
 * open-with-default all act on whichever viewer is visible and on that file. A temporary plaintext
 * file is deleted when another attachment is shown or the form closes. For printing, BeginPrint
 * opens the image stream, and PrintPage renders text, PDF pages or the image, then closes the
 * stream after the last page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Beans;
using GestioneAllegati.Tipi;

namespace GestioneAllegati
{
    /// <summary>
    /// Visualizzazione dell'allegato: decifratura, visualizzatore del suo tipo, nota, zoom, rotazione, ricerca, stampa, esportazione
    /// </summary>
    public partial class frmGestioneAllegati
    {
        /// <summary>
        /// File in chiaro dell'allegato visualizzato
        /// </summary>
        private string fileInChiaroVisualizzato;

        /// <summary>
        /// Vero se il file in chiaro è una copia temporanea (da rimuovere) e non il file dell'allegato
        /// </summary>
        private bool fileInChiaroTemporaneo;

        /// <summary>
        /// Tipo dell'allegato visualizzato
        /// </summary>
        private TipiDiAllegato tipoAllegatoVisualizzato;

        private void ctrlAllegato_ReadAllegato(object sender, EventArgs e)
        {
            // Only tiles raise a usable event here; any other sender is ignored without changing
            // the highlight or the viewer.
            ICtrlFile ctrl = sender as ICtrlFile;
            if (ctrl == null)
            {
                return;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                // The previous tile loses its highlight before the new one gains it, so at most
                // one tile is highlighted.
                if (ctrlAllegatoVisualizzato != null)
                {
                    ctrlAllegatoVisualizzato.Evidenzia(false);
                }
                ctrlAllegatoVisualizzato = ctrl;
                ctrl.Evidenzia(true);
                // In cloud mode the plaintext comes from FileTemporaneoCloud. Otherwise it is a
                // decrypted temporary file made from the attachment's full path.
                string fileInChiaro = modalitaCloud ? FileTemporaneoCloud(ctrl.Allegato) : criptLogica.GetDecryptedTempFile(ctrl.Allegato.AllegatoOriginario.FullPathName);
                VisualizzaAllegato(ctrl.Allegato, fileInChiaro);
            }
            catch (Exception ex)
            {
                // Any failure in decryption or loading is logged and shown as a warning. The
                // exception does not propagate, so the cursor below is always restored.
                logger.Error(ex);
                MessageBox.Show(this, "Impossibile visualizzare l'allegato", "Millewin", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Mostra l'allegato nel visualizzatore del suo tipo, con la sua nota: unico punto di visualizzazione,
        /// anche per un allegato letto dal cloud. Se il file in chiaro non è il file dell'allegato è temporaneo
        /// e viene rimosso quando si visualizza un altro allegato o si chiude la maschera.
        /// </summary>
        /// <param name="att">allegato da visualizzare</param>
        /// <param name="fileInChiaro">file in chiaro (non cifrato) del contenuto dell'allegato</param>
        private void VisualizzaAllegato(ExtendedAttachment att, string fileInChiaro)
        {
            // The order matters here. The viewers and note are cleared first, then the previous
            // temporary file is deleted while its path is still in the fields, and only then are
            // the fields overwritten. Doing the assignment first would lose that path and leave
            // the old plaintext file on disk.
            ResetNoteDocumenti();
            RimuoviFileTemporaneo();
            fileInChiaroVisualizzato = fileInChiaro;
            // The file is temporary when its path differs from the attachment's own path. A
            // decrypted copy at another path is marked true and deleted later, while a returned
            // path equal to FullPathName is marked false and never deleted.
            fileInChiaroTemporaneo = fileInChiaro != att.AllegatoOriginario.FullPathName;
            // An attachment with no type falls back to altro, which no case lists, so it goes to
            // the default branch and the unknown-type control.
            tipoAllegatoVisualizzato = att.Tipo.HasValue ? att.Tipo.Value : TipiDiAllegato.altro;
            switch (tipoAllegatoVisualizzato)
            {
                case TipiDiAllegato.testo:
                    richTextBox1.LoadFile(fileInChiaro, RichTextBoxStreamType.PlainText);
                    richTextBox1.Visible = true;
                    break;
                case TipiDiAllegato.rtf:
                    richTextBox1.LoadFile(fileInChiaro, RichTextBoxStreamType.RichText);
                    richTextBox1.Visible = true;
                    break;
                case TipiDiAllegato.html:
                    webBrowser1.Navigate(new Uri(fileInChiaro));
                    webBrowser1.Visible = true;
                    break;
                case TipiDiAllegato.pdf:
                    // oldmode picks the older PDF reader control. Only the newer renderer shows
                    // the search bar and hides the no-result label.
                    if (oldmode)
                    {
                        ctrlPdfReader1.Apri(fileInChiaro);
                        ctrlPdfReader1.Visible = true;
                    }
                    else
                    {
                        pdfRenderer1.Load(fileInChiaro);
                        pdfRenderer1.Visible = true;
                        labelNessunRisultato.Visible = false;
                        panelBottomSearch.Visible = true;
                    }
                    break;
                case TipiDiAllegato.immagine:
                case TipiDiAllegato.documento:
                case TipiDiAllegato.excel:
                    documentViewerMain.LoadDocument(fileInChiaro);
                    documentViewerMain.Visible = true;
                    break;
                default:
                    ctrlUnknownType1.Mostra(att.AllegatoOriginario.NomeFile, fileInChiaro);
                    ctrlUnknownType1.Visible = true;
                    break;
            }
            // Zoom is applied after the viewer is made visible, because ApplicaTipoVisualizzazione
            // and ImpostaZoom choose the viewer by its Visible flag.
            ApplicaTipoVisualizzazione();
            textBoxNota.Text = letturaDaDbLogica.CaricaNota(att.AllegatoOriginario);
            // The note can be saved only once an attachment is shown, and ResetNoteDocumenti turns
            // this off again.
            buttonSalvaNota.Enabled = true;
        }

        /// <summary>
        /// Rimuove il file in chiaro temporaneo dell'allegato visualizzato, se c'è
        /// </summary>
        private void RimuoviFileTemporaneo()
        {
            try
            {
                // Only temporary copies are deleted, never the attachment's own file. A delete
                // error is logged, and the fields are cleared anyway.
                if (fileInChiaroTemporaneo && File.Exists(fileInChiaroVisualizzato))
                {
                    File.Delete(fileInChiaroVisualizzato);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            fileInChiaroVisualizzato = null;
            fileInChiaroTemporaneo = false;
        }

        /// <summary>
        /// Alla chiusura rimuove il file in chiaro temporaneo dell'allegato visualizzato
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            RimuoviFileTemporaneo();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Renderer PDF visibile, null se il documento visualizzato non è un PDF
        /// </summary>
        private Millennium.PdfiumViewer.PdfRenderer PdfVisibile
        {
            get
            {
                // pdfRenderer1 is checked first, and the older reader's renderer is used only when
                // pdfRenderer1 is hidden.
                if (pdfRenderer1.Visible)
                {
                    return pdfRenderer1;
                }
                return ctrlPdfReader1.Visible ? ctrlPdfReader1.Renderer : null;
            }
        }

        /// <summary>
        /// Percentuale di ingrandimento del visualizzatore in uso
        /// </summary>
        private float ZoomCorrente
        {
            get
            {
                // The viewer is checked in the order document viewer, PDF, rich text. The rich
                // text factor is turned into a percent, so 1.5 gives 150. HTML and unknown types
                // report 100.
                if (documentViewerMain.Visible)
                {
                    return documentViewerMain.Zoom;
                }
                if (PdfVisibile != null)
                {
                    return PdfVisibile.Zoom;
                }
                return richTextBox1.Visible ? richTextBox1.ZoomFactor * 100f : 100f;
            }
        }

        /// <summary>
        /// Imposta l'ingrandimento del visualizzatore in uso (tra 10% e 1000%) e lo mostra nella casella
        /// </summary>
        private void ImpostaZoom(float zoom)
        {
            // The zoom is clamped to the range 10 to 1000, so 1200 becomes 1000 and 5 becomes 10.
            // The box still shows the clamped, rounded value even when no visible viewer takes a
            // zoom, as with HTML.
            zoom = Math.Max(10f, Math.Min(1000f, zoom));
            if (documentViewerMain.Visible)
            {
                documentViewerMain.Zoom = zoom;
                documentViewerMain.Invalidate();
            }
            else if (PdfVisibile != null)
            {
                PdfVisibile.Zoom = zoom;
                PdfVisibile.Invalidate();
            }
            else if (richTextBox1.Visible)
            {
                // The rich text box takes a factor rather than a percent, so 150 becomes 1.5.
                richTextBox1.ZoomFactor = zoom / 100f;
            }
            toolStripTextBoxZoom.Text = Math.Round(zoom).ToString();
        }

        /// <summary>
        /// Adatta l'ingrandimento secondo tipoVisualizzazione: larghezza o pagina intera del visualizzatore, o 100%
        /// </summary>
        private void ApplicaTipoVisualizzazione()
        {
            // For text, HTML and unknown types both sizes stay empty, so the zoom falls back to
            // 100.
            Size pagina = Size.Empty;
            Size area = Size.Empty;
            if (documentViewerMain.Visible)
            {
                pagina = documentViewerMain.DimensionePagina;
                area = documentViewerMain.ClientSize;
            }
            else if (PdfVisibile != null)
            {
                pagina = PdfVisibile.DimensionePagina;
                area = PdfVisibile.ClientSize;
            }
            float zoom = 100f;
            if (!pagina.IsEmpty && tipoVisualizzazione == TipiVisualizzazione.larghezza)
            {
                // Example: a client width of 800 and a page width of 1000 give 80.
                zoom = area.Width * 100f / pagina.Width;
            }
            else if (!pagina.IsEmpty && tipoVisualizzazione == TipiVisualizzazione.pagina)
            {
                // The smaller ratio keeps the whole page visible. Example: an area of 800x600 and
                // a page of 1000x1500 give min(80, 40) = 40.
                zoom = Math.Min(area.Width * 100f / pagina.Width, area.Height * 100f / pagina.Height);
            }
            ImpostaZoom(zoom);
        }

        /// <summary>
        /// Ruota di gradi (positivi in senso orario) l'immagine o il PDF visualizzato
        /// </summary>
        private void Ruota(int gradi)
        {
            // Only the document viewer and the PDF renderers rotate, so text and HTML ignore the
            // buttons.
            if (documentViewerMain.Visible)
            {
                documentViewerMain.Ruota(gradi);
            }
            else if (PdfVisibile != null)
            {
                PdfVisibile.Ruota(gradi);
            }
        }

        private void toolStripButtonZoomOut_Click(object sender, EventArgs e)
        {
            // Each step is a factor of 1.25, so 100 goes to 80 on zoom out and to 125 on zoom in,
            // and repeated steps stop at the 10 to 1000 clamp.
            ImpostaZoom(ZoomCorrente / 1.25f);
        }

        private void toolStripButtonZoomIn_Click(object sender, EventArgs e)
        {
            ImpostaZoom(ZoomCorrente * 1.25f);
        }

        private void toolStripTextBoxZoom_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }
            // This stops the Enter key from going on to the text box as a key press.
            e.SuppressKeyPress = true;
            float zoom;
            // A trailing percent sign is stripped, so "150%" becomes 150, and the number is parsed
            // in the current culture. Text that does not parse is replaced by the current zoom.
            if (float.TryParse(toolStripTextBoxZoom.Text.Trim().TrimEnd('%'), out zoom))
            {
                ImpostaZoom(zoom);
            }
            else
            {
                toolStripTextBoxZoom.Text = Math.Round(ZoomCorrente).ToString();
            }
        }

        private void toolStripButtonActualSize_Click(object sender, EventArgs e)
        {
            // The mode is stored before it is applied, so later attachments opened through
            // VisualizzaAllegato keep the same mode.
            tipoVisualizzazione = TipiVisualizzazione.centoPerCento;
            ApplicaTipoVisualizzazione();
        }

        private void toolStripButtonFitPage_Click(object sender, EventArgs e)
        {
            tipoVisualizzazione = TipiVisualizzazione.pagina;
            ApplicaTipoVisualizzazione();
        }

        private void toolStripButtonLarghezza_Click(object sender, EventArgs e)
        {
            tipoVisualizzazione = TipiVisualizzazione.larghezza;
            ApplicaTipoVisualizzazione();
        }

        private void toolStripButtonRuotaAntiorario_Click(object sender, EventArgs e)
        {
            Ruota(-90);
        }

        private void toolStripButtonRuotaOrario_Click(object sender, EventArgs e)
        {
            Ruota(90);
        }

        private void buttonSearchPdf_Click(object sender, EventArgs e)
        {
            try
            {
                // The label is shown when the search reports no match and hidden when it finds
                // one. Errors are only logged.
                labelNessunRisultato.Visible = !pdm.Search(textBoxSearchPdf.Text);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        private void buttonNextResult_Click(object sender, EventArgs e)
        {
            try
            {
                labelNessunRisultato.Visible = !pdm.FindNext(true);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Only pdfRenderer1's text is copied, not the older reader's. Empty text leaves
                // the clipboard unchanged.
                if (!string.IsNullOrEmpty(pdfRenderer1.Testo))
                {
                    Clipboard.SetText(pdfRenderer1.Testo);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        private void toolStripButtonStampa_Click(object sender, EventArgs e)
        {
            // With nothing shown there is no file to print, so the button does nothing.
            if (ctrlAllegatoVisualizzato == null || fileInChiaroVisualizzato == null)
            {
                return;
            }
            try
            {
                switch (tipoAllegatoVisualizzato)
                {
                    case TipiDiAllegato.testo:
                    case TipiDiAllegato.rtf:
                    case TipiDiAllegato.pdf:
                    case TipiDiAllegato.immagine:
                        // Text, rich text, PDF and image are printed through printDocument1, whose
                        // BeginPrint and PrintPage handlers are below.
                        printDocument1.DocumentName = ctrlAllegatoVisualizzato.Allegato.AllegatoOriginario.NomeFile;
                        PrintController controller = printDocument1.PrintController;
                        if (printDialog1.ShowDialog(this) == DialogResult.OK)
                        {
                            // con Mono la finestra di stampa sostituisce il controller, e l'anteprima stamperebbe invece di mostrare
                            printDocument1.PrintController = controller;
                            // The preview drives printDocument1, so BeginPrint and PrintPage run
                            // for it, and again if printing starts from the preview.
                            printPreviewDialog1.ShowDialog(this);
                        }
                        break;
                    case TipiDiAllegato.html:
                        // HTML is printed through the browser's own print dialog, not through
                        // printDocument1.
                        webBrowser1.ShowPrintDialog();
                        break;
                    default:
                        MessageBox.Show(this, "Stampa non disponibile per questo tipo di allegato: aprirlo con il programma predefinito", "Millewin", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                MessageBox.Show(this, "Impossibile stampare l'allegato", "Millewin", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void printDocument1_BeginPrint(object sender, PrintEventArgs e)
        {
            // _checkPrint is reset for each print run. It is a character offset for text and a
            // page index for PDF, so a preview followed by a print restarts at zero.
            _checkPrint = 0;
            // A stream left open by an earlier run is closed before a new one is opened.
            ChiudiStreamDiStampa();
            if (tipoAllegatoVisualizzato == TipiDiAllegato.immagine)
            {
                // Only images read from a stream. Text and PDF are drawn by their visible viewer.
                streamToPrint = File.OpenRead(fileInChiaroVisualizzato);
            }
        }

        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            e.HasMorePages = false;
            if (richTextBox1.Visible)
            {
                // Print returns the offset where the next page starts. Example: with 5000
                // characters, a first page ending at 2000 asks for another page.
                _checkPrint = richTextBox1.Print(_checkPrint, richTextBox1.TextLength, e);
                e.HasMorePages = _checkPrint < richTextBox1.TextLength;
            }
            else if (PdfVisibile != null && PdfVisibile.NumeroPagine > 0)
            {
                // per il PDF _checkPrint è la pagina da stampare
                PdfVisibile.Render(e.Graphics, _checkPrint++, e.MarginBounds);
                // Example: a 3-page PDF renders pages 0, 1 and 2, then stops.
                e.HasMorePages = _checkPrint < PdfVisibile.NumeroPagine;
            }
            else if (streamToPrint != null)
            {
                using (Image img = Image.FromStream(streamToPrint))
                {
                    Rectangle area = e.MarginBounds;
                    // The scale is capped at 1, so images are shrunk but never enlarged. Example:
                    // a margin area of 600x800 and an image of 1200x800 give min(1, 0.5, 1) = 0.5,
                    // which prints at 600x400. An image always prints on a single page.
                    float scala = Math.Min(1f, Math.Min((float)area.Width / img.Width, (float)area.Height / img.Height));
                    e.Graphics.DrawImage(img, area.Left, area.Top, img.Width * scala, img.Height * scala);
                }
            }
            if (!e.HasMorePages)
            {
                // The image stream is released once the last page is printed.
                ChiudiStreamDiStampa();
            }
        }

        /// <summary>
        /// Chiude lo stream dell'ultima stampa, se aperto
        /// </summary>
        private void ChiudiStreamDiStampa()
        {
            if (streamToPrint != null)
            {
                streamToPrint.Dispose();
                streamToPrint = null;
            }
        }

        private void toolStripButtonExport_Click(object sender, EventArgs e)
        {
            if (ctrlAllegatoVisualizzato == null || fileInChiaroVisualizzato == null)
            {
                return;
            }
            string nome = ctrlAllegatoVisualizzato.Allegato.AllegatoOriginario.NomeFile;
            string estensione = System.IO.Path.GetExtension(nome);
            saveFileDialog1.FileName = nome;
            // Example: for "referto.pdf" the filter offers "*.pdf" first and then all files.
            saveFileDialog1.Filter = "File " + estensione + "|*" + estensione + "|Tutti i file (*.*)|*.*";
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                EsportaAllegato(saveFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Scrive il contenuto in chiaro dell'allegato visualizzato nel file indicato
        /// </summary>
        private void EsportaAllegato(string destinazione)
        {
            try
            {
                // The plaintext is copied, so the exported file is not encrypted. An existing file
                // at the destination is overwritten.
                File.Copy(fileInChiaroVisualizzato, destinazione, true);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                MessageBox.Show(this, "Impossibile esportare l'allegato", "Millewin", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void toolStripApriDef_Click(object sender, EventArgs e)
        {
            if (ctrlAllegatoVisualizzato == null || fileInChiaroVisualizzato == null)
            {
                return;
            }
            try
            {
                // The plaintext path is handed to the shell, which opens it with the program
                // associated with its extension.
                Process.Start(fileInChiaroVisualizzato);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                MessageBox.Show(this, "Impossibile aprire il file con il programma predefinito", "Millewin", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
