// Stand-in for MilleCommons: the properties store (table proprieta) and a top-most message box.
using System.Linq;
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
        /// <summary>Mostra il messaggio sopra le altre finestre</summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (Form top = new Form { TopMost = true, ShowInTaskbar = false, Width = 1, Height = 1, StartPosition = FormStartPosition.CenterScreen })
            {
                top.Show();
                return MessageBox.Show(top, text, caption, buttons, icon);
            }
        }
    }
}
