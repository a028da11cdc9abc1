/*
 * Builds the fixed-size tile for one attachment in the list. The constructor fills the labels from
 * the ExtendedAttachment and the cloud flags. A click on the tile or on any of its labels raises
 * ReadAllegato with the tile as sender, while the checkbox raises SingleFileCheckedChanged
 * instead. The host reads Allegato and Selezionato, and calls Evidenzia to mark the tile being
 * shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GestioneAllegati.Tipi;

namespace GestioneAllegati
{
    /// <summary>
    /// Riquadro di un allegato: data, titolo o elemento collegato, tipo, dimensione, stato cloud e selezione
    /// </summary>
    public class ctrlSingleFile : UserControl, ICtrlFile
    {
        private ExtendedAttachment allegato;
        private CheckBox checkBoxSeleziona;
        private Label labelData;
        private Label labelTitolo;
        private Label labelTipo;
        private Label labelCloud;

        /// <summary>Click sul riquadro: apertura dell'allegato</summary>
        public event EventHandler ReadAllegato;
        /// <summary>Cambio della selezione</summary>
        public event EventHandler SingleFileCheckedChanged;

        public ctrlSingleFile(ExtendedAttachment att, bool idCloudPresente, bool cloudEnabled, int maxSize)
        {
            allegato = att;
            // The labels only exist after this call, so every label assignment below must come
            // after it.
            InitializeComponent();
            labelData.Text = att.DataVisualizzata.HasValue ? att.DataVisualizzata.Value.ToString("dd/MM/yyyy") : "";
            string titolo = AllegatiUtils.CercaTitolo(att.AllegatoOriginario, att.AccRelativo, att.CertificatoRelativo, att.ProblemaRelativo, att.PianoTerapeuticoRelativo, att.ConcessioneRelativa, null);
            // Pagina counts from zero, so Pagina 2 gives "Pag. 3 - title". Page 0 gets no prefix,
            // and later pages are also indented 20 px.
            if (att.AllegatoOriginario.Pagina > 0)
            {
                titolo = "Pag. " + (att.AllegatoOriginario.Pagina + 1) + " - " + titolo;
                Padding = new Padding(20, 0, 0, 0);
            }
            labelTitolo.Text = titolo;
            // FileSize is in bytes, so 1536 shows as 1.5 KB and 2048 as 2 KB, with the current
            // culture's decimal separator. With no Tipo the text starts with " - ".
            labelTipo.Text = (att.Tipo.HasValue ? att.Tipo.Value.ToString() : "") + " - " + (att.FileSize / 1024.0).ToString("0.#") + " KB";
            // An existing cloud id takes precedence over the size check. If neither case applies,
            // labelCloud stays empty.
            if (idCloudPresente)
            {
                labelCloud.Text = "Sul cloud";
                labelCloud.ForeColor = Color.SteelBlue;
            }
            else if (cloudEnabled && att.FileSize >= maxSize)
            {
                labelCloud.Text = "Troppo grande per il cloud";
                labelCloud.ForeColor = Color.DarkRed;
            }
        }

        private void InitializeComponent()
        {
            checkBoxSeleziona = new CheckBox { Name = "checkBoxSeleziona", Left = 4, Top = 4, Width = 18, Height = 18 };
            labelData = new Label { Name = "labelData", Left = 26, Top = 4, Width = 80, Font = new Font(Font, FontStyle.Bold) };
            labelCloud = new Label { Name = "labelCloud", Left = 110, Top = 4, Width = 150, TextAlign = ContentAlignment.TopRight };
            labelTitolo = new Label { Name = "labelTitolo", Left = 26, Top = 22, Width = 234, AutoEllipsis = true };
            labelTipo = new Label { Name = "labelTipo", Left = 26, Top = 40, Width = 234, ForeColor = Color.DimGray };
            checkBoxSeleziona.CheckedChanged += (s, e) => { if (SingleFileCheckedChanged != null) SingleFileCheckedChanged(this, e); };
            foreach (Control c in new Control[] { labelData, labelCloud, labelTitolo, labelTipo })
            {
                c.Click += Riquadro_Click;
            }
            Click += Riquadro_Click;
            Controls.AddRange(new Control[] { checkBoxSeleziona, labelData, labelCloud, labelTitolo, labelTipo });
            BorderStyle = BorderStyle.FixedSingle;
            BackColor = Color.White;
            Cursor = Cursors.Hand;
            Size = new Size(270, 62);
            Margin = new Padding(3);
        }

        /// <summary>
        /// Forwards with the tile as sender, not the clicked label, so handlers can cast it to
        /// ctrlSingleFile.
        /// </summary>
        private void Riquadro_Click(object sender, EventArgs e)
        {
            if (ReadAllegato != null)
            {
                ReadAllegato(this, e);
            }
        }

        public ExtendedAttachment Allegato
        {
            get { return allegato; }
        }

        public bool Selezionato
        {
            get { return checkBoxSeleziona.Checked; }
            set { checkBoxSeleziona.Checked = value; }
        }

        public void Evidenzia(bool evidenziato)
        {
            BackColor = evidenziato ? Color.LightSteelBlue : Color.White;
        }
    }
}
