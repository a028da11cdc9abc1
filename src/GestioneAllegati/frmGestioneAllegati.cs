/*
 * Hosts the attachments window for one doctor and one patient, and two batch modes that run
 * entirely inside the constructor and then close the window. Inizializza builds the shared logic
 * objects (settings, add, read, cloud, encryption) that every other method uses, so each
 * constructor calls it before doing anything else. When no first-run encryption date is stored, it
 * also prepares a background task that backs up the attachments to a password-protected zip and
 * then encrypts them. Load completes login and patient selection, resolves the patient's cloud
 * owner, and fills a paged list of attachment controls, 50 per page.
 */
using GestioneAllegati.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Beans;
using Beans.Implementation;
using Beans.Interface;
using DAO.Millewin;
using Eu.Dedalus.MilleCommons.Beans.Models;
using GestioneAllegati.Tipi;
using GestioneAllegatiLib;
using GestioneAllegatiLib.Tipi;
using Gnostice.Documents;
using ICSharpCode.SharpZipLib.Zip;
using log4net;
using Millennium.PdfiumViewer;
using Utility;
using System.Text;
using Eu.Dedalus.MilleCommons.Utility;
using Eu.Dedalus.MilleCommons.Beans.Beans;

namespace GestioneAllegati
{
    public partial class frmGestioneAllegati : Form
    {
        /// <summary>
        /// Number of attachment controls per page; PopolaListaAllegati passes it to GetPage and
        /// uses it to compute totalpages.
        /// </summary>
        private const int pageSize = 50;
        private ILog logger;
        /// <summary>
        /// Holds the batch letter ("B" or "F") only when the batch constructor ran; otherwise it
        /// stays empty.
        /// </summary>
        private string current_modo = "";
        private IUser medicoLoggato;
        /// <summary>
        /// Cloud owner of the patient's space; setTitolarePaziente returns null for it whenever the
        /// cloud ends up disabled.
        /// </summary>
        private IUser titolare;
        private IPaziente pazienteVisitato;
        /// <summary>
        /// Set only by the rowid constructor; when non-empty, MostraListaAllegati shows that single
        /// attachment instead of the list.
        /// </summary>
        private string rowidAllegato;
        private RiferimentoAllegato? riferimentoAllegato;

        private LogicImpostazioni logicUtils;
        private LogicAggiunta aggiuntaFileLogica;
        private LogicLettura letturaDaDbLogica;
        private LogicCloud cloudLogica;
        private LogicEncryption criptLogica;

        private ICtrlFile ctrlAllegatoVisualizzato;

        private Stream streamToPrint;
        private StreamReader streamReaderToPrint;
        /// <summary>
        /// Read from the oldPdfMode app setting in Inizializza; stays false when the key is
        /// missing.
        /// </summary>
        private bool oldmode = false;

        private IdeAggiuntaAllegati formsAggiunta;
        private bool modalitaCloud;
        private int _checkPrint = 0;
        /// <summary>
        /// One-based page index; ButtonListaAllegati_Click resets it to 1 before repopulating.
        /// </summary>
        private int currentPage = 1;
        /// <summary>
        /// Never below 1, even for an empty list.
        /// </summary>
        private int totalpages = 1;

        private TipiVisualizzazione tipoVisualizzazione;
        private PdfSearchManager pdm;

        private OfficeConversionClass officeConversionClass;
        private string temporaryFileConverted;

        /// <summary>
        /// Cache of the patient's attachments, loaded from the database only the first time
        /// MostraListaAllegati finds it null.
        /// </summary>
        private List<ExtendedAttachment> allegati;
        /// <summary>
        /// When not null, MostraListaAllegati shows this list in preference to the full cache.
        /// </summary>
        private List<ExtendedAttachment> allegatiFiltrati;

        /// <summary>
        /// True only while PopolaListaAllegati is rebuilding the panel; the finally block always
        /// clears it.
        /// </summary>
        private bool isLoading;

