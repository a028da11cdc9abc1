/*
 * Checks the viewer pane of the attachments form for patient P001. Clicca clicks one tile and
 * checks that exactly one of the six viewers is visible and that only that tile is highlighted. It
 * returns the viewer's content joined to the text of the plaintext temporary file, so that a run
 * on plain files and a run on encrypted files can be compared string for string. The tests cover
 * each file type in both forms, the note of a fascicolo page, export, zoom, rotation, PDF search,
 * printing, and the older PDF reader selected by a private flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Gnostice.Documents.Controls.WinForms;
using Millennium.PdfiumViewer;
using Utility;
using Xunit;

namespace GestioneAllegati.Tests
{
    public class VisualizzazioneTests
    {
        /// <summary>
        /// Field names of the viewers; Clicca requires exactly one of them to be visible after each
        /// click.
        /// </summary>
        private static readonly string[] Visualizzatori = { "richTextBox1", "webBrowser1", "pdfRenderer1", "ctrlPdfReader1", "documentViewerMain", "ctrlUnknownType1" };
        private readonly string wmdata;

        public VisualizzazioneTests()
        {
            wmdata = Ambiente.Ripristina();
        }

        private static Form Apri()
        {
            Form form = Program.CreaForm(new[] { Ambiente.Hex("MED1"), Ambiente.Hex("segreto"), "P001" });
            form.Show();
            return form;
        }

        /// <summary>Clic: visibili solo il visualizzatore atteso e il riquadro evidenziato; dà il contenuto mostrato</summary>
        private static string Clicca(Form form, string nomeFile, string visualizzatore)
        {
            var riquadri = Ambiente.Campo<FlowLayoutPanel>(form, "flowLayoutPanelAllegati").Controls.Cast<Control>().ToList();
            Control riquadro = riquadri.First(c => ((ICtrlFile)c).Allegato.AllegatoOriginario.NomeFile == nomeFile);
            // The click handler is called on the tile itself, with the tile as sender.
            Ambiente.Invoca(riquadro, "Riquadro_Click", riquadro, EventArgs.Empty);
            Assert.Equal(new[] { visualizzatore }, Visualizzatori.Where(v => Ambiente.Campo<Control>(form, v).Visible));
            // Any tile whose background is not white counts as highlighted, and only the clicked
            // tile may be.
            Assert.Equal(new[] { riquadro }, riquadri.Where(c => c.BackColor != Color.White));
            Control vis = Ambiente.Campo<Control>(form, visualizzatore);
            // What counts as shown content depends on the viewer: the text of a RichTextBox, the
            // PdfRenderer's Testo, or the page size of a DocumentViewer in the Size.ToString form,
            // for example "{Width=320, Height=200}"; other viewers give an empty string.
            string mostrato = vis is RichTextBox ? vis.Text : vis is PdfRenderer ? ((PdfRenderer)vis).Testo : vis is DocumentViewer ? ((DocumentViewer)vis).DimensionePagina.ToString() : "";
            // The plaintext temporary file must hold readable content even when the source is
            // encrypted, so the two passes produce equal strings.
            return mostrato + File.ReadAllText(Ambiente.Campo<string>(form, "fileInChiaroVisualizzato"));
        }

        /// <summary>Vero se il renderer disegna del testo (pixel scuri) dentro il controllo</summary>
        private static bool TestoInVista(PdfRenderer pdf)
        {
            // Draws the control into a bitmap of its own size and scans the pixels in row order
            // until it finds one with red below 100; for a 200x100 control, index 250 is column 50
            // of row 1.
            using (Bitmap b = new Bitmap(pdf.Width, pdf.Height))
            {
                pdf.DrawToBitmap(b, new Rectangle(Point.Empty, b.Size));
                return Enumerable.Range(0, b.Width * b.Height).Any(i => b.GetPixel(i % b.Width, i / b.Width).R < 100);
            }
        }

        [Fact]
        public void OgniTipoSiApreNelSuoVisualizzatoreAncheCifrato()
        {
            var attesi = new Dictionary<string, string>
            {
                { "referto.txt", "richTextBox1" }, { "certificato.rtf", "richTextBox1" }, { "lettera.html", "webBrowser1" },
                { "emocromo.pdf", "pdfRenderer1" }, { "pressione.png", "documentViewerMain" }, { "dati.xyz", "ctrlUnknownType1" }
            };
            using (Form form = Apri())
            {
                // The first pass over plain files records the expected string for each file.
                var inChiaro = attesi.ToDictionary(a => a.Key, a => Clicca(form, a.Key, a.Value));
                Assert.StartsWith("Referto della visita", inChiaro["referto.txt"]);
                Assert.StartsWith("Certificato di malattia\nPrognosi: 5 giorni.", inChiaro["certificato.rtf"]);
                // For the PDF the renderer's text comes first, followed by the raw file, which
                // starts with %PDF.
                Assert.StartsWith("Emocromo completo" + Environment.NewLine + "Valori nella norma%PDF", inChiaro["emocromo.pdf"]);
                Assert.StartsWith("{Width=320, Height=200}", inChiaro["pressione.png"]);

                var cripto = new CryptoAttachment();
                foreach (string f in attesi.Keys)
                {
                    // dati.xyz lives in the storico subfolder; every other file is in the main
                    // folder.
                    cripto.EncryptFile(Path.Combine(wmdata, f == "dati.xyz" ? "storico" : "", f));
                }
                // Each click must delete the previous temporary file, and closing the form must
                // delete the last one.
                string temporaneo = null;
                foreach (var a in attesi)
                {
                    Assert.Equal(inChiaro[a.Key], Clicca(form, a.Key, a.Value));
                    Assert.False(temporaneo != null && File.Exists(temporaneo));
                    temporaneo = Ambiente.Campo<string>(form, "fileInChiaroVisualizzato");
                }
                form.Close();
                Assert.False(File.Exists(temporaneo));
            }
        }

        [Fact]
        public void LaNotaDiUnaPaginaEQuellaDelFascicolo()
        {
            using (Form form = Apri())
            {
                var nota = Ambiente.Campo<TextBox>(form, "textBoxNota");
                // A scan page shows the note of its fascicolo; piano.txt shows its own note and
                // enables the save button.
                Clicca(form, "scan_1002_2.png", "documentViewerMain");
                Assert.Equal("Ecografia addome", nota.Text);
                Clicca(form, "piano.txt", "richTextBox1");
                Assert.Equal("Piano statine", nota.Text);
                Assert.True(Ambiente.Campo<Button>(form, "buttonSalvaNota").Enabled);
                form.Close();
            }
        }

        [Fact]
        public void EsportaScriveIlContenutoInChiaro()
        {
            // piano.txt is encrypted before the form opens, yet the exported copy must match the
            // original sample byte for byte.
            new CryptoAttachment().EncryptFile(Path.Combine(wmdata, "piano.txt"));
            string copia = Path.Combine(wmdata, "esportato.txt");
            using (Form form = Apri())
            {
                Clicca(form, "piano.txt", "richTextBox1");
                Ambiente.Invoca(form, "EsportaAllegato", copia);
                form.Close();
            }
            Assert.Equal(File.ReadAllBytes(Path.Combine(Ambiente.Radice, "stubs", "esempi", "piano.txt")), File.ReadAllBytes(copia));
        }

        [Fact]
        public void ZoomRotazioneRicercaEStampa()
        {
            // un PDF di due pagine
            File.WriteAllText(Path.Combine(wmdata, "emocromo.pdf"), "%PDF-1.4\n3 0 obj << /Type /Page /MediaBox [0 0 595 842] /Contents 4 0 R >> endobj\n"
                + "4 0 obj << >> stream\nBT (Emocromo completo) Tj 0 -20 Td (Valori nella norma) Tj ET\nendstream endobj\n"
                + "5 0 obj << /Type /Page /MediaBox [0 0 595 842] /Contents 6 0 R >> endobj\n6 0 obj << >> stream\nBT (Firmato) Tj ET\nendstream endobj\n%%EOF\n");
            using (Form form = Apri())
            {
                Action<string> premi = nome => Ambiente.Invoca(form, nome, null, EventArgs.Empty);
                Clicca(form, "emocromo.pdf", "pdfRenderer1");
                var pdf = Ambiente.Campo<PdfRenderer>(form, "pdfRenderer1");
                Assert.True(pdf.Zoom > 100f && TestoInVista(pdf));
                Clicca(form, "scan_1002_0.png", "documentViewerMain");
                var viewer = Ambiente.Campo<DocumentViewer>(form, "documentViewerMain");
                var casella = Ambiente.Campo<ToolStripTextBox>(form, "toolStripTextBoxZoom");
                // Actual size followed by one zoom-in step gives 125, so each step adds 25 to 100.
                premi("toolStripButtonActualSize_Click");
                premi("toolStripButtonZoomIn_Click");
                Assert.Equal(125f, viewer.Zoom);
                // Fit to width gives half the client width, for example 300 for a width of 600;
                // fit to page takes the smaller of width / 2 and height / 2.8.
                premi("toolStripButtonLarghezza_Click");
                Assert.Equal(viewer.ClientSize.Width / 2f, viewer.Zoom, 2);
                premi("toolStripButtonFitPage_Click");
                Assert.Equal(Math.Min(viewer.ClientSize.Width / 2f, viewer.ClientSize.Height / 2.8f), viewer.Zoom, 2);
                // Entering 150 applies it; entering "x" is rejected, so the zoom stays at 150 and
                // the box shows 150 again.
                casella.Text = "150";
                Ambiente.Invoca(form, "toolStripTextBoxZoom_KeyDown", null, new KeyEventArgs(Keys.Enter));
                casella.Text = "x";
                Ambiente.Invoca(form, "toolStripTextBoxZoom_KeyDown", null, new KeyEventArgs(Keys.Enter));
                Assert.Equal(150f, viewer.Zoom);
                Assert.Equal("150", casella.Text);
                // One turn clockwise and two anticlockwise leave the view at -90 degrees, reported
                // as 270.
                premi("toolStripButtonRuotaOrario_Click");
                premi("toolStripButtonRuotaAntiorario_Click");
                premi("toolStripButtonRuotaAntiorario_Click");
                Assert.Equal(270, viewer.Rotazione);

                Clicca(form, "emocromo.pdf", "pdfRenderer1");
                var cerca = Ambiente.Campo<TextBox>(form, "textBoxSearchPdf");
                cerca.Text = "NORMA";
                premi("buttonSearchPdf_Click");
                // The search ignores case and highlights the second line of the first page.
                Assert.Equal(1, pdf.RigaEvidenziata);
                casella.Text = "200";
                Ambiente.Invoca(form, "toolStripTextBoxZoom_KeyDown", null, new KeyEventArgs(Keys.Enter));
                premi("toolStripButtonRuotaAntiorario_Click");
                Assert.True(TestoInVista(pdf));
                cerca.Text = "assente";
                premi("buttonSearchPdf_Click");
                Assert.True(Ambiente.Campo<Label>(form, "labelNessunRisultato").Visible);

                // Prints one page into an 850x1100 bitmap with 100-pixel margins, requires at
                // least one pixel drawn in the 300x20 block at the margin corner (300 * 20 = 6000
                // positions), and returns HasMorePages.
                Func<bool> stampa = () =>
                {
                    using (Bitmap pagina = new Bitmap(850, 1100))
                    using (Graphics g = Graphics.FromImage(pagina))
                    {
                        var e = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), new PageSettings());
                        Ambiente.Invoca(form, "printDocument1_PrintPage", null, e);
                        Assert.Contains(Enumerable.Range(0, 6000), i => pagina.GetPixel(100 + i % 300, 100 + i / 300).A > 0);
                        return e.HasMorePages;
                    }
                };
                // BeginPrint restarts page counting: the two-page PDF returns true and then false,
                // and the text file fits on a single page.
                Ambiente.Invoca(form, "printDocument1_BeginPrint", null, new PrintEventArgs());
                Assert.True(stampa());
                Assert.False(stampa());

                Clicca(form, "referto.txt", "richTextBox1");
                Ambiente.Invoca(form, "printDocument1_BeginPrint", null, new PrintEventArgs());
                Assert.False(stampa());

                // Setting the private oldmode field makes PDFs open in ctrlPdfReader, and the
                // rotate button then turns that reader's renderer.
                form.GetType().GetField("oldmode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, true);
                Clicca(form, "emocromo.pdf", "ctrlPdfReader1");
                premi("toolStripButtonRuotaOrario_Click");
                Assert.Equal(90, Ambiente.Campo<ctrlPdfReader>(form, "ctrlPdfReader1").Renderer.Rotazione);
                form.Close();
            }
        }
    }
}
