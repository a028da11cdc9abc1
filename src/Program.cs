using System;
using System.Windows.Forms;
using Beans;

namespace GestioneAllegati
{
    static class Program
    {
        /// <summary>
        /// Avvio: [USERHEX [PWDHEX [PATIENTID [ROWIDHEX TABELLA] | B yyyyMMdd yyyyMMdd | F]]]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form form = CreaForm(args);
            // A null form means batch mode has already run or access was refused, so no message
            // loop starts.
            if (form != null)
            {
                Application.Run(form);
            }
        }

        /// <summary>
        /// Crea la maschera per gli argomenti; null per la modalità batch (già eseguita) o un accesso rifiutato
        /// </summary>
        internal static Form CreaForm(string[] args)
        {
            if (args.Length == 0)
            {
                return new frmGestioneAllegati();
            }
            LogicLogin login = new LogicLogin();
            // One argument logs in by user alone, two by user and password.
            IUser medico = args.Length == 1 ? login.Accept(args[0]) : login.Accept(args[0], args[1]);
            if (medico == null)
            {
                MessageBox.Show("Accesso non consentito: utente o password non validi", "Millewin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            if (args.Length <= 2)
            {
                return new frmGestioneAllegati(medico);
            }
            // "B" with fewer than five arguments is not batch mode: it falls through and is looked
            // up as a patient id.
            if (args[2] == "B" && args.Length >= 5)
            {
                // Built only for its constructor; the form is never shown.
                new frmGestioneAllegati(medico, args[3], args[4], "B");
                return null;
            }
            if (args[2] == "F")
            {
                new frmGestioneAllegati(medico, (string)null, null, "F");
                return null;
            }
            IPaziente paziente = login.GetPaziente(args[2]);
            // With exactly four arguments the fourth is ignored.
            if (args.Length >= 5)
            {
                return new frmGestioneAllegati(medico, paziente, args[3], args[4]);
            }
            return new frmGestioneAllegati(medico, paziente);
        }
    }
}
