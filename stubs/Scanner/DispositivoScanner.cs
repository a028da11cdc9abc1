// Stand-in for the document scanner (a device reached through its driver): a plain stand-in that acquires the
// sheets of its feeder as blank pages of the paper size and resolution asked (front and back with duplex).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Scanner
{
    /// <summary>
    /// Scanner con caricatore di fogli
    /// </summary>
    public class DispositivoScanner
    {
        /// <summary>Fogli nel caricatore del dispositivo sostitutivo</summary>
        private const int FogliNelCaricatore = 2;

        /// <summary>
        /// Acquisisce i fogli del caricatore
        /// </summary>
        /// <param name="formato">formato della carta: A3, A4, A5, Letter, Legal (altrimenti A4)</param>
        /// <param name="dpi">risoluzione in punti per pollice</param>
        /// <param name="fronteRetro">vero per acquisire anche il retro di ogni foglio</param>
        /// <returns>le pagine acquisite, nell'ordine</returns>
        public List<Bitmap> Acquisisci(string formato, int dpi, bool fronteRetro)
        {
            SizeF mm = DimensioniMm(formato);
            int larghezza = (int)Math.Round(mm.Width / 25.4 * dpi);
            int altezza = (int)Math.Round(mm.Height / 25.4 * dpi);
            List<Bitmap> pagine = new List<Bitmap>();
            for (int i = 0; i < FogliNelCaricatore * (fronteRetro ? 2 : 1); i++)
            {
                Bitmap pagina = new Bitmap(larghezza, altezza);
                pagina.SetResolution(dpi, dpi);
                using (Graphics g = Graphics.FromImage(pagina))
                {
                    g.Clear(Color.White);
                }
                pagine.Add(pagina);
            }
            return pagine;
        }

        private static SizeF DimensioniMm(string formato)
        {
            switch ((formato ?? "").ToUpperInvariant())
            {
                case "A3": return new SizeF(297, 420);
                case "A5": return new SizeF(148, 210);
                case "LETTER": return new SizeF(215.9f, 279.4f);
                case "LEGAL": return new SizeF(215.9f, 355.6f);
                default: return new SizeF(210, 297);
            }
        }
    }
}
