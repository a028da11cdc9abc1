using System.Windows.Forms;
using Millennium.PdfiumViewer;

namespace GestioneAllegati
{
    /// <summary>
    /// Lettore PDF della modalità precedente (oldPdfMode = 1)
    /// </summary>
    public class ctrlPdfReader : UserControl
    {
        private PdfRenderer renderer;

        public ctrlPdfReader()
        {
            // The renderer fills the control. Renderer exposes it for settings beyond Apri.
            renderer = new PdfRenderer { Dock = DockStyle.Fill, Name = "renderer" };
            Controls.Add(renderer);
        }

        /// <summary>Il renderer interno</summary>
        public PdfRenderer Renderer
        {
            get { return renderer; }
        }

        /// <summary>Apre il file PDF</summary>
        public void Apri(string path)
        {
            // The path goes straight to the renderer, and errors from Load reach the caller.
            renderer.Load(path);
        }
    }
}
