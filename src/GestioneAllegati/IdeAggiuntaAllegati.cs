using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Beans;
using GestioneAllegati.Tipi;
using Scanner;

namespace GestioneAllegati
{
    /// <summary>
    /// Procedura di aggiunta degli allegati (da file o da scanner) per il medico e il paziente della maschera
    /// </summary>
    public class IdeAggiuntaAllegati
    {
        private log4net.ILog logger = log4net.LogManager.GetLogger(typeof(IdeAggiuntaAllegati));
        private IUser medico;
        private IPaziente paziente;
        private LogicImpostazioni logicUtils;
        private LogicAggiunta aggiuntaLogica;
        private LogicLettura letturaLogica;
        private LogicCloud cloudLogica;
        private LogicEncryption criptLogica;

        /// <summary>
        /// The doctor and patient given here are used for every addition. The patient's IdMw also
        /// fills every link dialog.
        /// </summary>
        public IdeAggiuntaAllegati(IUser medico, IPaziente paziente, LogicImpostazioni imp, LogicAggiunta aggiunta, LogicLettura lettura, LogicCloud cloud, LogicEncryption cript)
        {
            this.medico = medico;
            this.paziente = paziente;
            this.logicUtils = imp;
            this.aggiuntaLogica = aggiunta;
            this.letturaLogica = lettura;
            this.cloudLogica = cloud;
            this.criptLogica = cript;
        }

        /// <summary>
        /// Chiede il file, dove collegarlo e la nota, e lo aggiunge
        /// </summary>
        /// <param name="owner">maschera chiamante</param>
        /// <param name="dialogoFile">finestra di scelta del file</param>
        /// <returns>true se l'allegato è stato aggiunto</returns>
        public bool AggiungiDaFile(IWin32Window owner, OpenFileDialog dialogoFile)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.IdeAggiuntaAllegati.AggiungiDaFile");

