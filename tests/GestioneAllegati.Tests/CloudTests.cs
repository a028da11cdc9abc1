/*
 * Exercises the cloud attachment feature end to end through the patient attachments form. Each
 * test gets a freshly restored data folder and a new temporary directory, which the constructor
 * writes into the local-machine registry as the cloud server with "store" as its prefix. Helpers
 * log the doctor in, build a LogicCloud with that doctor as both logged-in user and owner, open
 * the form, mark tiles as selected and then call private handlers by name through Ambiente.Invoca.
 * InviatiDi reads the allegati table back and gives the ids of the doctor's rows with a non-empty
 * Testo, which the tests use as the record of what was sent. Most tests call CreateMetadata before
 * opening the form so that the doctor's cloud space already exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Beans;
using GestioneAllegati.Tipi;
using Microsoft.Win32;
using MilleBridge.Adapter;
using Utility;
using Xunit;

namespace GestioneAllegati.Tests
{
    public class CloudTests
    {
        /// <summary>
        /// Folder returned by Ambiente.Ripristina; the tests read, overwrite and check attachment
        /// files here.
        /// </summary>
        private readonly string wmdata;
        /// <summary>
        /// Full path of the "store" folder inside the server folder, the same name written as
        /// CLOUD_PrefixUrl; one test creates a doctor's space as a subfolder here and inspects its
        /// files.
        /// </summary>
        private readonly string store;

        public CloudTests()
        {
            wmdata = Ambiente.Ripristina();
            // The "N" format gives 32 hex digits with no dashes, so each test instance gets its
            // own server folder and never sees files uploaded by another test.
            string srv = Path.Combine(Path.GetTempPath(), "ga_cloud_" + Guid.NewGuid().ToString("N"));
            store = Directory.CreateDirectory(Path.Combine(srv, "store")).FullName;
            // CreateSubKey opens the key if it already exists, so the three values are overwritten
            // on every run; they are stored as strings, including the "true" flag.
            RegistryKey rk = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Millennium-Dedalus");
            rk.SetValue("CLOUD_ATTACH_Enabled", "true");
            rk.SetValue("CLOUD_SrvUrl", srv);
            rk.SetValue("CLOUD_PrefixUrl", "store");
            rk.Close();
        }

        /// <summary>
        /// Static, so it is built once and shared by every test and helper in this class.
        /// </summary>
        private static readonly DBConnectionParams Pars = GenericUtils.GetParamsFromMillePs_dsn(GenericUtils.MilleDbCnnString());
        /// <summary>
        /// The first two elements are the login arguments for Accept; the third is the patient code
        /// the form opens on.
        /// </summary>
        private static readonly string[] ArgsP001 = { Ambiente.Hex("MED1"), Ambiente.Hex("segreto"), "P001" };

        private static IUser Medico()
        {
            // Each call performs a new login, so the cloud object and the form get separate IUser
            // instances.
            return new LogicLogin().Accept(ArgsP001[0], ArgsP001[1]);
        }

        private static LogicCloud Cloud()
        {
            // Both the logged-in doctor and the owner are set before the object is returned, so
            // callers can use it at once.
            LogicCloud cloud = new LogicCloud(Pars, new LogicImpostazioni(Pars));
            cloud.SetMedicoLoggato(Medico());
            cloud.setMedicoTitolare(Medico());
            return cloud;
        }

        private static Form FormP001()
        {
            // Show is called because Control.Visible reads false while the parent form is not on
            // screen, and some tests assert on Visible.
            Form form = Program.CreaForm(ArgsP001);
            form.Show();
            return form;
        }

        private static List<ctrlSingleFile> Riquadri(Form form)
        {
            // OfType keeps only file tiles and skips any other control in the panel.
            return Ambiente.Campo<FlowLayoutPanel>(form, "flowLayoutPanelAllegati").Controls.OfType<ctrlSingleFile>().ToList();
        }

        private static ctrlSingleFile Referto(Form form)
        {
            // Single throws when there are zero or several tiles named referto.txt, so the test
            // fails instead of picking one.
            return Riquadri(form).Single(r => r.Allegato.AllegatoOriginario.NomeFile == "referto.txt");
        }

        private static List<string> InviatiDi(string medico)
        {
            // Null is passed for every filter except the doctor. Duplicates are kept and sorted,
            // so three pages of one file show up as "1002" three times.
            return new AllegatiAdapter(Pars).GetAllegati(null, medico, null, null).Where(a => !string.IsNullOrEmpty(a.Testo)).Select(a => a.Id).OrderBy(i => i).ToList();
        }

        private static void Clic(Form form, string gestore, params ctrlSingleFile[] selezionati)
        {
            // Tiles are selected before the handler runs because the handlers work on the current
            // selection; sender is null.
            Array.ForEach(selezionati, r => r.Selezionato = true);
            Ambiente.Invoca(form, gestore, null, EventArgs.Empty);
        }

        [Fact]
        public void CaricaVisualizzaEScaricaDalCloud()
        {
            Cloud().CreateMetadata(Medico(), true);
            string file = Path.Combine(wmdata, "referto.txt");
            byte[] originale = File.ReadAllBytes(file);
            using (Form form = FormP001())
            {
                // The title shows the cloud space of the logged-in doctor, and the toolbar label
                // shows the space used.
                Assert.Contains("[SPAZIO CLOUD: Rossi Mario]", form.Text);
                Assert.Contains("MB occupati", Ambiente.Campo<ToolStripLabel>(form, "toolStripLabelCloud").Text);

                // Uploading only referto.txt must record id 1001 as sent and put the "Sul cloud"
                // label on that tile.
                Clic(form, "buttonUpload_Click", Referto(form));
                Assert.Equal(new[] { "1001" }, InviatiDi("MED1"));
                Assert.Equal("Sul cloud", Ambiente.Campo<Label>(Referto(form), "labelCloud").Text);

                // Switching to the cloud view fills the panel with the uploaded documents, here
                // exactly one.
                Clic(form, "buttonVisualizzazioneCloud_Click");
                ctrlSingleFile doc = Assert.Single(Riquadri(form));
                Ambiente.Invoca(form, "ctrlAllegato_ReadAllegato", doc, EventArgs.Empty);
                // Line breaks are removed from both sides before comparing, so only the characters
                // must match.
                Assert.Equal(System.Text.Encoding.UTF8.GetString(originale).Replace("\n", ""), Ambiente.Campo<RichTextBoxPrintCtrl>(form, "richTextBox1").Text.Replace("\n", ""));

                // Overwriting the local file shows that the download restores it from the cloud.
                // The downloaded file is then decrypted with LogicEncryption and compared byte for
                // byte with the original.
                File.WriteAllText(file, "perso");
                Clic(form, "buttonDownload_Click", doc);
                Assert.Equal(originale, ((MemoryStream)new LogicEncryption().GetDecryptedStream(file)).ToArray());
            }
        }

        [Fact]
        public void EliminaSoloDalCloudEFiltri()
        {
            Cloud().CreateMetadata(Medico(), true);
            using (Form form = FormP001())
            {
                // Tile count before any filter. The "uploaded" filter must then leave only
                // referto.txt, and "not on cloud" must leave one tile fewer than this count.
                int tutti = Riquadri(form).Count;
                Clic(form, "buttonUpload_Click", Referto(form));
                Ambiente.Campo<RadioButton>(form, "radioButtonUploaded").Checked = true;
                Assert.Equal("referto.txt", Assert.Single(Riquadri(form)).Allegato.AllegatoOriginario.NomeFile);
                Ambiente.Campo<RadioButton>(form, "radioButtonNoCloud").Checked = true;
                Assert.Equal(tutti - 1, Riquadri(form).Count);

                // The "all" filter is restored first so Referto can find the tile again.
                Ambiente.Campo<RadioButton>(form, "radioButtonTuttiCloud").Checked = true;
                // Deleting from the cloud only must clear the sent record, the tile label and the
                // cloud list for the patient, while the local file stays in place.
                Clic(form, "buttonCancellaSoloCloud_Click", Referto(form));
                Assert.Empty(InviatiDi("MED1"));
                Assert.Equal("", Ambiente.Campo<Label>(Referto(form), "labelCloud").Text);
                Assert.Empty(Ambiente.Campo<LogicCloud>(form, "cloudLogica").GetAllDocumentsForPatient());
                Assert.True(File.Exists(Path.Combine(wmdata, "referto.txt")));
            }
        }

        [Fact]
        public void InviaTuttiGliAllegatiDelMedico()
        {
            // Rows of P002 and P003 are removed first, so the counts below cover only the
            // remaining rows.
            Ambiente.Sql("DELETE FROM allegati WHERE codice_paziente IN ('P002', 'P003')");
            Cloud().CreateMetadata(Medico(), true);
            using (Form form = FormP001())
            {
                // Send-all runs with no tiles selected, yet every tile must end up labelled as on
                // the cloud.
                Clic(form, "toolStripButtonInviaTuttiCloud_Click");
                Assert.All(Riquadri(form), r => Assert.Equal("Sul cloud", Ambiente.Campo<Label>(r, "labelCloud").Text));
                Assert.Equal(67, InviatiDi("MED1").Count);
                Assert.Equal(12, Ambiente.Campo<LogicCloud>(form, "cloudLogica").GetAllDocumentsForPatient().Count);
            }
        }

        [Fact]
        public void InviaTuttiDaUnPazienteDiUnAltroMedicoVaNelloSpazioDelMedico()
        {
            Ambiente.Sql("DELETE FROM allegati WHERE codice_paziente IN ('P002', 'P003')");
            Cloud().CreateMetadata(Medico(), true);
            // The other doctor's space is created in advance so the test can prove that send-all
            // puts nothing in it.
            string spazioMed2 = Directory.CreateDirectory(Path.Combine(store, "BNCNNA75B41F205X")).FullName;
            // Opens patient P004 while logged in as MED1. Send-all still goes to MED1's space; a
            // normal upload of every tile afterwards lands in the other folder as a single
            // "contenuto" file.
            using (Form form = Program.CreaForm(new[] { ArgsP001[0], ArgsP001[1], "P004" }))
            {
                form.Show();
                Clic(form, "toolStripButtonInviaTuttiCloud_Click");
                Assert.Equal(67, InviatiDi("MED1").Count);
                Assert.Empty(Directory.GetFiles(spazioMed2, "*", SearchOption.AllDirectories));
                // poi la finestra è di nuovo sullo spazio di MED2, titolare di P004
                Clic(form, "buttonUpload_Click", Riquadri(form).ToArray());
                Assert.Single(Directory.GetFiles(spazioMed2, "contenuto", SearchOption.AllDirectories));
            }
            LogicCloud cloud = Cloud();
            cloud.SetPatient(new LogicLogin().GetPaziente("P005"), true);
            // A new LogicCloud set on patient P005 shows that send-all also covered that patient.
            Assert.Equal(55, cloud.GetAllDocumentsForPatient().Count);
        }

        [Fact]
        public void BatchBInviaGliAllegatiDellIntervallo()
        {
            Cloud().CreateMetadata(Medico(), true);
            // The form is not shown here; its own cloudLogica field is configured the way a batch
            // run would, including SetUserFolder(true).
            using (Form form = Program.CreaForm(ArgsP001))
            {
                LogicCloud cloud = Ambiente.Campo<LogicCloud>(form, "cloudLogica");
                cloud.SetMedicoLoggato(Medico());
                cloud.setMedicoTitolare(Medico());
                cloud.SetUserFolder(true);

                // The first interval finds 5 attachments and sends all of them, page rows of 1002
                // included; the second finds 2 and does not send them all, so the sent count stays
                // at 5.
                Assert.True(InviaIntervallo(form, cloud, "20260505", "20260510", 5));
                Assert.Equal(new[] { "1001", "1002", "1002", "1002", "1003" }, InviatiDi("MED1"));
                // P002 ha privacy di livello 1, P003 non ha codice fiscale
                Assert.False(InviaIntervallo(form, cloud, "20260511", "20260531", 2));
                Assert.Equal(5, InviatiDi("MED1").Count);
            }
        }

        // come la modalità batch B: vero se sono stati inviati tutti gli allegati dell'intervallo
        private static bool InviaIntervallo(Form form, LogicCloud cloud, string da, string a, int attesi)
        {
            // TrovaAllegati takes the two interval bounds as eight-digit strings and returns the
            // attachments found.
            List<ExtendedAttachment> allegati = (List<ExtendedAttachment>)Ambiente.Invoca(form, "TrovaAllegati", da, a);
            Assert.Equal(attesi, allegati.Count);
            // The fourth argument starts at 0 and is read back after the call as the number of
            // attachments sent.
            object[] args = { allegati, cloud, "", 0 };
            bool ok = (bool)Ambiente.Invoca(form, "UploadMassivoAllegati", args);
            // True only when the method reports success and the sent count equals the number
            // found; for example 5 found and 5 sent gives true.
            return ok && (int)args[3] == allegati.Count;
        }

        [Fact]
        public void PrimoCollegamentoERegoleDelCloud()
        {
            LogicCloud cloud = Cloud();
            // Before CreateMetadata the doctor has no user folder; afterwards the folder exists
            // and the cloud is enabled.
            Assert.False(cloud.userFolderExists(Medico()));
            cloud.CreateMetadata(Medico(), true);
            Assert.True(cloud.CloudEnabled && cloud.userFolderExists(Medico()));
            IPaziente verdi = new LogicLogin().GetPaziente("P001");
            // Size limits: a stream of exactly MaxSize bytes is rejected and returns null, an
            // empty stream is rejected, and MaxSize - 1 bytes is accepted with a non-empty result.
            Assert.Null(cloud.ChangePatientAndUpload(verdi, new MemoryStream(new byte[cloud.MaxSize]), "9", "", "grande.bin", ""));
            Assert.Null(cloud.ChangePatientAndUpload(verdi, new MemoryStream(), "9", "", "vuoto.bin", ""));
            Assert.NotEmpty(cloud.ChangePatientAndUpload(verdi, new MemoryStream(new byte[cloud.MaxSize - 1]), "9", "", "limite.bin", ""));

            int errori = 0;
            // The handler counts cloudError events; asking for an unknown document must return
            // null and raise the event exactly once.
            cloud.cloudError += (s, e) => errori++;
            Assert.Null(cloud.GetDocument("inesistente"));
            Assert.Equal(1, errori);

            // Each new Cloud() call reads the current state again. Clearing the password, then the
            // fiscal code, then the registry key must each disable the cloud. The fiscal code is
            // restored first so that only the registry removal decides the last case.
            Ambiente.Sql("UPDATE users SET rrsnet_password = NULL WHERE userid = 'MED1'");
            Assert.False(Cloud().CloudEnabled);
            Ambiente.Sql("UPDATE users SET rrsnet_password = 'cnJzcHdk', codice_fiscale = NULL WHERE userid = 'MED1'");
            Assert.False(Cloud().CloudEnabled);
            Ambiente.Sql("UPDATE users SET codice_fiscale = 'RSSMRA70A01H501U' WHERE userid = 'MED1'");
            // The false argument makes DeleteSubKeyTree do nothing, without throwing, if the key
            // is already gone.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Millennium-Dedalus", false);
            Assert.False(Cloud().CloudEnabled);
            using (Form form = FormP001())
            {
                // With the cloud disabled the form hides the upload button and the send-all
                // toolbar item; Available is checked because a ToolStripItem's Visible also
                // depends on its parent.
                Assert.False(Ambiente.Campo<Button>(form, "buttonUpload").Visible);
                Assert.False(Ambiente.Campo<ToolStripButton>(form, "toolStripButtonInviaTuttiCloud").Available);
            }
        }
    }
}