        private System.ComponentModel.IContainer components;
        private Panel panelTop;
        private Panel panelLeft;
        private Panel panelFiltri;
        private Panel panelMain;
        private OpenFileDialog openFileDialogDaFile;
        private FlowLayoutPanel flowLayoutPanelAllegati;
        private Gnostice.Documents.Controls.WinForms.DocumentViewer documentViewerMain;
        private ToolStrip toolStripDocument;
        private ToolStripButton toolStripButtonActualSize;
        private ToolStripButton toolStripButtonFitPage;
        private ToolStripButton toolStripButtonZoomOut;
        private ToolStripButton toolStripButtonZoomIn;
        private ToolStripTextBox toolStripTextBoxZoom;
        private ToolStripLabel toolStripLabelPercent;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonRuotaAntiorario;
        private ToolStripButton toolStripButtonRuotaOrario;
        private Button buttonSalvaNota;
        private TextBox textBoxNota;
        private Panel panelTopLeft;
        private TableLayoutPanel tableLayoutPanelTopCenter;
        private Label labelNota;
        private Panel panelAzioniNota;
        private StatusStrip statusStripBottom;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStrip toolStrip1;
        private ToolStripDropDownButton toolStripDropDownButtonNew;
        private ToolStripMenuItem nuovoToolStripMenuItem;
        private ToolStripMenuItem daScannerToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonImpostazioni;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripButtonStampa;
        private PrintDialog printDialog1;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private Button buttonDelete;
        private PrintPreviewDialog printPreviewDialog1;
        private Label labelAzioni;
        private WebBrowser webBrowser1;
        private Button buttonDownload;
        private Button buttonUpload;
        private Button buttonCancellaSoloCloud;
        private Button buttonCollegaAcc;
        private ToolStripButton toolStripButtonNotifica;
        private Button buttonVisualizzazioneCloud;
        private RadioButton radioButtonUploaded;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripLabel toolStripLabelCloud;
        private RadioButton radioButtonNoCloud;
        private ToolStripButton toolStripButtonInviaTuttiCloud;
        private RichTextBoxPrintCtrl richTextBox1;
        private GroupBox groupBoxFiltriCloud;
        private RadioButton radioButtonTuttiCloud;
        private ToolTip toolTip1;
        private SaveFileDialog saveFileDialog1;
        private ctrlPdfReader ctrlPdfReader1;
        private ToolStripButton toolStripButtonExport;
        private GroupBox groupBoxData;
        private Label labelA;
        private DateTimePicker dateTimePickerA;
        private Label labelDataDa;
        private DateTimePicker dateTimePickerDa;
        private CheckBox checkBoxDataApplica;
        private Panel panelSelectFilter;
        private Label labelNumSelezionati;
        private Button buttonSelectAll;
        private Button buttonDeselezionaTutto;
        private ToolStripSeparator toolStripSeparator6;
        private Panel panelPagine;
        private PdfRenderer pdfRenderer1;
        private ToolStripButton toolStripApriDef;
        private Panel panelBottomSearch;
        private Button buttonSearchPdf;
        private TextBox textBoxSearchPdf;
        private Button buttonNextResult;
        private Label labelNessunRisultato;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton toolStripButtonLarghezza;
        private ContextMenuStrip pdfViewerContextMenu;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ctrlUnknownType ctrlUnknownType1;
        private Button buttonPaginaPrecedente;
        private Button buttonPaginaSuccessiva;
        private Label lblPage;

        public frmGestioneAllegati()
        {
            InitializeComponent();
            // medicoLoggato is still null here, so Inizializza creates the first-run encryption
            // task without starting it; Load starts it after a successful login.
            Inizializza();
        }

        public frmGestioneAllegati(IUser medico)
        {
            InitializeComponent();

            // medicoLoggato must be assigned before Inizializza so that the first-run encryption
            // task, if created, can start immediately.
            Cursor.Current = Cursors.WaitCursor;
            medicoLoggato = medico;
            Inizializza();
        }