            bool ret = false;
            try
            {
                // Cancelling either dialog adds nothing and returns false. Any exception is logged
                // and also returns false, so callers only ever see the boolean.
                if (dialogoFile.ShowDialog(owner) == DialogResult.OK)
                {
                    using (frmLinkAllegato frm = new frmLinkAllegato(letturaLogica, paziente.IdMw))
                    {
                        frm.SetPath(dialogoFile.FileName);
                        if (frm.ShowDialog(owner) == DialogResult.OK)
                        {
                            // The file goes in a one-item list, so Aggiungi's success check
                            // expects exactly one added entry.
                            ret = Aggiungi(frm, new List<string> { dialogoFile.FileName }, TipoAllegato.allegato);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Acquisisce le pagine dallo scanner con le opzioni del medico e le aggiunge in un fascicolo
        /// </summary>
        /// <param name="owner">maschera chiamante</param>
        /// <returns>true se le pagine sono state aggiunte</returns>
        public bool AggiungiDaScanner(IWin32Window owner)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.IdeAggiuntaAllegati.AggiungiDaScanner");

            bool ret = false;
            List<string> pagine = null;
            try
            {
                // Pages are acquired before the link dialog is shown, so its label can show the
                // page count. The files exist even if the dialog is then cancelled.
                pagine = AcquisisciPagine();
                using (frmLinkAllegato frm = new frmLinkAllegato(letturaLogica, paziente.IdMw))
                {
                    frm.SetPath("Scansione: " + pagine.Count + " pagine");
                    if (frm.ShowDialog(owner) == DialogResult.OK)
                    {
                        // An empty scan returns false even when the dialog is confirmed, and the
                        // add logic is not called.
                        ret = pagine.Count > 0 && Aggiungi(frm, pagine, TipoAllegato.immagine);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            finally
            {
                // All pages are saved in the same temporary folder, so deleting the first page's
                // folder removes every page, whether or not they were added. If acquisition itself
                // throws, pagine stays null and nothing is deleted here.
                if (pagine != null && pagine.Count > 0)
                {
                    Directory.Delete(Path.GetDirectoryName(pagine[0]), true);
                }
            }
            return ret;
        }

        /// <summary>
        /// Chiede a che cosa collegare l'allegato e scrive il collegamento
        /// </summary>
        /// <param name="owner">maschera chiamante</param>
        /// <param name="allegato">allegato da collegare</param>
        /// <returns>true se il collegamento è stato scritto</returns>
        public bool CollegaAllegato(IWin32Window owner, Allegato allegato)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.IdeAggiuntaAllegati.CollegaAllegato");

            bool ret = false;
            try
            {
                using (frmLinkAllegato frm = new frmLinkAllegato(letturaLogica, paziente.IdMw))
                {
                    frm.SetPath(allegato.NomeFile);
                    // Linking an existing attachment keeps its current note, so the note field is
                    // disabled.
                    frm.DisableNota();
                    if (frm.ShowDialog(owner) == DialogResult.OK)
                    {
                        ret = Collega(frm, allegato);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Aggiunge i file collegati a quanto scelto nella maschera di collegamento, con la sua nota
        /// </summary>
        private bool Aggiungi(frmLinkAllegato frm, List<string> files, TipoAllegato tipo)
        {
            string riferimento;
            string idElemento;
            LeggiSelezione(frm, out riferimento, out idElemento);
            // Succeeds only when the add logic returns one entry per input file. For example, 3
            // entries for 5 scanned pages gives false.
            return aggiuntaLogica.AggiungiAllegato(medico, paziente, files, tipo, riferimento, idElemento, frm.NotaAllegato, TitoloScelto(frm), cloudLogica).Count == files.Count;
        }

        /// <summary>
        /// Collega l'allegato a quanto scelto nella maschera di collegamento
        /// </summary>
        private bool Collega(frmLinkAllegato frm, Allegato allegato)
        {
            string riferimento;
            string idElemento;
            LeggiSelezione(frm, out riferimento, out idElemento);
            return aggiuntaLogica.CollegaAllegato(allegato, riferimento, idElemento, TitoloScelto(frm), cloudLogica);
        }

        /// <summary>
        /// Titolo sul cloud dell'elemento clinico scelto nella maschera di collegamento, null se non è un elemento clinico
        /// </summary>
        private static string TitoloScelto(frmLinkAllegato frm)
        {
            // A fresh Allegato is passed, so the title depends only on what is selected in the
            // dialog.
            return AllegatiUtils.CercaTitolo(new Allegato(), frm.AccertamentoSelezionato, frm.CertificatoSelezionato, frm.ProblemaSelezionato, frm.PianoTerapeuticoSelezionato, frm.ConcessioneSelezionata, null);
        }

        /// <summary>
        /// Tabella e id di quanto scelto nella maschera di collegamento (entrambi null per il paziente)
        /// </summary>
        private static void LeggiSelezione(frmLinkAllegato frm, out string riferimento, out string idElemento)
        {
            // For the clinical-element references, the table comes from the reference type and the
            // id from the selected element. For any other reference, both come from the selected
            // existing attachment, or are null if none is selected.
            riferimento = AllegatiUtils.GetNomeTabella(frm.Riferimento);
            switch (frm.Riferimento)
            {
                case RiferimentoAllegato.accertamenti: idElemento = frm.AccertamentoSelezionato.Id; break;
                case RiferimentoAllegato.certificati: idElemento = frm.CertificatoSelezionato.Id; break;
                case RiferimentoAllegato.problemi: idElemento = frm.ProblemaSelezionato.Id; break;
                case RiferimentoAllegato.pianiterapeutici: idElemento = frm.PianoTerapeuticoSelezionato.Id; break;
                case RiferimentoAllegato.concessioni: idElemento = frm.ConcessioneSelezionata.Id; break;
                default:
                    idElemento = frm.AllegatoSelezionato != null ? frm.AllegatoSelezionato.Id : null;
                    riferimento = frm.AllegatoSelezionato != null ? frm.AllegatoSelezionato.Riferimento : null;
                    break;
            }
        }

        /// <summary>
        /// Acquisisce le pagine dallo scanner e le salva come immagini in una cartella temporanea
        /// </summary>
        /// <returns>I file delle pagine, nell'ordine</returns>
        private List<string> AcquisisciPagine()
        {
            ScanProperties opzioni = letturaLogica.GetOpzioniScanner(medico.IdMw.IdStr);
            int dpi;
            // A DPI option that is not an integer falls back to 200.
            if (!int.TryParse(opzioni.Dpi, out dpi))
            {
                dpi = 200;
            }
            // Each scan gets its own uniquely named folder, so repeated scans never share files
            // and the folder can be deleted as a whole.
            string cartella = Path.Combine(Path.GetTempPath(), "scansione_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(cartella);
            List<string> files = new List<string>();
            // Any non-zero Retro value is passed as true.
            foreach (Bitmap pagina in new DispositivoScanner().Acquisisci(opzioni.Size, dpi, opzioni.Retro != 0))
            {
                // Each bitmap is disposed right after it is saved, so the pages are not all held
                // in memory at once.
                using (pagina)
                {
                    // Files are numbered from 1 in acquisition order, e.g. scansione_1.jpg,
                    // scansione_2.jpg. The returned list keeps that order.
                    string file = Path.Combine(cartella, "scansione_" + (files.Count + 1) + "." + ScanningFormat.jpg);
                    pagina.Save(file, ImageFormat.Jpeg);
                    files.Add(file);
                }
            }
            return files;
        }
    }
}
