/*
 * Dialog that lists the given attachments, one row each, with date, title, file name, folder id,
 * page and note. Choosing a row by double click or with the button stores that row's IdFascicolo
 * in Selected and closes with OK. Chiudi or Escape closes with Cancel and leaves Selected null.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GestioneAllegati.Tipi;

namespace GestioneAllegati
{
    /// <summary>
    /// Lista estesa degli allegati con i loro fascicoli: la scelta di una riga filtra la lista principale su quel fascicolo
    /// </summary>
    public class frmListaAllegatiEstesa : Form
    {
        private DataGridView dataGridViewAllegati;
        private Button buttonSeleziona;
        private Button buttonChiudi;

        /// <summary>
        /// IdFascicolo scelto, null se nessuno
        /// </summary>
        public string Selected { get; private set; }

        public frmListaAllegatiEstesa(List<ExtendedAttachment> allegati, LogicLettura lettura)
        {
            InitializeComponent();
            // A null list gives an empty grid instead of an exception.
            foreach (ExtendedAttachment a in allegati ?? new List<ExtendedAttachment>())
            {
                // The cell values follow the column order set in InitializeComponent. The page is
                // shown one-based, so a stored 0 displays as 1. A missing date shows as an empty
                // cell.
                int riga = dataGridViewAllegati.Rows.Add(
                    a.DataVisualizzata.HasValue ? a.DataVisualizzata.Value.ToString("dd/MM/yyyy") : "",
                    AllegatiUtils.CercaTitolo(a.AllegatoOriginario, a.AccRelativo, a.CertificatoRelativo, a.ProblemaRelativo, a.PianoTerapeuticoRelativo, a.ConcessioneRelativa, null),
                    a.AllegatoOriginario.NomeFile,
                    a.IdFascicolo,
                    a.AllegatoOriginario.Pagina + 1,
                    lettura.CaricaNota(a.AllegatoOriginario));
                // The row keeps its attachment in Tag, so Seleziona can read IdFascicolo without
                // parsing cells.
                dataGridViewAllegati.Rows[riga].Tag = a;
            }
        }

        private void InitializeComponent()
        {
            dataGridViewAllegati = new DataGridView
            {
                Name = "dataGridViewAllegati", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            dataGridViewAllegati.Columns.Add("ColumnData", "Data");
            dataGridViewAllegati.Columns.Add("ColumnTitolo", "Titolo");
            dataGridViewAllegati.Columns.Add("ColumnFile", "File");
            dataGridViewAllegati.Columns.Add("ColumnFascicolo", "Fascicolo");
            dataGridViewAllegati.Columns.Add("ColumnPagina", "Pagina");
            dataGridViewAllegati.Columns.Add("ColumnNota", "Nota");
            dataGridViewAllegati.CellDoubleClick += (s, e) => Seleziona();
            Panel panelBottoni = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonSeleziona = new Button { Name = "buttonSeleziona", Text = "Mostra fascicolo", Left = 10, Top = 8, Width = 130 };
            buttonChiudi = new Button { Name = "buttonChiudi", Text = "Chiudi", Left = 150, Top = 8, Width = 90, DialogResult = DialogResult.Cancel };
            buttonSeleziona.Click += (s, e) => Seleziona();
            panelBottoni.Controls.AddRange(new Control[] { buttonSeleziona, buttonChiudi });
            Controls.Add(dataGridViewAllegati);
            Controls.Add(panelBottoni);
            CancelButton = buttonChiudi;
            ClientSize = new System.Drawing.Size(800, 500);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Lista Allegati";
        }

        private void Seleziona()
        {
            // With no current row, the dialog stays open and Selected is unchanged.
            if (dataGridViewAllegati.CurrentRow == null)
            {
                return;
            }
            Selected = ((ExtendedAttachment)dataGridViewAllegati.CurrentRow.Tag).IdFascicolo;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
