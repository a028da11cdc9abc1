/*
 * Tests adding and linking attachments through the program's main form, reaching its private
 * fields and handlers by reflection through Ambiente. The constructor restores the database and a
 * new attachment folder before each test. Apri builds the form for a doctor and a patient. Scegli
 * fills in and confirms the link dialog, Aggiungi hands files to the form's add component, and
 * Lista reloads the list and reads back the attachments shown as controls. The cloud tests also
 * write registry values, then check the cloud copies after adding, linking and deleting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Beans;
using Beans.Implementation;
using GestioneAllegati.Tipi;
using Microsoft.Win32;
using Xunit;

namespace GestioneAllegati.Tests
{
    public class AggiuntaTests
    {
        /// <summary>
        /// Attachment root folder returned by Ambiente.Ripristina. xUnit builds one instance per
        /// test, so each test has its own folder.
        /// </summary>
        private readonly string wmdata;

        public AggiuntaTests()
        {
            wmdata = Ambiente.Ripristina();
        }

        private static Form Apri()
        {
            // The user and password are hex-encoded with Ambiente.Hex. The patient id is passed in
            // clear.
            Form form = Program.CreaForm(new[] { Ambiente.Hex("MED1"), Ambiente.Hex("segreto"), "P001" });
            form.Show();
            return form;
        }

        // frmLinkAllegato come la usa l'utente: tipo, "Seleziona" sulla riga con quell'id, "Fine"
        private static frmLinkAllegato Scegli(Form form, string radio, string id, string nota = null)
        {
            // The dialog is built on the form's own reading logic, so it sees the same database
            // rows as the form.
            frmLinkAllegato frm = new frmLinkAllegato(Ambiente.Campo<LogicLettura>(form, "letturaDaDbLogica"), new IdMw("P001"));
            Ambiente.Campo<RadioButton>(frm, radio).Checked = true;
            if (id != null)
            {
                // Picks the data-bound item whose Id property equals the requested id. First
                // throws if no row has that id, so a missing sample row fails the test here rather
                // than later.
                object riga = ((IEnumerable)Ambiente.Campo<DataGridView>(frm, "dataGridView1").DataSource).Cast<object>()
                    .First(o => (string)o.GetType().GetProperty("Id").GetValue(o) == id);
                // Selects that row the way the "Seleziona" button would.
                Ambiente.Invoca(frm, "SetReturnValue", riga);
            }
            frm.NotaAllegato = nota;
            // Runs the "Fine" handler. The assertion below stops the test if the dialog refuses to
            // close with OK.
            Ambiente.Invoca(frm, "buttonAvanti_Click", null, EventArgs.Empty);
            Assert.Equal(DialogResult.OK, frm.DialogResult);
            return frm;
        }

        private static bool Aggiungi(Form form, frmLinkAllegato frm, List<string> files, TipoAllegato tipo = TipoAllegato.allegato)
        {
            // Calls the private Aggiungi of the form's add component with the dialog, the files
            // and the type. It returns whether the add succeeded.
            return (bool)Ambiente.Invoca(Ambiente.Campo<IdeAggiuntaAllegati>(form, "formsAggiunta"), "Aggiungi", frm, files, tipo);
        }

        private static List<ExtendedAttachment> Lista(Form form)
        {
            // Reloads first, so the result reflects database changes made since the previous call.
            // Attachments are read from the panel's ICtrlFile controls, in panel order.
            Ambiente.Invoca(form, "RicaricaListaAllegati");
            return Ambiente.Campo<FlowLayoutPanel>(form, "flowLayoutPanelAllegati").Controls.OfType<ICtrlFile>().Select(c => c.Allegato).ToList();
        }

        private static string Nome(ExtendedAttachment e)
        {
            return e.AllegatoOriginario.NomeFile;
        }

        private static List<string> FileDiProva(string nome, string testo)
        {
            // A fixed name in the shared temp folder, so a file left by an earlier run is
            // overwritten.
            string f = Path.Combine(Path.GetTempPath(), nome);
            File.WriteAllText(f, testo);
            return new List<string> { f };
        }

        [Fact]
        public void FileAggiuntoCifratoCollegatoEConNota()
        {
            // Adds exam A2 for patient P001 so that the dialog can offer it.
            Ambiente.Sql("INSERT INTO cart_accert VALUES ('A2', 'P001', '2026-07-01 09:00', 'Glicemia')");
            using (Form form = Apri())
            {
                Assert.True(Aggiungi(form, Scegli(form, "radioButtonAccertamento", "A2", "A digiuno"), FileDiProva("glicemia.txt", "90 mg/dl")));
                // The stored copy is named after the original plus an underscore. Single fails if
                // there is no such attachment or more than one.
                ExtendedAttachment ext = Lista(form).Single(e => Nome(e).StartsWith("glicemia_"));
                Assert.Equal("A2", ext.AccRelativo.Id);
                Assert.Equal("A digiuno", Ambiente.Campo<LogicLettura>(form, "letturaDaDbLogica").CaricaNota(ext.AllegatoOriginario));
                // The copy lies directly in the attachment root. It must be encrypted on disk and
                // still decrypt to the text that was written.
                string copia = Path.Combine(wmdata, Nome(ext));
                LogicEncryption cript = new LogicEncryption();
                using (FileStream fs = File.OpenRead(copia)) Assert.True(cript.IsEncrypted(fs));
                Assert.Equal("90 mg/dl", File.ReadAllText(cript.GetDecryptedTempFile(copia)));
            }
        }

        [Fact]
        public void ScansioneAggiuntaComeFascicoloDiPagine()
        {
            using (Form form = Apri())
            {
                // AcquisisciPagine returns the paths of the acquired page images. The width check
                // ties them to the scan options of MED1.
                List<string> pagine = (List<string>)Ambiente.Invoca(Ambiente.Campo<IdeAggiuntaAllegati>(form, "formsAggiunta"), "AcquisisciPagine");
                using (Image img = Image.FromFile(pagine[0])) Assert.Equal(827, img.Width); // A4 a 100 dpi, le opzioni di MED1
                Assert.True(Aggiungi(form, Scegli(form, "radioButtonAllegato", null, "Lettera"), pagine, TipoAllegato.immagine));
                List<Allegato> scan = Lista(form).Where(e => Nome(e).StartsWith("scansione_")).Select(e => e.AllegatoOriginario).ToList();
                // Both pages share one Id. Page 0 carries the typed note, and page 1 has that Id
                // itself as its annotation.
                Assert.Equal(new[] { "0 " + scan[0].Id + " Lettera", "1 " + scan[0].Id + " " + scan[0].Id }, scan.Select(a => a.Pagina + " " + a.Id + " " + a.Annotazione));
                // Removes the folder that holds the acquired pages.
                Directory.Delete(Path.GetDirectoryName(pagine[0]), true);
            }
        }

        [Fact]
        public void CollegamentoACiascunTipoDiElemento()
        {
            // Each key holds a radio button suffix and an id. Each value reads back, from the
            // reloaded attachment, what must equal that id. For a plain attachment, Riferimento
            // and Pagina are concatenated and must read "0".
            var casi = new Dictionary<string, Func<ExtendedAttachment, string>>
            {
                { "Accertamento A1", e => e.AccRelativo.Id },
                { "Certificato C1", e => e.CertificatoRelativo.Id },
                { "Problema D1", e => e.ProblemaRelativo.Id },
                { "Piano T1", e => e.PianoTerapeuticoRelativo.Id },
                { "Concessioni K1", e => e.ConcessioneRelativa.Id },
                { "AllegatoEsistente 1002", e => e.IdFascicolo },
                { "Allegato 0", e => e.AllegatoOriginario.Riferimento + e.AllegatoOriginario.Pagina }
            };
            using (Form form = Apri())
            {
                object ide = Ambiente.Campo<IdeAggiuntaAllegati>(form, "formsAggiunta");
                foreach (var caso in casi)
                {
                    // k[0] completes the radio button name. k[1] is the row to select, and "0"
                    // passes null so that no row is selected.
                    string[] k = caso.Key.Split(' ');
                    // Looked up again on every round, because Lista rebuilds the controls and
                    // their attachments after each change.
                    Allegato lettera = Lista(form).Single(e => Nome(e) == "lettera.html").AllegatoOriginario;
                    Assert.True((bool)Ambiente.Invoca(ide, "Collega", Scegli(form, "radioButton" + k[0], k[1] == "0" ? null : k[1]), lettera));
                    Assert.Equal(k[1], caso.Value(Lista(form).Single(e => Nome(e) == "lettera.html")));
                }
                // la prima pagina di un fascicolo porta con sé le altre, in coda a quelle dell'elemento
                Allegato scan = Lista(form).Single(e => Nome(e) == "scan_1002_0.png").AllegatoOriginario;
                // Links the first page of bundle 1002 to exam A1.
                Assert.True((bool)Ambiente.Invoca(ide, "Collega", Scegli(form, "radioButtonAccertamento", "A1"), scan));
                // The three pages must follow the attachment A1 already had, each annotated with
                // the exam id.
                Assert.Equal(new[] { "emocromo.pdf Esito emocromo", "scan_1002_0.png A1", "scan_1002_1.png A1", "scan_1002_2.png A1" },
                    Lista(form).Where(e => e.AccRelativo != null).Select(e => Nome(e) + " " + e.AllegatoOriginario.Annotazione));
            }
        }

        [Fact]
        public void NotaSalvataSullaPrimaPaginaDelFascicolo()
        {
            using (Form form = Apri())
            {
                // Fills the panel, so that the page control can be found in it.
                Lista(form);
                ICtrlFile pagina3 = Ambiente.Campo<FlowLayoutPanel>(form, "flowLayoutPanelAllegati").Controls.OfType<ICtrlFile>().Single(c => Nome(c.Allegato) == "scan_1002_2.png");
                // Sets the private field as if page 3 were on screen, so that the save handler
                // acts on that page.
                typeof(frmGestioneAllegati).GetField("ctrlAllegatoVisualizzato", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, pagina3);
                Ambiente.Campo<TextBox>(form, "textBoxNota").Text = "Ecografia rivista";
                Ambiente.Invoca(form, "buttonSalvaNota_Click", null, EventArgs.Empty);
                // Every page of the bundle must read back the note, not just the page that was on
                // screen.
                foreach (ExtendedAttachment e in Lista(form).Where(e => Nome(e).StartsWith("scan_1002_")))
                {
                    Assert.Equal("Ecografia rivista", Ambiente.Campo<LogicLettura>(form, "letturaDaDbLogica").CaricaNota(e.AllegatoOriginario));
                }
            }
        }

        /// <summary>Cloud attivo su una cartella, con lo spazio di MED1 già creato; restituisce la cartella</summary>
        private string AttivaCloud()
        {
            // The cloud is a folder inside the attachment root. The subfolder is the
            // already-created space the summary refers to.
            string cloud = Path.Combine(wmdata, "cloud");
            Directory.CreateDirectory(Path.Combine(cloud, "RSSMRA70A01H501U"));
            // The values go under HKLM. Ambiente.Ripristina deletes this key on the next restore,
            // so they do not carry over to the next test.
            RegistryKey rk = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Millennium-Dedalus");
            rk.SetValue("CLOUD_ATTACH_Enabled", "true");
            rk.SetValue("CLOUD_SrvUrl", cloud);
            rk.Close();
            return cloud;
        }

        [Fact]
        public void CollegamentoEPaginaAggiuntaAggiornanoLaCopiaSulCloud()
        {
            AttivaCloud();
            using (Form form = Apri())
            {
                // Finds the cloud document whose Testo equals the Testo of the listed attachment
                // with that name prefix. Both Single calls fail on zero matches or on several.
                Func<string, Allegato> documento = nome => Ambiente.Campo<LogicCloud>(form, "cloudLogica").GetAllDocumentsForPatient()
                    .Single(d => d.Testo == Lista(form).Single(e => Nome(e).StartsWith(nome)).AllegatoOriginario.Testo);
                Assert.True(Aggiungi(form, Scegli(form, "radioButtonAllegato", null, "Eco"), FileDiProva("eco.txt", "eco")));
                Assert.Equal("Eco", documento("eco_").Annotazione);
                Allegato eco = Lista(form).Single(e => Nome(e).StartsWith("eco_")).AllegatoOriginario;
                Assert.True((bool)Ambiente.Invoca(Ambiente.Campo<IdeAggiuntaAllegati>(form, "formsAggiunta"), "Collega", Scegli(form, "radioButtonAccertamento", "A1"), eco));
                // After linking, the cloud copy takes its title and annotation from the exam.
                Assert.Equal("Accertamento: Emocromo completo", documento("eco_").Titolo);
                Assert.Equal("Esito emocromo", documento("eco_").Annotazione);
                // una pagina aggiunta al fascicolo di A1 ha sul cloud la nota del fascicolo, non quella scritta
                Assert.True(Aggiungi(form, Scegli(form, "radioButtonAccertamento", "A1", "Ignorata"), FileDiProva("emo2.txt", "emo")));
                Assert.Equal("Esito emocromo", documento("emo2_").Annotazione);
            }
        }

        [Fact]
        public void EliminazioneDiRigaFileECopiaSulCloud()
        {
            string cloud = AttivaCloud();
            using (Form form = Apri())
            {
                Assert.True(Aggiungi(form, Scegli(form, "radioButtonAllegato", null), FileDiProva("eco.txt", "eco")));
                Func<ExtendedAttachment, bool> scelti = e => Nome(e).StartsWith("eco_") || Nome(e) == "referto.txt";
                List<ExtendedAttachment> sel = Lista(form).Where(scelti).ToList();
                Allegato eco = sel.Single(e => Nome(e).StartsWith("eco_")).AllegatoOriginario;
                // The cloud copy is a directory named after the attachment's Testo, somewhere
                // below the cloud folder.
                Assert.Single(Directory.GetDirectories(cloud, eco.Testo, SearchOption.AllDirectories));
                // Deletes both rows in one call. The cloud logic is passed so that the cloud
                // copies go too.
                Assert.True(Ambiente.Campo<LogicAggiunta>(form, "aggiuntaFileLogica").EliminaAllegati(sel, Ambiente.Campo<LogicCloud>(form, "cloudLogica")));
                Assert.Empty(Directory.GetDirectories(cloud, eco.Testo, SearchOption.AllDirectories));
                Assert.False(File.Exists(eco.FullPathName));
                // referto.txt è anche il file di 1003: la riga 1001 va via, il file resta
                Assert.True(File.Exists(Path.Combine(wmdata, "referto.txt")));
                Assert.Equal(new[] { "1003" }, Lista(form).Where(scelti).Select(e => e.AllegatoOriginario.Id));
            }
        }
    }
}
