/*
 * Tests attachment encryption. With no encryption date recorded, startup backs up the attachments
 * to an AES-256 protected zip, encrypts MED1's files in place and records the date. The backup and
 * encryption must already exist when a test's polling via Attendi sees the date set, or a warning
 * form appear. Other tests cover startup without arguments, a forced disk-full run, mode F, and
 * LogicEncryption round trips. Timers close or fill in modal dialogs while Program.CreaForm runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Eu.Dedalus.MilleCommons.Utility;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace GestioneAllegati.Tests
{
    public class CifraturaTests
    {
        private readonly string wmdata;
        /// <summary>
        /// Checks whether files are encrypted and decrypts them for comparison.
        /// </summary>
        private readonly LogicEncryption cript = new LogicEncryption();

        public CifraturaTests()
        {
            wmdata = Ambiente.Ripristina();
        }

        [Fact]
        public void PrimoAvvioFaIlBackupCifraGliAllegatiERegistraLaData()
        {
            // Restores again without the property, so that this start performs the first-start
            // encryption. The folder from the constructor goes unused.
            string main = Ambiente.Ripristina(cifraturaEseguita: false);
            using (Form form = Program.CreaForm(Argomenti()))
            {
                // Attendi polls up to 200 times at 50 ms, about 10 seconds in all.
                Assert.True(Attendi(() => DataCifratura() != ""), "cifratura del primo avvio non terminata");
            }
            string zip = Directory.GetFiles(main, "BackupAllegati_*.zip").Single();
            // The name ends in 8 digits, an underscore and 4 digits.
            Assert.Matches(@"BackupAllegati_\d{8}_\d{4}\.zip$", zip);
            using (ZipFile z = new ZipFile(zip) { Password = "BACKUP-ZIP-PASSWORD" })
            {
                // 69 entries, each protected by the zip itself with AES-256, while its content is
                // plain and not in LogicEncryption's format.
                Assert.Equal(69, (int)z.Count);
                foreach (ZipEntry e in z)
                {
                    Assert.True(e.IsCrypted, e.Name);
                    Assert.Equal(256, e.AESKeySize);
                    Assert.False(cript.IsEncrypted(new MemoryStream(Leggi(z.GetInputStream(e)))), e.Name);
                }
                // The backed-up file must be byte-identical to the sample.
                Assert.Equal(Esempio("referto.txt"), Leggi(z.GetInputStream(z.GetEntry("referto.txt"))));
            }
            AllegatiDiMed1Cifrati(main);
            // il visualizzatore apre la copia in chiaro
            Assert.Equal(Esempio("emocromo.pdf"), File.ReadAllBytes(cript.GetDecryptedTempFile(Path.Combine(main, "emocromo.pdf"))));
        }

        [Fact]
        public void PrimoAvvioSenzaArgomentiCifraDopoLAccesso()
        {
            string main = Ambiente.Ripristina(cifraturaEseguita: false);
            // accesso come MED1, poi la scelta del paziente si annulla
            System.Windows.Forms.Timer dialoghi = new System.Windows.Forms.Timer { Interval = 100 };
            // Every 100 ms, on the UI thread, handles any open modal form. The login dialog gets a
            // user and password and is confirmed; any other modal dialog, such as the patient
            // choice, is closed.
            dialoghi.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f =>
            {
                if (f is frmLogin)
                {
                    ComboBox utenti = Ambiente.Campo<ComboBox>(f, "comboBoxUtenti");
                    // Selects the user by its display text.
                    utenti.SelectedIndex = utenti.Items.Cast<object>().ToList().FindIndex(u => u.ToString() == "Rossi Mario");
                    Ambiente.Campo<TextBox>(f, "textBoxPassword").Text = "segreto";
                    Ambiente.Invoca(f, "buttonOk_Click", null, EventArgs.Empty);
                }
                else
                {
                    f.Close();
                }
            });
            dialoghi.Start();
            using (Form form = Program.CreaForm(new string[0]))
            {
                form.Show();
                // Stopped once the form is shown, so that later dialogs are left alone.
                dialoghi.Stop();
                Assert.True(Attendi(() => DataCifratura() != ""), "cifratura del primo avvio non terminata");
                // No warning may be open after a successful encryption.
                Assert.Null(Avviso());
            }
            Assert.Single(Directory.GetFiles(main, "BackupAllegati_*.zip"));
            AllegatiDiMed1Cifrati(main);
        }

        [Fact]
        public void DecifraturaNonRiuscitaNonDaUnContenuto()
        {
            string f = Path.Combine(wmdata, "referto.txt");
            Assert.True(cript.CriptaESostituisciFile(f));
            byte[] cifrato = File.ReadAllBytes(f);
            // Cuts the last 5 bytes of the encrypted file. Both decrypt calls must then return
            // null instead of partial content.
            File.WriteAllBytes(f, cifrato.Take(cifrato.Length - 5).ToArray());
            Assert.Null(cript.GetDecryptedStream(f));
            Assert.Null(cript.GetDecryptedTempFile(f));
        }

        [Fact]
        public void DiscoPienoAvvisaELasciaFileEProprietaComeErano()
        {
            string main = Ambiente.Ripristina(cifraturaEseguita: false);
            // Property that forces the disk-full path.
            Ambiente.Sql("INSERT INTO proprieta VALUES ('', 'Gestore_Allegati_Cifratura_Force_DiskFull', '1')");
            using (Form form = Program.CreaForm(Argomenti()))
            {
                Form avviso = null;
                Assert.True(Attendi(() => (avviso = Avviso()) != null), "nessun avviso");
                // Reads the message text from the warning's private field before the warning is
                // closed.
                string testo = Ambiente.Campo<string>(avviso, "msgbox_text");
                // Close is posted through BeginInvoke instead of being called directly.
                avviso.BeginInvoke(new Action(avviso.Close));
                Assert.True(Attendi(() => Avviso() == null), "avviso non chiuso");
                Assert.Contains("non è andato a buon fine", testo);
                Assert.Contains("Lo spazio su disco non è sufficiente", testo);
            }
            // After the failure there is no date, no zip, the sample is unchanged and no file is
            // encrypted.
            Assert.Equal("", DataCifratura());
            Assert.Empty(Directory.GetFiles(main, "*.zip"));
            Assert.Equal(Esempio("referto.txt"), File.ReadAllBytes(Path.Combine(main, "referto.txt")));
            Assert.DoesNotContain(Directory.GetFiles(main, "*", SearchOption.AllDirectories), Cifrato);
        }

        [Fact]
        public void CifraturaReversibileRiconoscibileEIdempotente()
        {
            string f = Path.Combine(wmdata, "pressione.png");
            byte[] chiaro = File.ReadAllBytes(f);
            Assert.False(Cifrato(f));
            Assert.True(cript.CriptaESostituisciFile(f));
            Assert.True(Cifrato(f));
            byte[] cifrato = File.ReadAllBytes(f);
            Assert.NotEqual(chiaro, cifrato);
            Assert.Equal(chiaro, Leggi(cript.GetDecryptedStream(f)));

            // Encrypting an already encrypted file must leave its bytes unchanged.
            Assert.True(cript.CriptaESostituisciFile(f));
            Assert.Equal(cifrato, File.ReadAllBytes(f));

            string copia = Path.Combine(wmdata, "copia.png");
            // DecryptFile writes a plain copy. EncryptFile then encrypts that copy in place, and
            // it must decrypt back to the original.
            cript.DecryptFile(f, copia);
            Assert.Equal(chiaro, File.ReadAllBytes(copia));
            cript.EncryptFile(copia);
            Assert.Equal(chiaro, Leggi(cript.GetDecryptedStream(copia)));
        }

        [Fact]
        public void ModalitaFAlPrimoAvvioFaIlBackupInChiaroECifraTuttoUnaVolta()
        {
            string main = Ambiente.Ripristina(cifraturaEseguita: false);
            // With serie_1.txt deleted, the backup holds 68 entries instead of 69.
            File.Delete(Path.Combine(main, "serie_1.txt"));
            // il messaggio finale della modalità F si chiude da solo
            System.Windows.Forms.Timer chiudi = new System.Windows.Forms.Timer { Interval = 100 };
            chiudi.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
            chiudi.Start();
            // With "F" in place of a patient, CreaForm opens no form and returns null once all
            // files have been encrypted.
            Assert.Null(Program.CreaForm(new[] { Ambiente.Hex("MED1"), Ambiente.Hex("segreto"), "F" }));
            chiudi.Stop();
            Assert.NotEqual("", DataCifratura());
            using (ZipFile z = new ZipFile(Directory.GetFiles(main, "BackupAllegati_*.zip").Single()) { Password = "BACKUP-ZIP-PASSWORD" })
            {
                Assert.Equal(68, (int)z.Count);
                foreach (ZipEntry e in z)
                {
                    byte[] chiaro = Leggi(z.GetInputStream(e));
                    Assert.False(cript.IsEncrypted(new MemoryStream(chiaro)), e.Name);
                    // Each entry must equal the decrypted file of the same name under main. Single
                    // fails if that name occurs more than once.
                    Assert.Equal(chiaro, Leggi(cript.GetDecryptedStream(Directory.GetFiles(main, e.Name, SearchOption.AllDirectories).Single())));
                }
            }
            AllegatiDiMed1Cifrati(main);
        }

        private static string[] Argomenti()
        {
            return new[] { Ambiente.Hex("MED1"), Ambiente.Hex("segreto"), "P001" };
        }

        /// <summary>Tutti i file degli allegati di MED1 sono cifrati, quello di MED2 no</summary>
        private void AllegatiDiMed1Cifrati(string main)
        {
            string[] files = Directory.GetFiles(main, "*", SearchOption.AllDirectories).Where(x => !x.EndsWith(".zip")).ToArray();
            // Each file must be encrypted exactly when its name is not bianchi.txt. The comparison
            // of two booleans checks both directions at once.
            Assert.True(files.Length >= 68);
            foreach (string f in files)
            {
                Assert.True(Path.GetFileName(f) != "bianchi.txt" == Cifrato(f), f);
            }
        }

        private bool Cifrato(string f)
        {
            using (FileStream fs = File.OpenRead(f))
            {
                return cript.IsEncrypted(fs);
            }
        }

        private static string DataCifratura()
        {
            // Reads the encryption property, returning an empty string when it is absent. Tests
            // use "" to mean encryption has not run.
            return (string)ManagerProxy.getInstance().PropertiesManager.getResourceForRegion("", "Gestore_Allegati_Cifratura", "");
        }

        private static Form Avviso()
        {
            try
            {
                // Enumerating OpenForms while forms open or close can throw
                // InvalidOperationException. That case is treated as no warning, and polling
                // simply tries again.
                return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Attenzione!");
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        private static bool Attendi(Func<bool> condizione)
        {
            // Checks up to 200 times with 50 ms pauses, then evaluates once more for the result.
            for (int i = 0; i < 200 && !condizione(); i++)
            {
                Thread.Sleep(50);
            }
            return condizione();
        }

        private static byte[] Esempio(string nome)
        {
            return File.ReadAllBytes(Path.Combine(Ambiente.Radice, "stubs", "esempi", nome));
        }

        private static byte[] Leggi(Stream s)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