        public frmGestioneAllegati(IUser medico, string dadata, string adata, string modobatch)
        {



            // Mode "B" uploads to the cloud every unsynchronized attachment in the given date
            // range, and mode "F" encrypts all of the doctor's attachments; any other value leaves
            // the form uninitialized.
            if (modobatch.Equals("B"))
            {
                InitializeComponent();

                Cursor.Current = Cursors.WaitCursor;
                medicoLoggato = medico;
                Inizializza();
                current_modo = modobatch;
                bool uploadok = false;
                logger.Info("Avvio dell invio degli allegati  in background degli allegati presenti");
                // Returns null on a bad date string, in which case nothing is uploaded, no message
                // is shown and the form just closes.
                List<ExtendedAttachment> allegati = TrovaAllegati(dadata, adata);
                int cntInviati = 0;
                if (allegati != null && allegati.Count > 0)
                {
                    string res = "";
                    // In batch mode the logged doctor is also used as the cloud owner, and the
                    // user folder is set without any prompt.
                    this.cloudLogica.SetMedicoLoggato(medicoLoggato);
                    this.cloudLogica.setMedicoTitolare(medicoLoggato);
                    this.cloudLogica.SetUserFolder(true);
                    // TopMost is dropped during the upload and restored before the result message
                    // so the message box appears above other windows.
                    TopMost = false;

                    uploadok = UploadMassivoAllegati(allegati, this.cloudLogica, ref res, ref cntInviati);
                }
                if (allegati != null && allegati.Count > 0)
                {
                    TopMost = true;
                    // Success requires both a true result and an upload count equal to the list
                    // size; for example, 10 attachments with 9 sent gives the failure message.
                    if (uploadok && allegati.Count == cntInviati)
                    {
                        MessageBox.Show(this, "Tutti gli allegati sono stati inviati al cloud con successo ");
                    }
                    else
                    {
                        MessageBox.Show(this, "Non è stato possibile inviare tutti gli allegati al cloud. Qualche paziente o allegato potrebbe non soddisfare i requisiti per l'upload: consultare il log per i dettagli");
                    }

                }
                Close();
            }
            else if (modobatch.Equals("F"))
            {
                InitializeComponent();

                Cursor.Current = Cursors.WaitCursor;
                medicoLoggato = medico;
                Inizializza();
                current_modo = modobatch;
                logger.Info("Avvio della cifratura in background degli allegati presenti");
                this.cloudLogica.SetMedicoLoggato(medicoLoggato);
                this.cloudLogica.setMedicoTitolare(medicoLoggato);
                this.cloudLogica.SetUserFolder(true);

                TopMost = false;
                // Reads all the doctor's attachments, not just one patient's.
                List<ExtendedAttachment> allegati = this.letturaDaDbLogica.GetAllegatiMedico(medicoLoggato.IdMw.IdStr);
                // la cifratura del primo avvio, se partita, fa prima il backup dei file in chiaro e scrive la data
                cifraturaPrimoAvvio?.Wait();
                CriptMassivoAllegati(allegati);
                logger.Debug("Fine della cifratura in background");

                // Closing from inside the constructor can throw, so the message and Close are
                // wrapped and any exception is only logged as a warning.
                try
                {
                    TopMost = true;
                    MessageBox.Show(this, "Operazione cifratura allegati completata");
                    Close();
                }
                catch (Exception ex1) { logger.Warn(ex1); }
            }
        }
        public frmGestioneAllegati(IUser medico, IPaziente codicePaziente)
        {
            InitializeComponent();

            Cursor.Current = Cursors.WaitCursor;
            medicoLoggato = medico;
            Inizializza();
            pazienteVisitato = codicePaziente;
        }

