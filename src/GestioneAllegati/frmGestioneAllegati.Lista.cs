/*
 * Drives the attachment list. It reads the selection from the tiles shown on the current page and
 * enables the action buttons from how many are selected and whether cloud mode is on. It also
 * moves between pages and returns to page one whenever the date filter changes. Selection,
 * select-all and deselect-all act only on the tiles of the shown page. Paging redraws through
 * MostraListaAllegati, and filtering rebuilds through AggiornaLista.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GestioneAllegati.Tipi;

namespace GestioneAllegati
{
    /// <summary>
    /// Lista degli allegati: selezione, pagine, filtro per data, allegati di un elemento clinico
    /// </summary>
    public partial class frmGestioneAllegati
    {
        /// <summary>
        /// Riquadri degli allegati della pagina mostrata
        /// </summary>
        private IEnumerable<ICtrlFile> RiquadriAllegati
        {
            // OfType skips every panel control that does not implement ICtrlFile, so only
            // attachment tiles are counted or changed.
            get { return flowLayoutPanelAllegati.Controls.OfType<ICtrlFile>(); }
        }

        /// <summary>
        /// Allegati selezionati nella pagina mostrata
        /// </summary>
        private List<ExtendedAttachment> AllegatiSelezionati
        {
            // The count is taken fresh on each read and covers only the current page, so
            // selections on other pages never reach it.
            get { return RiquadriAllegati.Where(c => c.Selezionato).Select(c => c.Allegato).ToList(); }
        }

        private void ctrlAllegato_SingleFileCheckedChanged(object sender, EventArgs e)
        {
            // Example: with cloud enabled and cloud mode off, one selected tile enables delete,
            // link, upload, download and cloud-only delete, while two tiles turn link off. In
            // cloud mode, delete, link and upload stay off whatever the count, and download and
            // cloud-only delete still follow the count and CloudEnabled.
            int selezionati = AllegatiSelezionati.Count;
            labelNumSelezionati.Text = "(Allegati selezionati: " + selezionati + ")";
            buttonDelete.Enabled = selezionati > 0 && !modalitaCloud;
            buttonCollegaAcc.Enabled = selezionati == 1 && !modalitaCloud;
            buttonUpload.Enabled = selezionati > 0 && cloudLogica.CloudEnabled && !modalitaCloud;
            buttonDownload.Enabled = selezionati > 0 && cloudLogica.CloudEnabled;
            buttonCancellaSoloCloud.Enabled = selezionati > 0 && cloudLogica.CloudEnabled;
        }

        private void DisabilitaBottone(Button b)
        {
            b.Enabled = false;
        }

        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            // Only tiles on the page shown are selected, and tiles on other pages keep their
            // state.
            foreach (ICtrlFile c in RiquadriAllegati)
            {
                c.Selezionato = true;
            }
        }

        private void buttonDeselezionaTutto_Click(object sender, EventArgs e)
        {
            foreach (ICtrlFile c in RiquadriAllegati)
            {
                c.Selezionato = false;
            }
        }

        private void buttonPaginaPrecedente_Click(object sender, EventArgs e)
        {
            // Page numbers stay between 1 and totalpages, so at page 1 the click does nothing and
            // no redraw happens.
            if (currentPage > 1)
            {
                currentPage--;
                MostraListaAllegati();
            }
        }

        private void buttonPaginaSuccessiva_Click(object sender, EventArgs e)
        {
            if (currentPage < totalpages)
            {
                currentPage++;
                MostraListaAllegati();
            }
        }

        private void checkBoxDataApplica_CheckedChanged(object sender, EventArgs e)
        {
            // This runs on both checking and unchecking, so the list is rebuilt each time the
            // filter is switched on or off.
            ApplicaFiltroData();
        }

        private void dateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            // Picker changes rebuild the list only while the filter box is checked, and otherwise
            // the new dates wait until it is checked.
            if (checkBoxDataApplica.Checked)
            {
                ApplicaFiltroData();
            }
        }

        /// <summary>
        /// Mostra solo gli allegati con data compresa tra Da e A (inclusi), se il filtro è applicato
        /// </summary>
        private void ApplicaFiltroData()
        {
            // The page is reset first because the rebuilt list may have fewer pages than the
            // current page number.
            currentPage = 1;
            AggiornaLista();
        }

        /// <summary>
        /// Pulisce la nota e nasconde il documento visualizzato
        /// </summary>
        private void ResetNoteDocumenti()
        {
            textBoxNota.Text = "";
            buttonSalvaNota.Enabled = false;
            // Every viewer and the PDF search bar are hidden here, so that VisualizzaAllegato can
            // then show only the one that matches the type.
            foreach (Control c in new Control[] { documentViewerMain, richTextBox1, webBrowser1, pdfRenderer1, ctrlPdfReader1, ctrlUnknownType1, panelBottomSearch })
            {
                c.Visible = false;
            }
        }

        /// <summary>
        /// Mostra solo gli allegati dell'elemento clinico indicato all'avvio
        /// </summary>
        private void MostraSingoloAllegato()
        {
            // The single-element result replaces the whole allegati list before it is populated,
            // keyed by the visited patient's id and rowidAllegato.
            allegati = this.letturaDaDbLogica.GetAllegatoSingolo(pazienteVisitato.IdMw.IdStr, rowidAllegato);
            PopolaListaAllegati(allegati);
        }
    }
}
