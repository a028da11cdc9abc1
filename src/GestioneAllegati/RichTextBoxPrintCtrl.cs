using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace GestioneAllegati
{
    /// <summary>
    /// RichTextBox che sa stampare il proprio testo, una pagina alla volta
    /// </summary>
    public class RichTextBoxPrintCtrl : RichTextBox
    {
        /// <summary>
        /// Stampa nella pagina il testo a partire da charFrom fino a charTo
        /// </summary>
        /// <returns>l'indice del primo carattere non stampato</returns>
        public int Print(int charFrom, int charTo, PrintPageEventArgs e)
        {
            // charTo is exclusive. Substring throws unless 0 <= charFrom <= charTo <= Text.Length.
            string testo = Text.Substring(charFrom, charTo - charFrom);
            RectangleF area = e.MarginBounds;
            int caratteri, righe;
            using (StringFormat formato = new StringFormat(StringFormat.GenericTypographic) { Trimming = StringTrimming.Word })
            {
                // MeasureString reports how many characters fit in the margins with word trimming,
                // and only those are drawn. For example, if 1200 fit from 0, the method returns
                // 1200 for the next page's charFrom.
                e.Graphics.MeasureString(testo, Font, area.Size, formato, out caratteri, out righe);
                e.Graphics.DrawString(testo.Substring(0, caratteri), Font, Brushes.Black, area, formato);
            }
            return charFrom + caratteri;
        }
    }
}