        /// <summary>
        /// Both arguments must be eight digits in year, month, day order parsed with the invariant
        /// culture; if either fails, the exception is logged and null is returned.
        /// </summary>
        private List<ExtendedAttachment> TrovaAllegati(string dadata, string adata)
        {
            List<ExtendedAttachment> allegati = null;
            try
            {
                DateTime? dadt = null;
                DateTime? adt = null;
                dadt = DateTime.ParseExact(dadata, "yyyyMMdd", CultureInfo.InvariantCulture);
                adt = DateTime.ParseExact(adata, "yyyyMMdd", CultureInfo.InvariantCulture);
                allegati = this.letturaDaDbLogica.GetAllegatiNonSincronizzati(medicoLoggato.IdMw, dadt, adt);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return allegati;
        }

        public frmGestioneAllegati(IUser medico, IPaziente codicePaziente, string rowid, string nomeTabella)
        {
            InitializeComponent();

            Cursor.Current = Cursors.WaitCursor;
            medicoLoggato = medico;
            Inizializza();
            pazienteVisitato = codicePaziente;
            try
            {
                // The rowid arrives as hex and is converted through HexToString; if the conversion
                // or the table lookup throws, the error is logged and rowidAllegato keeps whatever
                // value was already set.
                rowidAllegato = rowid.HexToString();
                if (!String.IsNullOrEmpty(nomeTabella))
                {
                    // riferimentoAllegato stays null when no table name is passed.
                    riferimentoAllegato = AllegatiUtils.GetRiferimento(nomeTabella);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        /// <summary>
        /// Steps run in order: login if needed, patient choice if needed, close when either is
        /// still missing, then cloud owner, patient, list, add helper and cloud actions.
        /// </summary>
        private void frmGestioneAllegati_Load(object sender, EventArgs e)
        {
            try
            {
                if (medicoLoggato == null)
                {
                    using (frmLogin frm = new frmLogin())
                    {
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            medicoLoggato = frm.medicoMw;
                            // The first-run encryption task needs a doctor, so it is started only
                            // here after login; the null check skips it when no task was created.
                            cifraturaPrimoAvvio?.Start();
                        }
                    }
                }
                if (medicoLoggato != null && pazienteVisitato == null)
                {
                    CercaPazienti();
                }
                Cursor = Cursors.WaitCursor;
                // Cancelling login or patient selection lands here and closes the window.
                if (medicoLoggato == null || pazienteVisitato == null || String.IsNullOrWhiteSpace(pazienteVisitato.IdMw.IdStr))
                {
                    Cursor = Cursors.Default;
                    Close();
                    return;
                }
                else
                {
                    Text = Text + " [" + medicoLoggato.Cognome + " " + medicoLoggato.Nome + "] [" + pazienteVisitato.Cognome + " " + pazienteVisitato.Nome + "]";
                }
                // Returns null when the cloud is disabled, so the owner suffix is added to the
                // title only when a cloud space is in use.
                titolare = setTitolarePaziente(medicoLoggato, pazienteVisitato.IDTitolare.IdStr);
                if (titolare != null)
                {
                    Text = Text + " - [SPAZIO CLOUD: " + titolare.Cognome + " " + titolare.Nome + "]";
                }
                // The patient must be set on the cloud logic before MostraListaAllegati, because
                // cloud mode reads the documents for the current patient.
                this.cloudLogica.SetPatient(pazienteVisitato, true);

                MostraListaAllegati();

                formsAggiunta = new IdeAggiuntaAllegati(medicoLoggato, pazienteVisitato, logicUtils, aggiuntaFileLogica, letturaDaDbLogica, cloudLogica, criptLogica);
                DoCloudActions();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Picks the owner: the logged doctor when idTitolare equals the doctor's id, otherwise the
        /// user read from the database. When setMedicoTitolare accepts the owner but no user folder
        /// exists, the user is asked whether to create the space; answering No disables the cloud.
        /// Any exception, including one from the lookup, disables the cloud. The owner is returned
        /// only if the cloud is still enabled afterwards.
        /// </summary>
        private IUser setTitolarePaziente(IUser loggedUser, string idTitolare, bool changeCloudStatus = true)
        {
            IUser titolare = null;
            String messageAskCreate = null;
            try
            {
                if (idTitolare != loggedUser.IdMw.IdStr)
                {
                    titolare = this.letturaDaDbLogica.Getuser(idTitolare);
                    messageAskCreate = "Il titolare del paziente (" + titolare.Cognome + " " + titolare.Nome + ")  non ha mai effettuato un invio, si desidera creare il suo spazio web?";
                }
                else
                {
                    titolare = loggedUser;
                    messageAskCreate = "Stai effettuando il primo collegamento al cloud degli allegati. Creare lo spazio web?";
                }
                this.cloudLogica.SetMedicoLoggato(loggedUser);
                if (this.cloudLogica.setMedicoTitolare(titolare))
                {
                    // changeCloudStatus is passed on so callers can set the owner without changing
                    // the cloud state.
                    if (!this.cloudLogica.userFolderExists(titolare))
                    {

                        if (MessageBox.Show(this, messageAskCreate, "Millewin", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            this.cloudLogica.CreateMetadata(titolare, changeCloudStatus);
                        }
                        else
                        {
                            this.cloudLogica.DisableCloud();
                        }
                    }
                    else
                    {
                        this.cloudLogica.SetUserFolder(changeCloudStatus);
                    }
                }
                else if (changeCloudStatus)
                {
                    this.cloudLogica.DisableCloud();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                this.cloudLogica.DisableCloud();
            }
            if (this.cloudLogica.CloudEnabled)
            {
                return titolare;
            }
            return null;
        }

        /// <summary>
        /// Chooses in priority order: the cloud document list in cloud mode, a single attachment
        /// when a rowid was given, otherwise the local list. The local list prefers the filtered
        /// list, then the cache, and queries the database only when the cache is still null. The
        /// selection counter label is always reset to zero.
        /// </summary>
        private void MostraListaAllegati()
        {
            if (modalitaCloud)
            {
                List<Beans.Allegato> lst = this.cloudLogica.GetAllDocumentsForPatient();
                PopolaListaAllegatiCloud(lst);
            }
            else if (medicoLoggato != null && pazienteVisitato != null && !string.IsNullOrWhiteSpace(pazienteVisitato.IdMw.IdStr) && !string.IsNullOrWhiteSpace(rowidAllegato))
            {
                MostraSingoloAllegato();
            }
            else if (medicoLoggato != null && pazienteVisitato != null && !string.IsNullOrWhiteSpace(pazienteVisitato.IdMw.IdStr))
            {
                var allegatiList = allegati;
                if (allegatiFiltrati != null)
                {
                    allegatiList = allegatiFiltrati;
                }
                else if (allegati == null)
                {
                    allegati = this.letturaDaDbLogica.GetAllegati(pazienteVisitato.IdMw.IdStr);
                    allegatiList = allegati;
                }

                PopolaListaAllegati(allegatiList);
            }
            labelNumSelezionati.Text = "(Allegati selezionati: 0)";
        }

        private void Inizializza()
        {
            // The logger must exist before anything below, since every later catch logs through
            // it.
            InitLog();

            DBConnectionParams connData = GenericUtils.GetParamsFromMillePs_dsn(GenericUtils.MilleDbCnnString());

            logicUtils = new LogicImpostazioni(connData);

            criptLogica = new LogicEncryption();
            // criptLogica is built before aggiuntaFileLogica and cloudLogica before
            // letturaDaDbLogica because each is passed into the later constructor.
            aggiuntaFileLogica = new LogicAggiunta(connData, logicUtils, criptLogica);
            cloudLogica = new LogicCloud(connData, logicUtils);
            // Any cloud error re-runs the cloud UI actions through CloudLogica_cloudError.
            cloudLogica.cloudError += CloudLogica_cloudError;
            letturaDaDbLogica = new LogicLettura(connData, logicUtils, cloudLogica);
            Framework.ActivateLicense("YOUR-GNOSTICE-LICENSE-KEY");

            try
            {
                // A missing key makes ToString throw on null; the catch logs it and oldmode stays
                // false.
                oldmode = ConfigurationManager.AppSettings["oldPdfMode"].ToString() == "1";
            }
            catch (Exception ex)
            {
                logger.Warn(ex);
            }

            pdm = new PdfSearchManager(pdfRenderer1);

            // Search is case-insensitive, matches parts of words, and highlights every hit rather
            // than just the current one.
            pdm.MatchCase = false;
            pdm.HighlightAllMatches = true;
            pdm.MatchWholeWord = false;

            ToolTip toolTip = new ToolTip();
            var imgList = new ImageList
            {
                ImageSize = new Size(16, 16),
                ColorDepth = ColorDepth.Depth32Bit
            };
            imgList.Images.Add("open", Resources.external_link_24);
            // The list button is created in code and added to the filter panel; clicking it opens
            // the extended attachments list.
            Button button = new Button();
            button.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            button.Location = new Point(6, 30);
            button.Name = "buttonListaAllegati";
            button.Size = new Size(216, 26);
            button.TabIndex = 1;
            button.Text = "Apri Lista Allegati";
            button.UseVisualStyleBackColor = true;
            button.Click += ButtonListaAllegati_Click;
            button.Visible = true;
            button.TextImageRelation = TextImageRelation.ImageBeforeText;
            button.TextAlign = ContentAlignment.MiddleCenter;
            button.ImageAlign = ContentAlignment.MiddleCenter;
            button.Image = imgList.Images[0];
            toolTip.SetToolTip(button, "Apri esternamente Lista Allegati");
            panelSelectFilter.Controls.Add(button);

            var c = ManagerProxy.getInstance().PropertiesManager;

            // An empty value means the first-run encryption has never completed on this
            // installation, so the task is built.
            var dtCript = (string)c.getResourceForRegion("", "Gestore_Allegati_Cifratura", "");

            if (string.IsNullOrEmpty(dtCript))
            {
                cifraturaPrimoAvvio = new Task(() =>
                {
                    try
                    {
                        logger.Info("CIFRATURA: Avvio cifratura asincrona");

                        // Inside the task, medicoLoggato is read only when the task runs, which is
                        // why it is started only once a doctor is known.
                        var allegati = letturaDaDbLogica.GetAllegatiMedico(medicoLoggato.IdMw.IdStr);
                        logger.Info($"CIFRATURA: backup su zip - numero allegati: {allegati.Count}");
                        BackupAllegatiPrimaDellaCifratura(allegati);
                        logger.Info("CIFRATURA: cifratura massiva");
                        CriptMassivoAllegati(allegati);
                        logger.Info("CIFRATURA: fine");

                        // The completion date is written only after both backup and encryption
                        // finish without an exception, so a failed run leaves the value empty and
                        // the task is built again on the next open.
                        c.setResourceForRegion("", "Gestore_Allegati_Cifratura", "", DateTime.Now.ToString());
                    }
                    catch (Exception e)
                    {
                        StringBuilder sb = new StringBuilder(280);
                        sb.AppendLine("ATTENZIONE");
                        sb.AppendLine("");
                        sb.AppendLine("Il processo di cifratura degli allegati non è andato a buon fine.");
                        sb.AppendLine("");
                        sb.AppendLine("Errore: " + e.Message);
                        sb.AppendLine("");
                        sb.AppendLine("Al fine di garantire la tutela dei dati degli assistiti, il processo verrà avviato nuovamente al prossimo accesso nella maschera Allegati.");

                        // The failure message is shown with TopMostMessageBox and the error is
                        // logged; nothing is rethrown, so the form keeps running.
                        TopMostMessageBox.Show(sb.ToString(), "Attenzione!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        logger.Error("CIFRATURA: " + e.Message);
                    }
                });
                // senza medico (maschera di accesso) parte dopo l'accesso
                if (medicoLoggato != null)
                {
                    cifraturaPrimoAvvio.Start();
                }
            }
        }

        /// <summary>
        /// Any exception thrown here propagates to the first-run task's catch, so encryption does
        /// not start unless the backup step ran.
        /// </summary>
        private void BackupAllegatiPrimaDellaCifratura(List<ExtendedAttachment> allegati)
        {
            var c = ManagerProxy.getInstance().PropertiesManager;
            string forceDiskFull = (string)c.getResourceForRegion("", "Gestore_Allegati_Cifratura_Force_DiskFull", "");

            // When this property is "1" the method throws before collecting or writing anything,
            // which drives the task into its failure path.
            if (forceDiskFull == "1")
            {
                throw new IOException("Lo spazio su disco non è sufficiente per completare un'operazione");
            }

            List<ExtendedAttachment> allegatiSuDisco = new List<ExtendedAttachment>();

            foreach (var item in allegati)
            {
                // Attachments without a path are reloaded through getExtData, and the reloaded
                // record replaces the original on the item; items that still have no path are left
                // out of the backup.
                if (string.IsNullOrEmpty(item.AllegatoOriginario.FullPathName))
                {
                    ExtendedAttachment extData = letturaDaDbLogica.getExtData(item.AllegatoOriginario);
                    item.AllegatoOriginario = extData.AllegatoOriginario;
                    if (!string.IsNullOrEmpty(item.AllegatoOriginario.FullPathName))
                    {
                        allegatiSuDisco.Add(item);
                    }
                }
                else
                {
                    allegatiSuDisco.Add(item);
                }
            }

            string mainPath = logicUtils.GetMainPath();
            // Timestamped to the minute, so two backups started in the same minute would write to
            // the same file name.
            string backupFileName = $"BackupAllegati_{DateTime.Now:yyyyMMdd_HHmm}.zip";
            CreatePasswordProtectedZip(allegatiSuDisco, System.IO.Path.Combine(mainPath, backupFileName), "BACKUP-ZIP-PASSWORD");
        }

        public void CreatePasswordProtectedZip(List<ExtendedAttachment> allegati, string zipFilePath, string password)
        {
            // Only attachments whose file exists on disk are zipped; with none, the error is
            // logged and no zip file is created.
            var files = allegati.Where(a => File.Exists(a.AllegatoOriginario.FullPathName)).ToList();

            if (!files.Any())
            {
                logger.Error("CIFRATURA: nessun allegato valido.");
                return;
            }
            using (var zipStream = new ZipOutputStream(File.Create(zipFilePath)))
            {
                // Level 9 is the strongest compression.
                zipStream.SetLevel(9);
                zipStream.Password = password;
                foreach (var item in files)
                {
                    string filePath = item.AllegatoOriginario.FullPathName;
                    // The file is checked again because it can disappear between the filter above
                    // and this write.
                    if (File.Exists(filePath))
                    {
                        // Entries store only the file name, without folders, and each one is
                        // AES-256 encrypted with the stream password.
                        var entry = new ZipEntry(System.IO.Path.GetFileName(filePath))
                        {
                            DateTime = File.GetLastWriteTime(filePath),
                            AESKeySize = 256
                        };

                        zipStream.PutNextEntry(entry);

                        using (var fs = File.OpenRead(filePath))
                        {
                            fs.CopyTo(zipStream);
                        }

                        zipStream.CloseEntry();
                    }
                }

                // Finish writes the zip central directory; without it the archive could not be
                // opened.
                zipStream.Finish();
                zipStream.Close();
            }
        }

        private void ButtonListaAllegati_Click(object sender, EventArgs e)
        {
            // The dialog gets the full cache; a non-empty Selected narrows it to attachments with
            // that IdFascicolo, and an empty Selected shows them all.
            using (frmListaAllegatiEstesa frm = new frmListaAllegatiEstesa(allegati, letturaDaDbLogica))
            {
                frm.ShowDialog();
                List<ExtendedAttachment> lstFiltered = null;
                if (!string.IsNullOrEmpty(frm.Selected))
                {
                    lstFiltered = allegati.FindAll((a) => a.IdFascicolo == frm.Selected);
                }
                else
                {
                    lstFiltered = allegati;
                }
                // Resets to the first page so the page index cannot point past the end of a
                // shorter filtered list.
                currentPage = 1;
                PopolaListaAllegati(lstFiltered);
            }
        }

        private void CloudLogica_cloudError(object sender, EventArgs e)
        {
            logger.Error("Disabling cloud for an error");
            // Refreshes the cloud-related controls after the cloud logic reports an error.
            DoCloudActions();
        }

        public void InitLog()
        {
            try
            {
                // Reads the config from the LogCfg folder under the application directory.
                string logConfigFile = System.IO.Path.Combine(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LogCfg"), "GestioneAllegati.log.xml");
                if (File.Exists(logConfigFile))
                {
                    // The repository is configured only once, so a second form does not reload the
                    // config.
                    if (!log4net.LogManager.GetRepository().Configured)
                    {
                        log4net.Config.XmlConfigurator.Configure(new FileInfo(logConfigFile));
                    }
                    logger = LogManager.GetLogger(typeof(frmGestioneAllegati));
                }
                else
                {
                    logger = LogManager.GetLogger(typeof(frmGestioneAllegati));
                }
            }
            catch
            {

            }
        }


        private void CercaPazienti()
        {
            using (frmPazienti frm = new frmPazienti(medicoLoggato.IdMw.IdStr))
            {
                // On cancel pazienteVisitato stays null and Load closes the form.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    pazienteVisitato = frm.PazienteSelezionato;
                }
            }
        }
        /// <summary>
        /// Pages are one-based: page 3 with size 50 skips 100 items and takes the next 50, indices
        /// 100 to 149. A page past the end returns an empty list.
        /// </summary>
        private static IList<ExtendedAttachment> GetPage(IList<ExtendedAttachment> list, int pageNumber, int pageSize = 100)
        {
            return list.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
        }
        /// <summary>
        /// Rebuilds the panel with one ctrlSingleFile per attachment on currentPage and updates the
        /// page label. It also disables the selection-dependent buttons and clears the note area,
        /// because the selection is lost.
        /// </summary>
        private void PopolaListaAllegati(List<ExtendedAttachment> allegati = null)
        {
            try
            {
                isLoading = true;
                this.SuspendLayout();
                // Disposing a control removes it from its parent's Controls collection, so the
                // loop runs backwards to keep the remaining indices valid.
                for (int i = flowLayoutPanelAllegati.Controls.Count - 1; i >= 0; i--)
                {
                    flowLayoutPanelAllegati.Controls[i].Dispose();
                }
                flowLayoutPanelAllegati.Controls.Clear();

                // The previously shown control has just been disposed, so the reference is
                // cleared.
                ctrlAllegatoVisualizzato = null;

                // Integer ceiling division: 120 items gives (120 + 49) / 50 = 3 pages, and 0 items
                // gives 0, which is then raised to 1.
                totalpages = (allegati.Count + pageSize - 1) / pageSize;

                //+pageSize-1 serve per arrotondare per eccesso il valore.
                if (totalpages == 0)
                {
                    totalpages = 1;
                }
                lblPage.Text = string.Format("{0} di {1}", currentPage.ToString(), totalpages);
                lblPage.Update();

                var page = GetPage(allegati, currentPage, pageSize);
                foreach (ExtendedAttachment att in page)
                {
                    // Each control receives this attachment's own cloud flag plus the global cloud
                    // state and size limit.
                    bool cloudEnabled = cloudLogica.CheckIdCloud(att.AllegatoOriginario);
                    ctrlSingleFile flpContr = new ctrlSingleFile(att, cloudEnabled, cloudLogica.CloudEnabled, cloudLogica.MaxSize);

                    // Subscribing both events lets the form show a clicked attachment and track
                    // checkbox selection.
                    flpContr.ReadAllegato += ctrlAllegato_ReadAllegato;
                    flpContr.SingleFileCheckedChanged += ctrlAllegato_SingleFileCheckedChanged;
                    flowLayoutPanelAllegati.Controls.Add(flpContr);
                }


                DisabilitaBottone(buttonDelete);
                DisabilitaBottone(buttonCollegaAcc);
                DisabilitaBottone(buttonUpload);
                DisabilitaBottone(buttonDownload);
                DisabilitaBottone(buttonCancellaSoloCloud);
                ResetNoteDocumenti();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            finally
            {
                // ResumeLayout is in the finally block so layout is resumed even when building the
                // page throws.
                this.ResumeLayout();
                isLoading = false;
            }
        }
    }
}
