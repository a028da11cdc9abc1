// Stand-in for Gnostice.Documents, a commercial document viewer (a renderer): a control that shows the file it holds
// and draws it when it is an image. Framework.ActivateLicense always refuses.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Gnostice.Documents
{
    public static class Framework
    {
        /// <summary>Vero solo con una licenza valida: questa sostituzione non ne accetta alcuna</summary>
        public static bool Licensed { get; private set; }

        public static void ActivateLicense(string key)
        {
            Licensed = false;
        }
    }
}

namespace Gnostice.Documents.Controls.WinForms
{
    public class DocumentViewer : Control
    {
        private Image immagine;
        private string fileName;
        private int rotazione;

        public DocumentViewer()
        {
            DoubleBuffered = true;
            BackColor = Color.Gray;
            Zoom = 100;
        }

        /// <summary>Percentuale di ingrandimento</summary>
        public float Zoom { get; set; }

        /// <summary>Rotazione in gradi (multipli di 90)</summary>
        public int Rotazione { get { return rotazione; } }

        public string FileName { get { return fileName; } }

        /// <summary>
        /// Only files that System.Drawing can decode as an image are drawn. Any other file, such as
        /// a PDF, is shown only by its file name, whereas the Gnostice viewer renders such
        /// documents.
        /// </summary>
        public void LoadDocument(string path)
        {
            CloseDocument();
            fileName = path;
            try
            {
                using (FileStream fs = File.OpenRead(path))
                {
                    immagine = new Bitmap(Image.FromStream(fs));
                }
            }
            catch (ArgumentException)
            {
                immagine = null;
            }
            Invalidate();
        }

        public void CloseDocument()
        {
            if (immagine != null)
            {
                immagine.Dispose();
            }
            immagine = null;
            fileName = null;
            rotazione = 0;
            Invalidate();
        }

        public void Ruota(int gradi)
        {
            rotazione = ((rotazione + gradi) % 360 + 360) % 360;
            Invalidate();
        }

        /// <summary>Dimensione della pagina ruotata, a zoom 100</summary>
        public Size DimensionePagina
        {
            get
            {
                if (immagine == null)
                {
                    return Size.Empty;
                }
                return rotazione % 180 == 0 ? immagine.Size : new Size(immagine.Height, immagine.Width);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (immagine == null)
            {
                if (fileName != null)
                {
                    e.Graphics.DrawString(Path.GetFileName(fileName), Font, Brushes.White, 10, 10);
                }
                return;
            }
            float scala = Zoom / 100f;
            e.Graphics.TranslateTransform(Width / 2f, Height / 2f);
            e.Graphics.RotateTransform(rotazione);
            e.Graphics.ScaleTransform(scala, scala);
            e.Graphics.DrawImage(immagine, -immagine.Width / 2f, -immagine.Height / 2f, immagine.Width, immagine.Height);
        }
    }
}
