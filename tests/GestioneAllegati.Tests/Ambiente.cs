/*
 * Sets up the shared test environment. Ripristina reloads the schema and the sample data into the
 * test database, fills a new attachment folder with sample files, and removes the registry key
 * that enables the cloud. Sql runs statements through the program's own connection settings. Campo
 * and Invoca read private fields and call private methods by reflection. Parallel test runs are
 * turned off for the whole assembly, because every test uses the same database and registry key.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Npgsql;
using Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GestioneAllegati.Tests
{
    /// <summary>
    /// Database millewin_test con i dati di esempio, cartella degli allegati nuova e registro senza cloud
    /// </summary>
    public static class Ambiente
    {
        /// <summary>
        /// Repository root holding the stubs folder, found once when the class is first used.
        /// </summary>
        public static readonly string Radice = TrovaRadice();

        /// <summary>Ricarica schema e dati di esempio; restituisce il percorso principale degli allegati</summary>
        public static string Ripristina(bool cifraturaEseguita = true)
        {
            // A unique folder per call, so tests never see each other's files. Nothing here
            // deletes it.
            string wmdata = Path.Combine(Path.GetTempPath(), "ga_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(wmdata);
            CopiaCartella(Path.Combine(Radice, "stubs", "esempi"), wmdata);
            // Adds 55 extra text files, serie_1.txt to serie_55.txt, next to the copied samples.
            for (int n = 1; n <= 55; n++)
            {
                File.WriteAllText(Path.Combine(wmdata, "serie_" + n + ".txt"), "Allegato di prova numero " + n + "\n");
            }
            Sql(File.ReadAllText(Path.Combine(Radice, "stubs", "millewin.sql")));
            // @WMDATA@ is replaced so that the sample rows point into the new folder.
            Sql(File.ReadAllText(Path.Combine(Radice, "stubs", "esempio.sql")).Replace("@WMDATA@", wmdata));
            if (cifraturaEseguita)
            {
                // Records the encryption property, so the program treats first-start encryption as
                // already done. Tests pass false to exercise that first start.
                Sql("INSERT INTO proprieta VALUES ('', 'Gestore_Allegati_Cifratura', '01/01/2026')");
            }
            // The false argument means a missing key raises no exception.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Millennium-Dedalus", false);
            return wmdata;
        }

        /// <summary>Esegue SQL sul database di test</summary>
        public static void Sql(string sql)
        {
            DBConnectionParams pars = GenericUtils.GetParamsFromMillePs_dsn(GenericUtils.MilleDbCnnString());
            using (NpgsqlConnection cn = new NpgsqlConnection(pars.ConnectionString))
            {
                cn.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, cn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Valore di un campo privato del form</summary>
        public static T Campo<T>(object o, string nome)
        {
            // Looks up only instance fields declared on the object's runtime type. With a wrong
            // name, GetField returns null and the call throws NullReferenceException.
            return (T)o.GetType().GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Invoca un metodo privato (ad esempio un gestore di evento)</summary>
        public static object Invoca(object o, string nome, params object[] args)
        {
            // Same lookup rules as Campo. Exceptions thrown by the invoked method come wrapped in
            // TargetInvocationException.
            return o.GetType().GetMethod(nome, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        public static string Hex(string s)
        {
            return s.StringToHex();
        }

        private static void CopiaCartella(string da, string a)
        {
            foreach (string dir in Directory.GetDirectories(da, "*", SearchOption.AllDirectories))
            {
                // Replace maps the source prefix to the destination. It would also rewrite any
                // later occurrence of the source string in the path.
                Directory.CreateDirectory(dir.Replace(da, a));
            }
            foreach (string f in Directory.GetFiles(da, "*", SearchOption.AllDirectories))
            {
                File.Copy(f, f.Replace(da, a), true);
            }
        }

        private static string TrovaRadice()
        {
            DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the folder of the test binaries until stubs/millewin.sql is found. If
            // it is never found, Parent becomes null and the loop throws.
            while (!File.Exists(Path.Combine(d.FullName, "stubs", "millewin.sql")))
            {
                d = d.Parent;
            }
            return d.FullName;
        }
    }
}
