// Stand-in for Millennium.PdfiumViewer, a PDF renderer: the control draws the text of the PDF's pages
// (the strings of uncompressed content streams, one stream with text a page) on the page, prints them a page at a time
// and gives the page size (MediaBox); the search manager looks for text in it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Millennium.PdfiumViewer
{
    public class PdfRenderer : Control
    {
        private List<string> righe = new List<string>();
        /// <summary>Indice in righe della prima riga di ogni pagina</summary>
        private List<int> inizioPagine = new List<int>();
        private int rotazione;
        private Size pagina;

        public PdfRenderer()
        {
            DoubleBuffered = true;
            BackColor = Color.Gray;
            Zoom = 100;
        }

        public float Zoom { get; set; }
        public int Rotazione { get { return rotazione; } }
        public string FileName { get; private set; }
        public string Testo { get { return string.Join(Environment.NewLine, righe); } }
        /// <summary>Riga evidenziata dalla ricerca, -1 se nessuna</summary>
        public int RigaEvidenziata { get; set; }

        public void Load(string path)
        {
            FileName = path;
            rotazione = 0;
            RigaEvidenziata = -1;
            righe = new List<string>();
            inizioPagine = new List<int>();
            string raw = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(path));
            Match box = Regex.Match(raw, @"/MediaBox\s*\[\s*(?<x0>[-\d.]+)\s+(?<y0>[-\d.]+)\s+(?<x1>[-\d.]+)\s+(?<y1>[-\d.]+)\s*\]");
            pagina = box.Success
                ? new Size((int)(Numero(box, "x1") - Numero(box, "x0")), (int)(Numero(box, "y1") - Numero(box, "y0")))
                : Size.Empty;
            foreach (Match stream in Regex.Matches(raw, @"stream(?<c>.*?)endstream", RegexOptions.Singleline))
            {
                MatchCollection testi = Regex.Matches(stream.Groups["c"].Value, @"\((?<t>(?:\\.|[^\\)])*)\)\s*Tj");
                if (testi.Count > 0)
                {
                    inizioPagine.Add(righe.Count);
                }
                foreach (Match m in testi)
                {
                    righe.Add(Regex.Unescape(m.Groups["t"].Value.Replace("\\(", "(").Replace("\\)", ")")));
                }
            }
            Invalidate();
        }

        public void Ruota(int gradi)
        {
            rotazione = ((rotazione + gradi) % 360 + 360) % 360;
            Invalidate();
        }

        /// <summary>Dimensione della pagina (MediaBox, in punti) ruotata, a zoom 100; vuota se il file non la dichiara</summary>
        public Size DimensionePagina
        {
            get { return rotazione % 180 == 0 ? pagina : new Size(pagina.Height, pagina.Width); }
        }

        internal List<string> Righe { get { return righe; } }

        /// <summary>Numero delle pagine con testo</summary>
        public int NumeroPagine { get { return inizioPagine.Count; } }

        /// <summary>Disegna il testo della pagina indicata (da 0) nell'area indicata (ad esempio una pagina di stampa)</summary>
        public void Render(Graphics g, int numeroPagina, Rectangle area)
        {
            int fine = numeroPagina + 1 < inizioPagine.Count ? inizioPagine[numeroPagina + 1] : righe.Count;
            DisegnaRighe(g, area.Left, area.Top, area.Width, -1, inizioPagine[numeroPagina], fine);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            float scala = Zoom / 100f;
            // la pagina (il controllo se il file non la dichiara), ruotata e ingrandita: centrata dove ci sta,
            // altrimenti con in vista il suo angolo in alto a sinistra, dove iniziano le righe
            Size foglio = pagina.IsEmpty ? ClientSize : pagina;
            Size ingombro = rotazione % 180 == 0 ? foglio : new Size(foglio.Height, foglio.Width);
            float larghezza = ingombro.Width * scala, altezza = ingombro.Height * scala;
            float x = larghezza <= Width ? (Width - larghezza) / 2 : (rotazione == 90 || rotazione == 180 ? Width - larghezza : 0);
            float y = altezza <= Height ? (Height - altezza) / 2 : (rotazione >= 180 ? Height - altezza : 0);
            e.Graphics.TranslateTransform(x + larghezza / 2, y + altezza / 2);
            e.Graphics.RotateTransform(rotazione);
            e.Graphics.ScaleTransform(scala, scala);
            e.Graphics.TranslateTransform(-foglio.Width / 2f, -foglio.Height / 2f);
            e.Graphics.FillRectangle(Brushes.White, 0, 0, foglio.Width, foglio.Height);
            DisegnaRighe(e.Graphics, 10, 10, foglio.Width - 20, RigaEvidenziata, 0, righe.Count);
        }

        private void DisegnaRighe(Graphics g, int x, int y, int larghezza, int evidenziata, int prima, int fine)
        {
            using (Font f = new Font(FontFamily.GenericSansSerif, 11f))
            {
                for (int i = prima; i < fine; i++)
                {
                    if (i == evidenziata)
                    {
                        g.FillRectangle(Brushes.Yellow, x, y + (i - prima) * 20, larghezza, 20);
                    }
                    g.DrawString(righe[i], f, Brushes.Black, x, y + (i - prima) * 20);
                }
            }
        }

        private static float Numero(Match m, string gruppo)
        {
            return float.Parse(m.Groups[gruppo].Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class PdfSearchManager
    {
        private readonly PdfRenderer renderer;
        private List<int> risultati = new List<int>();
        private int corrente = -1;

        public PdfSearchManager(PdfRenderer renderer)
        {
            this.renderer = renderer;
        }

        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }
        public bool HighlightAllMatches { get; set; }

        /// <summary>Cerca il testo; vero se trovato, evidenziando la prima occorrenza</summary>
        public bool Search(string testo)
        {
            risultati = new List<int>();
            corrente = -1;
            if (!string.IsNullOrEmpty(testo))
            {
                string pattern = MatchWholeWord ? @"\b" + Regex.Escape(testo) + @"\b" : Regex.Escape(testo);
                RegexOptions opt = MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase;
                for (int i = 0; i < renderer.Righe.Count; i++)
                {
                    if (Regex.IsMatch(renderer.Righe[i], pattern, opt))
                    {
                        risultati.Add(i);
                    }
                }
            }
            return FindNext(true);
        }

        /// <summary>Passa all'occorrenza successiva (o precedente)</summary>
        public bool FindNext(bool forward)
        {
            if (risultati.Count == 0)
            {
                renderer.RigaEvidenziata = -1;
                renderer.Invalidate();
                return false;
            }
            corrente = ((forward ? corrente + 1 : corrente - 1) % risultati.Count + risultati.Count) % risultati.Count;
            renderer.RigaEvidenziata = risultati[corrente];
            renderer.Invalidate();
            return true;
        }
    }
}
