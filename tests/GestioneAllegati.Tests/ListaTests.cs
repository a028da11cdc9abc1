/*
 * Checks how the attachments form loads, orders, pages and filters a patient's attachments, and
 * checks the extended list dialog and the AllegatiUtils helpers. Each test restores the data
 * folder, then Apri opens and shows the form for MED1 with a patient code and, optionally, an
 * element id and table name. Assertions read private fields such as "allegati", "allegatiFiltrati"
 * and "lblPage" through Ambiente.Campo, compare them with the tiles in flowLayoutPanelAllegati,
 * and call handlers by name through Ambiente.Invoca.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GestioneAllegati.Tipi;
using Xunit;

namespace GestioneAllegati.Tests
{
    public class ListaTests
    {
        private readonly string wmdata;

        public ListaTests()
        {
            wmdata = Ambiente.Ripristina();
        }

        private static Form Apri(params string[] altri)
        {
            // The credentials come first; the extra arguments are the patient code, optionally
            // followed by an element id and a table name.
            Form form = Program.CreaForm(new[] { Ambiente.Hex("MED1"), Ambiente.Hex("segreto") }.Concat(altri).ToArray());
            form.Show();
            return form;
        }

        private static List<Control> Riquadri(Form form)
        {
            // Counts every control in the panel, with no filter by control type.
            return Ambiente.Campo<FlowLayoutPanel>(form, "flowLayoutPanelAllegati").Controls.Cast<Control>().ToList();
        }

        [Fact]
        public void ListaDelPazienteRaggruppataConRiferimentiDalPiuRecente()
        {
            using (Form form = Apri("P001"))
            {
                List<ExtendedAttachment> lista = Ambiente.Campo<List<ExtendedAttachment>>(form, "allegati");
                // The expected order keeps the three scan pages of fascicolo 1002 next to each
                // other, and there is one tile per list item.
                Assert.Equal(new[] { "dati.xyz", "lettera.html", "referto.txt", "scan_1002_0.png", "scan_1002_1.png", "scan_1002_2.png",
                    "certificato.rtf", "emocromo.pdf", "autorizzazione.txt", "piano.txt", "pressione.png" },
                    lista.Select(a => a.AllegatoOriginario.NomeFile));
                Assert.Equal(lista.Count, Riquadri(form).Count);
                // The referto.txt item carries the row with id 1003 among its duplicates.
                Assert.Contains(lista[2].Duplicati, d => d.AllegatoOriginario.Id == "1003");
                Assert.All(lista.Skip(3).Take(3), a => Assert.Equal("1002", a.IdFascicolo));
                // Items six to ten each carry a linked record of a different kind: a certificate,
                // a test, a concession with its plan, a therapeutic plan and a problem.
                Assert.Equal(new DateTime(2026, 4, 2, 10, 30, 0), lista[6].DataVisualizzata);
                Assert.Equal("Certificato di malattia", lista[6].CertificatoRelativo.Nome);
                Assert.Equal("Emocromo completo", lista[7].AccRelativo.Nome);
                Assert.Equal(RiferimentoAllegato.concessioni, lista[8].Riferimento);
                Assert.Equal("Piano terapeutico statine", lista[8].ConcessioneRelativa.Ppip.Nome);
                Assert.Equal("Piano terapeutico statine", lista[9].PianoTerapeuticoRelativo.Nome);
                Assert.Equal("Ipertensione arteriosa", lista[10].ProblemaRelativo.Descrizione);
                // dati.xyz is found in the storico subfolder, so its NomeDirectory points there
                // and not to the main data folder.
                Assert.Equal(Path.Combine(wmdata, "storico"), lista[0].AllegatoOriginario.NomeDirectory);
            }
        }

        [Fact]
        public void PagineESelezione()
        {
            using (Form form = Apri("P005"))
            {
                Label pagina = Ambiente.Campo<Label>(form, "lblPage");
                // Pages hold 50 tiles. P005 has 55 attachments, so page one shows 50, the label
                // reads "1 di 2", and page two holds the last 5.
                Assert.Equal("1 di 2", pagina.Text);
                Assert.Equal(50, Riquadri(form).Count);
                // Selecting two tiles updates the counter label and enables Delete; after moving
                // to the next page nothing there is selected, so Delete is disabled again.
                Riquadri(form).Take(2).Cast<ICtrlFile>().ToList().ForEach(c => c.Selezionato = true);
                Assert.Equal("(Allegati selezionati: 2)", Ambiente.Campo<Label>(form, "labelNumSelezionati").Text);
                Assert.True(Ambiente.Campo<Button>(form, "buttonDelete").Enabled);
                Ambiente.Invoca(form, "buttonPaginaSuccessiva_Click", null, EventArgs.Empty);
                Assert.Equal("2 di 2", pagina.Text);
                Assert.Equal(new[] { "serie_5.txt", "serie_4.txt", "serie_3.txt", "serie_2.txt", "serie_1.txt" },
                    Riquadri(form).Cast<ICtrlFile>().Select(c => c.Allegato.AllegatoOriginario.NomeFile));
                Assert.False(Ambiente.Campo<Button>(form, "buttonDelete").Enabled);
            }
        }

        [Fact]
        public void FiltroPerDataIncludeGliEstremi()
        {
            using (Form form = Apri("P001"))
            {
                // The chosen range keeps five of the eleven items. Unchecking the box sets
                // allegatiFiltrati back to null, and all eleven tiles come back.
                Ambiente.Campo<DateTimePicker>(form, "dateTimePickerDa").Value = new DateTime(2026, 4, 2);
                Ambiente.Campo<DateTimePicker>(form, "dateTimePickerA").Value = new DateTime(2026, 5, 10);
                // The filter applies when the checkbox is checked, which is why the filtered list
                // is read only after this line.
                Ambiente.Campo<CheckBox>(form, "checkBoxDataApplica").Checked = true;
                List<ExtendedAttachment> filtrati = Ambiente.Campo<List<ExtendedAttachment>>(form, "allegatiFiltrati");
                Assert.Equal(new[] { "referto.txt", "scan_1002_0.png", "scan_1002_1.png", "scan_1002_2.png", "certificato.rtf" },
                    filtrati.Select(a => a.AllegatoOriginario.NomeFile));
                Assert.Equal(5, Riquadri(form).Count);
                Ambiente.Campo<CheckBox>(form, "checkBoxDataApplica").Checked = false;
                Assert.Null(Ambiente.Campo<List<ExtendedAttachment>>(form, "allegatiFiltrati"));
                Assert.Equal(11, Riquadri(form).Count);
            }
        }

        [Fact]
        public void SoloGliAllegatiDellElementoClinico()
        {
            // The element arguments limit the list: fascicolo 1002 with table "allegati" shows its
            // pages 0, 1 and 2, and element A1 with "cart_accert" shows only the linked test.
            using (Form form = Apri("P001", Ambiente.Hex("1002"), "allegati"))
            {
                Assert.Equal(new[] { 0, 1, 2 }, Riquadri(form).Cast<ICtrlFile>().Select(c => c.Allegato.AllegatoOriginario.Pagina));
            }
            using (Form form = Apri("P001", Ambiente.Hex("A1"), "cart_accert"))
            {
                ICtrlFile solo = Assert.Single(Riquadri(form).Cast<ICtrlFile>());
                Assert.Equal("Emocromo completo", solo.Allegato.AccRelativo.Nome);
            }
        }

        [Fact]
        public void ListaEstesaSceglieIlFascicolo()
        {
            // The two calls build separate connection parameter objects from the same connection
            // string; the reader is also passed to the dialog.
            LogicLettura lettura = new LogicLettura(Utility.GenericUtils.GetParamsFromMillePs_dsn(Utility.GenericUtils.MilleDbCnnString()), new LogicImpostazioni(Utility.GenericUtils.GetParamsFromMillePs_dsn(Utility.GenericUtils.MilleDbCnnString())), null);
            using (frmListaAllegatiEstesa frm = new frmListaAllegatiEstesa(lettura.GetAllegati("P001"), lettura))
            {
                DataGridView griglia = Ambiente.Campo<DataGridView>(frm, "dataGridViewAllegati");
                frm.Show();
                // Making row 4 current and then calling Seleziona sets Selected to that row's
                // fascicolo id.
                griglia.CurrentCell = griglia.Rows[4].Cells[0];
                Assert.Equal("Ecografia addome", griglia.Rows[4].Cells["ColumnNota"].Value);
                Ambiente.Invoca(frm, "Seleziona");
                Assert.Equal("1002", frm.Selected);
            }
            // dalla pagina 2 del paziente la scelta di un fascicolo riparte dalla prima pagina
            using (Form form = Apri("P005"))
            {
                Ambiente.Invoca(form, "buttonPaginaSuccessiva_Click", null, EventArgs.Empty);
                // A Windows Forms timer ticks on the UI thread every 100 ms and looks for the open
                // list dialog, so it can pick a row while the handler call below, which opens the
                // dialog, is still in progress.
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    frmListaAllegatiEstesa lista = Application.OpenForms.OfType<frmListaAllegatiEstesa>().FirstOrDefault();
                    if (lista != null)
                    {
                        // The timer stops before it acts, so Seleziona runs only once.
                        timer.Stop();
                        DataGridView griglia = Ambiente.Campo<DataGridView>(lista, "dataGridViewAllegati");
                        griglia.CurrentCell = griglia.Rows[3].Cells[0];
                        Ambiente.Invoca(lista, "Seleziona");
                    }
                };
                timer.Start();
                Ambiente.Invoca(form, "ButtonListaAllegati_Click", null, EventArgs.Empty);
                // Choosing a fascicolo from page two resets the form to a single page that holds
                // only serie_52.txt.
                Assert.Equal("1 di 1", Ambiente.Campo<Label>(form, "lblPage").Text);
                Assert.Equal("serie_52.txt", Assert.Single(Riquadri(form).Cast<ICtrlFile>()).Allegato.AllegatoOriginario.NomeFile);
            }
        }

        [Fact]
        public void TrovaAllegatoERiferimento()
        {
            List<string> storico = new List<string> { Path.Combine(wmdata, "vuota"), Path.Combine(wmdata, "storico") };
            // TrovaAllegato returns the first folder that holds the file, looking in the main
            // folder and then in the storico list in order, and returns null if no folder has it.
            Assert.Equal(wmdata, AllegatiUtils.TrovaAllegato("referto.txt", wmdata, storico));
            Assert.Equal(Path.Combine(wmdata, "storico"), AllegatiUtils.TrovaAllegato("dati.xyz", wmdata, storico));
            Assert.Null(AllegatiUtils.TrovaAllegato("assente.txt", wmdata, storico));
            // The table name is matched without regard to case, and a null name maps to allegati.
            Assert.Equal(RiferimentoAllegato.accertamenti, AllegatiUtils.GetRiferimento("CART_ACCERT"));
            Assert.Equal(RiferimentoAllegato.certificati, AllegatiUtils.GetRiferimento("cart_certif"));
            Assert.Equal(RiferimentoAllegato.problemi, AllegatiUtils.GetRiferimento("cart_descriz"));
            Assert.Equal(RiferimentoAllegato.pianiterapeutici, AllegatiUtils.GetRiferimento("cart_concessioni_pip"));
            Assert.Equal(RiferimentoAllegato.allegati, AllegatiUtils.GetRiferimento(null));
        }
    }
}
