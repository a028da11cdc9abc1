/*
 * Holds one user's scan settings as plain settable properties. Dpi, Color, Dim and Size are
 * strings and Retro is an int, with no validation and no defaults beyond null and 0.
 * ScanningFormat, declared alongside, names the two output formats jpg and pdf.
 */
namespace GestioneAllegati.Tipi
{
    public enum ScanningFormat { jpg, pdf }

    public class ScanProperties
    {
        private string userid;
        private string dpi;
        private string color;
        private string dim;
        private int retro;
        private string size;

        public string Userid
        {
            get { return userid; }
            set { userid = value; }
        }

        public string Dpi
        {
            get { return dpi; }
            set { dpi = value; }
        }

        public string Color
        {
            get { return color; }
            set { color = value; }
        }

        public string Dim
        {
            get { return dim; }
            set { dim = value; }
        }

        public int Retro
        {
            get { return retro; }
            set { retro = value; }
        }
        public string Size
        {
            get { return size; }
            set { size = value; }
        }
    }
}
