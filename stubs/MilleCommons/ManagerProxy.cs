// Stand-in for MilleCommons: the properties store (table proprieta) and a top-most message box.
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Eu.Dedalus.MilleCommons.Beans.Models;
using Utility;

namespace Eu.Dedalus.MilleCommons.Utility
{
    /// <summary>Accesso ai gestori di MilleCommons</summary>
    public class ManagerProxy
    {
        private static readonly ManagerProxy instance = new ManagerProxy();

        /// <summary>Istanza unica</summary>
        public static ManagerProxy getInstance() { return instance; }

        /// <summary>Proprietà di Millewin, sul database di MilleDbCnnString</summary>
        public PropertiesManager PropertiesManager { get; private set; }

        private ManagerProxy()
        {
            PropertiesManager = new PropertiesManager(GenericUtils.GetParamsFromMillePs_dsn(GenericUtils.MilleDbCnnString()));
        }
    }

    /// <summary>Proprietà per regione e chiave, nella tabella proprieta</summary>
    public class PropertiesManager
    {
        private readonly DBConnectionParams pars;

        internal PropertiesManager(DBConnectionParams pars) { this.pars = pars; }

        /// <summary>Valore della proprietà, o defaultValue se non c'è</summary>
        public object getResourceForRegion(string region, string key, string defaultValue)
        {
            Proprieta p = MilleBridge.Db.Query(pars, "SELECT * FROM proprieta WHERE regione = @p0 AND chiave = @p1",
                rd => new Proprieta { Regione = MilleBridge.Db.Str(rd, "regione"), Chiave = MilleBridge.Db.Str(rd, "chiave"), Valore = MilleBridge.Db.Str(rd, "valore") }, region, key).FirstOrDefault();
            return p == null ? defaultValue : p.Valore;
        }

        /// <summary>Scrive (o sostituisce) il valore della proprietà</summary>
        public void setResourceForRegion(string region, string key, string descrizione, string value)
        {
            MilleBridge.Db.Execute(pars, "INSERT INTO proprieta (regione, chiave, valore) VALUES (@p0, @p1, @p2) ON CONFLICT (regione, chiave) DO UPDATE SET valore = EXCLUDED.valore", region, key, value);
        }
    }
}

namespace Eu.Dedalus.MilleCommons.Beans.Models
{
    /// <summary>Una proprietà della tabella proprieta</summary>
    public class Proprieta
    {
        public string Regione { get; set; }
        public string Chiave { get; set; }
        public string Valore { get; set; }
    }
}

namespace Utility
{
    /// <summary>MessageBox sempre in primo piano, utilizzabile anche da thread secondari</summary>
    public static class TopMostMessageBox
    {
        /// <summary>Attesa massima (ms) che un altro thread mostri le finestre del programma</summary>
        private const int AttesaFinestre = 5000;

        /// <summary>
        /// Mostra il messaggio sopra le altre finestre e ne restituisce la risposta. Con Mono le finestre di due thread
        /// si bloccano a vicenda (una finestra modale disabilita quelle dell'altro thread) o lo mandano in crash: se un altro
        /// thread mostra le finestre del programma (un thread senza ciclo di messaggi lo attende per qualche secondo),
        /// il messaggio si mostra su quel thread, non modale, e il chiamante ne attende la risposta; altrimenti sul chiamante.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Form finestra = FinestraDiUnAltroThread(Application.MessageLoop ? 0 : AttesaFinestre);
            if (finestra == null)
            {
                return MessageBox.Show(text, caption, buttons, icon);
            }
            DialogResult risposta = DialogResult.None;
            using (ManualResetEvent chiuso = new ManualResetEvent(false))
            {
                finestra.BeginInvoke(new Action(() =>
                {
                    Form box = new Form
                    {
                        Text = caption, TopMost = true, ShowInTaskbar = false, MinimizeBox = false, MaximizeBox = false,
                        FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(480, 220)
                    };
                    FlowLayoutPanel bottoni = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
                    foreach (Match m in Regex.Matches(buttons.ToString(), "OK|[A-Z][a-z]+"))
                    {
                        Button b = new Button { Text = m.Value };
                        b.Click += (s, e) => { risposta = (DialogResult)Enum.Parse(typeof(DialogResult), b.Text); box.Close(); };
                        bottoni.Controls.Add(b);
                    }
                    box.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(12) });
                    box.Controls.Add(bottoni);
                    box.FormClosed += (s, e) => chiuso.Set();
                    box.Show();
                }));
                chiuso.WaitOne();
            }
            return risposta;
        }

        /// <summary>Una finestra visibile di un altro thread, attesa fino a millisecondi; null se non c'è</summary>
        private static Form FinestraDiUnAltroThread(int millisecondi)
        {
            for (int attesa = 0; ; attesa += 100)
            {
                lock (Application.OpenForms)
                {
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.InvokeRequired && x.Visible);
                    if (f != null || attesa >= millisecondi)
                    {
                        return f;
                    }
                }
                Thread.Sleep(100);
            }
        }
    }
}
