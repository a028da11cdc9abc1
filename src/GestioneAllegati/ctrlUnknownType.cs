/*
 * Shows a panel for attachments that have no viewer. Mostra stores the path and fills in the name
 * and the size in KB. The button passes that stored path to Process.Start, so Mostra must run
 * first. A failure to open is logged and reported with a warning box instead of being thrown.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GestioneAllegati
{
    /// <summary>
    /// Allegato di tipo non visualizzabile: nome, dimensione e apertura con il programma del sistema
    /// </summary>
    public class ctrlUnknownType : UserControl
    {
        private log4net.ILog logger = log4net.LogManager.GetLogger(typeof(ctrlUnknownType));
        private Label labelNome;
        private Label labelDimensione;
        private Button buttonApri;
        private string percorso;

        public ctrlUnknownType()
        {
            labelNome = new Label { Name = "labelNome", Left = 20, Top = 20, Width = 500, Font = new Font(Font, FontStyle.Bold) };
            labelDimensione = new Label { Name = "labelDimensione", Left = 20, Top = 45, Width = 500 };
            buttonApri = new Button { Name = "buttonApri", Text = "Apri con il programma predefinito", Left = 20, Top = 75, Width = 240 };
            buttonApri.Click += buttonApri_Click;
            Controls.AddRange(new Control[] { labelNome, labelDimensione, buttonApri });
            BackColor = Color.White;
        }

        /// <summary>Mostra il file</summary>
        /// <param name="nome">nome dell'allegato</param>
        /// <param name="path">file da aprire (in chiaro)</param>
        public void Mostra(string nome, string path)
        {
            percorso = path;
            labelNome.Text = "Tipo di file non visualizzabile: " + nome;
            // Reads the file's length from disk on every call. An error here is not caught and
            // goes to the caller. For example, 10240 bytes shows as 10 KB.
            labelDimensione.Text = "Dimensione: " + (new FileInfo(path).Length / 1024.0).ToString("0.#") + " KB";
        }

        private void buttonApri_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors from the system launch are caught below, so a missing association or a
                // missing file only produces the warning.
                Process.Start(percorso);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                MessageBox.Show(this, "Impossibile aprire il file con il programma predefinito", "Millewin", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
