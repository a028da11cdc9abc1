using System;
using System.Drawing;
using System.Windows.Forms;
using Millennium.PdfiumViewer;

namespace GestioneAllegati
{
    partial class frmGestioneAllegati
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelTop = new Panel();
            this.tableLayoutPanelTopCenter = new TableLayoutPanel();
            this.labelNota = new Label();
            this.textBoxNota = new TextBox();
            this.panelAzioniNota = new Panel();
            this.buttonSalvaNota = new Button();
            this.panelTopLeft = new Panel();
            this.labelAzioni = new Label();
            this.buttonDelete = new Button();
            this.buttonCollegaAcc = new Button();
            this.buttonUpload = new Button();
            this.buttonDownload = new Button();
            this.buttonCancellaSoloCloud = new Button();
            this.buttonVisualizzazioneCloud = new Button();
            this.panelLeft = new Panel();
            this.flowLayoutPanelAllegati = new FlowLayoutPanel();
            this.panelPagine = new Panel();
            this.buttonPaginaPrecedente = new Button();
            this.lblPage = new Label();
            this.buttonPaginaSuccessiva = new Button();
            this.panelFiltri = new Panel();
            this.groupBoxData = new GroupBox();
            this.checkBoxDataApplica = new CheckBox();
            this.labelDataDa = new Label();
            this.dateTimePickerDa = new DateTimePicker();
            this.labelA = new Label();
            this.dateTimePickerA = new DateTimePicker();
            this.groupBoxFiltriCloud = new GroupBox();
            this.radioButtonTuttiCloud = new RadioButton();
            this.radioButtonUploaded = new RadioButton();
            this.radioButtonNoCloud = new RadioButton();
            this.panelSelectFilter = new Panel();
            this.labelNumSelezionati = new Label();
            this.buttonSelectAll = new Button();
            this.buttonDeselezionaTutto = new Button();
            this.panelMain = new Panel();
            this.documentViewerMain = new Gnostice.Documents.Controls.WinForms.DocumentViewer();
            this.richTextBox1 = new RichTextBoxPrintCtrl();
            this.webBrowser1 = new WebBrowser();
            this.pdfRenderer1 = new PdfRenderer();
            this.pdfViewerContextMenu = new ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new ToolStripMenuItem();
            this.ctrlPdfReader1 = new ctrlPdfReader();
            this.ctrlUnknownType1 = new ctrlUnknownType();
            this.panelBottomSearch = new Panel();
            this.textBoxSearchPdf = new TextBox();
            this.buttonSearchPdf = new Button();
            this.buttonNextResult = new Button();
            this.labelNessunRisultato = new Label();
            this.toolStripDocument = new ToolStrip();
            this.toolStripButtonZoomOut = new ToolStripButton();
            this.toolStripTextBoxZoom = new ToolStripTextBox();
            this.toolStripLabelPercent = new ToolStripLabel();
            this.toolStripButtonZoomIn = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButtonActualSize = new ToolStripButton();
            this.toolStripButtonFitPage = new ToolStripButton();
            this.toolStripButtonLarghezza = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButtonRuotaAntiorario = new ToolStripButton();
            this.toolStripButtonRuotaOrario = new ToolStripButton();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.toolStripLabel1 = new ToolStripLabel();
            this.statusStripBottom = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.toolStrip1 = new ToolStrip();
            this.toolStripDropDownButtonNew = new ToolStripDropDownButton();
            this.nuovoToolStripMenuItem = new ToolStripMenuItem();
            this.daScannerToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripButtonStampa = new ToolStripButton();
            this.toolStripButtonExport = new ToolStripButton();
            this.toolStripApriDef = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolStripButtonInviaTuttiCloud = new ToolStripButton();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.toolStripLabelCloud = new ToolStripLabel();
            this.toolStripButtonImpostazioni = new ToolStripButton();
            this.toolStripButtonNotifica = new ToolStripButton();
            this.openFileDialogDaFile = new OpenFileDialog();
            this.printDialog1 = new PrintDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog1 = new PrintPreviewDialog();
            this.toolTip1 = new ToolTip(this.components);
            this.saveFileDialog1 = new SaveFileDialog();
            this.panelTop.SuspendLayout();
            this.tableLayoutPanelTopCenter.SuspendLayout();
            this.panelAzioniNota.SuspendLayout();
            this.panelTopLeft.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelPagine.SuspendLayout();
            this.panelFiltri.SuspendLayout();
            this.groupBoxData.SuspendLayout();
            this.groupBoxFiltriCloud.SuspendLayout();
            this.panelSelectFilter.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.pdfViewerContextMenu.SuspendLayout();
            this.panelBottomSearch.SuspendLayout();
            this.toolStripDocument.SuspendLayout();
            this.statusStripBottom.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.tableLayoutPanelTopCenter);
            this.panelTop.Controls.Add(this.panelTopLeft);
            this.panelTop.Dock = DockStyle.Top;
            this.panelTop.Location = new Point(300, 25);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new Size(900, 110);
            this.panelTop.TabIndex = 2;
            // 
            // tableLayoutPanelTopCenter
            // 
            this.tableLayoutPanelTopCenter.ColumnCount = 2;
            this.tableLayoutPanelTopCenter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 80F));
            this.tableLayoutPanelTopCenter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            this.tableLayoutPanelTopCenter.Controls.Add(this.labelNota, 0, 0);
            this.tableLayoutPanelTopCenter.Controls.Add(this.textBoxNota, 0, 1);
            this.tableLayoutPanelTopCenter.Controls.Add(this.panelAzioniNota, 1, 1);
            this.tableLayoutPanelTopCenter.Dock = DockStyle.Fill;
            this.tableLayoutPanelTopCenter.Location = new Point(300, 0);
            this.tableLayoutPanelTopCenter.Name = "tableLayoutPanelTopCenter";
            this.tableLayoutPanelTopCenter.RowCount = 2;
            this.tableLayoutPanelTopCenter.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tableLayoutPanelTopCenter.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelTopCenter.Size = new Size(600, 110);
            this.tableLayoutPanelTopCenter.TabIndex = 1;
            // 
            // labelNota
            // 
            this.labelNota.AutoSize = true;
            this.labelNota.Location = new Point(3, 3);
            this.labelNota.Margin = new Padding(3, 3, 3, 3);
            this.labelNota.Name = "labelNota";
            this.labelNota.Size = new Size(30, 13);
            this.labelNota.TabIndex = 0;
            this.labelNota.Text = "Nota";
            // 
            // textBoxNota
            // 
            this.textBoxNota.Dock = DockStyle.Fill;
            this.textBoxNota.Location = new Point(3, 22);
            this.textBoxNota.Multiline = true;
            this.textBoxNota.Name = "textBoxNota";
            this.textBoxNota.ScrollBars = ScrollBars.Vertical;
            this.textBoxNota.Size = new Size(474, 85);
            this.textBoxNota.TabIndex = 1;
            // 
            // panelAzioniNota
            // 
            this.panelAzioniNota.Controls.Add(this.buttonSalvaNota);
            this.panelAzioniNota.Dock = DockStyle.Fill;
            this.panelAzioniNota.Location = new Point(483, 22);
            this.panelAzioniNota.Name = "panelAzioniNota";
            this.panelAzioniNota.Size = new Size(114, 85);
            this.panelAzioniNota.TabIndex = 2;
            // 
            // buttonSalvaNota
            // 
            this.buttonSalvaNota.Location = new Point(3, 3);
            this.buttonSalvaNota.Name = "buttonSalvaNota";
            this.buttonSalvaNota.Size = new Size(100, 26);
            this.buttonSalvaNota.TabIndex = 0;
            this.buttonSalvaNota.Text = "Salva nota";
            this.buttonSalvaNota.UseVisualStyleBackColor = true;
            this.buttonSalvaNota.Click += new EventHandler(this.buttonSalvaNota_Click);
            // 
            // panelTopLeft
            // 
            this.panelTopLeft.Controls.Add(this.labelAzioni);
            this.panelTopLeft.Controls.Add(this.buttonDelete);
            this.panelTopLeft.Controls.Add(this.buttonCollegaAcc);
            this.panelTopLeft.Controls.Add(this.buttonUpload);
            this.panelTopLeft.Controls.Add(this.buttonDownload);
            this.panelTopLeft.Controls.Add(this.buttonCancellaSoloCloud);
            this.panelTopLeft.Controls.Add(this.buttonVisualizzazioneCloud);
            this.panelTopLeft.Dock = DockStyle.Left;
            this.panelTopLeft.Location = new Point(0, 0);
            this.panelTopLeft.Name = "panelTopLeft";
            this.panelTopLeft.Size = new Size(300, 110);
            this.panelTopLeft.TabIndex = 0;
            // 
            // labelAzioni
            // 
            this.labelAzioni.AutoSize = true;
            this.labelAzioni.Location = new Point(6, 4);
            this.labelAzioni.Name = "labelAzioni";
            this.labelAzioni.Size = new Size(37, 13);
            this.labelAzioni.TabIndex = 0;
            this.labelAzioni.Text = "Azioni";
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new Point(6, 22);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new Size(140, 26);
            this.buttonDelete.TabIndex = 1;
            this.buttonDelete.Text = "Elimina";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new EventHandler(this.buttonDelete_Click);
            // 
            // buttonCollegaAcc
            // 
            this.buttonCollegaAcc.Location = new Point(152, 22);
            this.buttonCollegaAcc.Name = "buttonCollegaAcc";
            this.buttonCollegaAcc.Size = new Size(140, 26);
            this.buttonCollegaAcc.TabIndex = 2;
            this.buttonCollegaAcc.Text = "Collega";
            this.buttonCollegaAcc.UseVisualStyleBackColor = true;
            this.buttonCollegaAcc.Click += new EventHandler(this.buttonCollegaAcc_Click);
            // 
            // buttonUpload
            // 
            this.buttonUpload.Location = new Point(6, 50);
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.Size = new Size(140, 26);
            this.buttonUpload.TabIndex = 3;
            this.buttonUpload.Text = "Carica su cloud";
            this.buttonUpload.UseVisualStyleBackColor = true;
            this.buttonUpload.Click += new EventHandler(this.buttonUpload_Click);
            // 
            // buttonDownload
            // 
            this.buttonDownload.Location = new Point(152, 50);
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.Size = new Size(140, 26);
            this.buttonDownload.TabIndex = 4;
            this.buttonDownload.Text = "Scarica dal cloud";
            this.buttonDownload.UseVisualStyleBackColor = true;
            this.buttonDownload.Click += new EventHandler(this.buttonDownload_Click);
            // 
            // buttonCancellaSoloCloud
            // 
            this.buttonCancellaSoloCloud.Location = new Point(6, 78);
            this.buttonCancellaSoloCloud.Name = "buttonCancellaSoloCloud";
            this.buttonCancellaSoloCloud.Size = new Size(140, 26);
            this.buttonCancellaSoloCloud.TabIndex = 5;
            this.buttonCancellaSoloCloud.Text = "Elimina dal cloud";
            this.buttonCancellaSoloCloud.UseVisualStyleBackColor = true;
            this.buttonCancellaSoloCloud.Click += new EventHandler(this.buttonCancellaSoloCloud_Click);
            // 
            // buttonVisualizzazioneCloud
            // 
            this.buttonVisualizzazioneCloud.Location = new Point(152, 78);
            this.buttonVisualizzazioneCloud.Name = "buttonVisualizzazioneCloud";
            this.buttonVisualizzazioneCloud.Size = new Size(140, 26);
            this.buttonVisualizzazioneCloud.TabIndex = 6;
            this.buttonVisualizzazioneCloud.Text = "Visualizza cloud";
            this.buttonVisualizzazioneCloud.UseVisualStyleBackColor = true;
            this.buttonVisualizzazioneCloud.Click += new EventHandler(this.buttonVisualizzazioneCloud_Click);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.flowLayoutPanelAllegati);
            this.panelLeft.Controls.Add(this.panelPagine);
            this.panelLeft.Controls.Add(this.panelFiltri);
            this.panelLeft.Dock = DockStyle.Left;
            this.panelLeft.Location = new Point(0, 25);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new Size(300, 693);
            this.panelLeft.TabIndex = 1;
            // 
            // flowLayoutPanelAllegati
            // 
            this.flowLayoutPanelAllegati.AutoScroll = true;
            this.flowLayoutPanelAllegati.BackColor = Color.White;
            this.flowLayoutPanelAllegati.Dock = DockStyle.Fill;
            this.flowLayoutPanelAllegati.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanelAllegati.Location = new Point(0, 250);
            this.flowLayoutPanelAllegati.Name = "flowLayoutPanelAllegati";
            this.flowLayoutPanelAllegati.Size = new Size(300, 409);
            this.flowLayoutPanelAllegati.TabIndex = 1;
            this.flowLayoutPanelAllegati.WrapContents = false;
            // 
            // panelPagine
            // 
            this.panelPagine.Controls.Add(this.buttonPaginaPrecedente);
            this.panelPagine.Controls.Add(this.lblPage);
            this.panelPagine.Controls.Add(this.buttonPaginaSuccessiva);
            this.panelPagine.Dock = DockStyle.Bottom;
            this.panelPagine.Location = new Point(0, 659);
            this.panelPagine.Name = "panelPagine";
            this.panelPagine.Size = new Size(300, 34);
            this.panelPagine.TabIndex = 2;
            // 
            // buttonPaginaPrecedente
            // 
            this.buttonPaginaPrecedente.Location = new Point(6, 4);
            this.buttonPaginaPrecedente.Name = "buttonPaginaPrecedente";
            this.buttonPaginaPrecedente.Size = new Size(40, 26);
            this.buttonPaginaPrecedente.TabIndex = 0;
            this.buttonPaginaPrecedente.Text = "<";
            this.buttonPaginaPrecedente.UseVisualStyleBackColor = true;
            this.buttonPaginaPrecedente.Click += new EventHandler(this.buttonPaginaPrecedente_Click);
            // 
            // lblPage
            // 
            this.lblPage.AutoSize = true;
            this.lblPage.Location = new Point(56, 10);
            this.lblPage.Name = "lblPage";
            this.lblPage.Size = new Size(36, 13);
            this.lblPage.TabIndex = 1;
            this.lblPage.Text = "1 di 1";
            // 
            // buttonPaginaSuccessiva
            // 
            this.buttonPaginaSuccessiva.Location = new Point(130, 4);
            this.buttonPaginaSuccessiva.Name = "buttonPaginaSuccessiva";
            this.buttonPaginaSuccessiva.Size = new Size(40, 26);
            this.buttonPaginaSuccessiva.TabIndex = 2;
            this.buttonPaginaSuccessiva.Text = ">";
            this.buttonPaginaSuccessiva.UseVisualStyleBackColor = true;
            this.buttonPaginaSuccessiva.Click += new EventHandler(this.buttonPaginaSuccessiva_Click);
            // 
            // panelFiltri
            // 
            this.panelFiltri.Controls.Add(this.groupBoxData);
            this.panelFiltri.Controls.Add(this.groupBoxFiltriCloud);
            this.panelFiltri.Controls.Add(this.panelSelectFilter);
            this.panelFiltri.Dock = DockStyle.Top;
            this.panelFiltri.Location = new Point(0, 0);
            this.panelFiltri.Name = "panelFiltri";
            this.panelFiltri.Size = new Size(300, 250);
            this.panelFiltri.TabIndex = 0;
            // 
            // groupBoxData
            // 
            this.groupBoxData.Controls.Add(this.checkBoxDataApplica);
            this.groupBoxData.Controls.Add(this.labelDataDa);
            this.groupBoxData.Controls.Add(this.dateTimePickerDa);
            this.groupBoxData.Controls.Add(this.labelA);
            this.groupBoxData.Controls.Add(this.dateTimePickerA);
            this.groupBoxData.Location = new Point(3, 3);
            this.groupBoxData.Name = "groupBoxData";
            this.groupBoxData.Size = new Size(294, 90);
            this.groupBoxData.TabIndex = 0;
            this.groupBoxData.TabStop = false;
            this.groupBoxData.Text = "Filtro per data";
            // 
            // checkBoxDataApplica
            // 
            this.checkBoxDataApplica.AutoSize = true;
            this.checkBoxDataApplica.Location = new Point(10, 19);
            this.checkBoxDataApplica.Name = "checkBoxDataApplica";
            this.checkBoxDataApplica.Size = new Size(62, 17);
            this.checkBoxDataApplica.TabIndex = 0;
            this.checkBoxDataApplica.Text = "Applica";
            this.checkBoxDataApplica.UseVisualStyleBackColor = true;
            this.checkBoxDataApplica.CheckedChanged += new EventHandler(this.checkBoxDataApplica_CheckedChanged);
            // 
            // labelDataDa
            // 
            this.labelDataDa.AutoSize = true;
            this.labelDataDa.Location = new Point(10, 48);
            this.labelDataDa.Name = "labelDataDa";
            this.labelDataDa.Size = new Size(24, 13);
            this.labelDataDa.TabIndex = 1;
            this.labelDataDa.Text = "Da:";
            // 
            // dateTimePickerDa
            // 
            this.dateTimePickerDa.Format = DateTimePickerFormat.Short;
            this.dateTimePickerDa.Location = new Point(38, 44);
            this.dateTimePickerDa.Name = "dateTimePickerDa";
            this.dateTimePickerDa.Size = new Size(100, 20);
            this.dateTimePickerDa.TabIndex = 2;
            this.dateTimePickerDa.ValueChanged += new EventHandler(this.dateTimePicker_ValueChanged);
            // 
            // labelA
            // 
            this.labelA.AutoSize = true;
            this.labelA.Location = new Point(148, 48);
            this.labelA.Name = "labelA";
            this.labelA.Size = new Size(17, 13);
            this.labelA.TabIndex = 3;
            this.labelA.Text = "A:";
            // 
            // dateTimePickerA
            // 
            this.dateTimePickerA.Format = DateTimePickerFormat.Short;
            this.dateTimePickerA.Location = new Point(170, 44);
            this.dateTimePickerA.Name = "dateTimePickerA";
            this.dateTimePickerA.Size = new Size(100, 20);
            this.dateTimePickerA.TabIndex = 4;
            this.dateTimePickerA.ValueChanged += new EventHandler(this.dateTimePicker_ValueChanged);
            // 
            // groupBoxFiltriCloud
            // 
            this.groupBoxFiltriCloud.Controls.Add(this.radioButtonTuttiCloud);
            this.groupBoxFiltriCloud.Controls.Add(this.radioButtonUploaded);
            this.groupBoxFiltriCloud.Controls.Add(this.radioButtonNoCloud);
            this.groupBoxFiltriCloud.Location = new Point(3, 96);
            this.groupBoxFiltriCloud.Name = "groupBoxFiltriCloud";
            this.groupBoxFiltriCloud.Size = new Size(294, 80);
            this.groupBoxFiltriCloud.TabIndex = 1;
            this.groupBoxFiltriCloud.TabStop = false;
            this.groupBoxFiltriCloud.Text = "Filtro cloud";
            this.groupBoxFiltriCloud.Visible = false;
            // 
            // radioButtonTuttiCloud
            // 
            this.radioButtonTuttiCloud.AutoSize = true;
            this.radioButtonTuttiCloud.Checked = true;
            this.radioButtonTuttiCloud.Location = new Point(10, 19);
            this.radioButtonTuttiCloud.Name = "radioButtonTuttiCloud";
            this.radioButtonTuttiCloud.Size = new Size(47, 17);
            this.radioButtonTuttiCloud.TabIndex = 0;
            this.radioButtonTuttiCloud.TabStop = true;
            this.radioButtonTuttiCloud.Text = "Tutti";
            this.radioButtonTuttiCloud.UseVisualStyleBackColor = true;
            this.radioButtonTuttiCloud.CheckedChanged += new EventHandler(this.radioButtonFiltroCloud_CheckedChanged);
            // 
            // radioButtonUploaded
            // 
            this.radioButtonUploaded.AutoSize = true;
            this.radioButtonUploaded.Location = new Point(10, 38);
            this.radioButtonUploaded.Name = "radioButtonUploaded";
            this.radioButtonUploaded.Size = new Size(69, 17);
            this.radioButtonUploaded.TabIndex = 1;
            this.radioButtonUploaded.Text = "Sul cloud";
            this.radioButtonUploaded.UseVisualStyleBackColor = true;
            this.radioButtonUploaded.CheckedChanged += new EventHandler(this.radioButtonFiltroCloud_CheckedChanged);
            // 
            // radioButtonNoCloud
            // 
            this.radioButtonNoCloud.AutoSize = true;
            this.radioButtonNoCloud.Location = new Point(10, 57);
            this.radioButtonNoCloud.Name = "radioButtonNoCloud";
            this.radioButtonNoCloud.Size = new Size(88, 17);
            this.radioButtonNoCloud.TabIndex = 2;
            this.radioButtonNoCloud.Text = "Non sul cloud";
            this.radioButtonNoCloud.UseVisualStyleBackColor = true;
            this.radioButtonNoCloud.CheckedChanged += new EventHandler(this.radioButtonFiltroCloud_CheckedChanged);
            // 
            // panelSelectFilter
            // 
            this.panelSelectFilter.Controls.Add(this.labelNumSelezionati);
            this.panelSelectFilter.Controls.Add(this.buttonSelectAll);
            this.panelSelectFilter.Controls.Add(this.buttonDeselezionaTutto);
            this.panelSelectFilter.Dock = DockStyle.Bottom;
            this.panelSelectFilter.Location = new Point(0, 186);
            this.panelSelectFilter.Name = "panelSelectFilter";
            this.panelSelectFilter.Size = new Size(300, 64);
            this.panelSelectFilter.TabIndex = 2;
            // 
            // labelNumSelezionati
            // 
            this.labelNumSelezionati.AutoSize = true;
            this.labelNumSelezionati.Location = new Point(6, 6);
            this.labelNumSelezionati.Name = "labelNumSelezionati";
            this.labelNumSelezionati.Size = new Size(132, 13);
            this.labelNumSelezionati.TabIndex = 0;
            this.labelNumSelezionati.Text = "(Allegati selezionati: 0)";
            // 
            // buttonSelectAll
            // 
            this.buttonSelectAll.Location = new Point(228, 2);
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new Size(66, 26);
            this.buttonSelectAll.TabIndex = 2;
            this.buttonSelectAll.Text = "Tutti";
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new EventHandler(this.buttonSelectAll_Click);
            // 
            // buttonDeselezionaTutto
            // 
            this.buttonDeselezionaTutto.Location = new Point(228, 32);
            this.buttonDeselezionaTutto.Name = "buttonDeselezionaTutto";
            this.buttonDeselezionaTutto.Size = new Size(66, 26);
            this.buttonDeselezionaTutto.TabIndex = 3;
            this.buttonDeselezionaTutto.Text = "Nessuno";
            this.buttonDeselezionaTutto.UseVisualStyleBackColor = true;
            this.buttonDeselezionaTutto.Click += new EventHandler(this.buttonDeselezionaTutto_Click);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.documentViewerMain);
            this.panelMain.Controls.Add(this.richTextBox1);
            this.panelMain.Controls.Add(this.webBrowser1);
            this.panelMain.Controls.Add(this.pdfRenderer1);
            this.panelMain.Controls.Add(this.ctrlPdfReader1);
            this.panelMain.Controls.Add(this.ctrlUnknownType1);
            this.panelMain.Controls.Add(this.panelBottomSearch);
            this.panelMain.Controls.Add(this.toolStripDocument);
            this.panelMain.Dock = DockStyle.Fill;
            this.panelMain.Location = new Point(300, 135);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(900, 583);
            this.panelMain.TabIndex = 3;
            // 
            // documentViewerMain
            // 
            this.documentViewerMain.Dock = DockStyle.Fill;
            this.documentViewerMain.Location = new Point(0, 25);
            this.documentViewerMain.Name = "documentViewerMain";
            this.documentViewerMain.Size = new Size(900, 558);
            this.documentViewerMain.TabIndex = 2;
            this.documentViewerMain.Visible = false;
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = Color.White;
            this.richTextBox1.Dock = DockStyle.Fill;
            this.richTextBox1.Location = new Point(0, 25);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new Size(900, 558);
            this.richTextBox1.TabIndex = 3;
            this.richTextBox1.Text = "";
            this.richTextBox1.Visible = false;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Location = new Point(0, 25);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new Size(900, 558);
            this.webBrowser1.TabIndex = 4;
            this.webBrowser1.Visible = false;
            // 
            // pdfRenderer1
            // 
            this.pdfRenderer1.ContextMenuStrip = this.pdfViewerContextMenu;
            this.pdfRenderer1.Dock = DockStyle.Fill;
            this.pdfRenderer1.Location = new Point(0, 25);
            this.pdfRenderer1.Name = "pdfRenderer1";
            this.pdfRenderer1.Size = new Size(900, 558);
            this.pdfRenderer1.TabIndex = 5;
            this.pdfRenderer1.Visible = false;
            // 
            // pdfViewerContextMenu
            // 
            this.pdfViewerContextMenu.Items.AddRange(new ToolStripItem[] {
            this.copyToolStripMenuItem});
            this.pdfViewerContextMenu.Name = "pdfViewerContextMenu";
            this.pdfViewerContextMenu.Size = new Size(103, 26);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new Size(102, 22);
            this.copyToolStripMenuItem.Text = "Copia";
            this.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // ctrlPdfReader1
            // 
            this.ctrlPdfReader1.Dock = DockStyle.Fill;
            this.ctrlPdfReader1.Location = new Point(0, 25);
            this.ctrlPdfReader1.Name = "ctrlPdfReader1";
            this.ctrlPdfReader1.Size = new Size(900, 558);
            this.ctrlPdfReader1.TabIndex = 6;
            this.ctrlPdfReader1.Visible = false;
            // 
            // ctrlUnknownType1
            // 
            this.ctrlUnknownType1.Dock = DockStyle.Fill;
            this.ctrlUnknownType1.Location = new Point(0, 25);
            this.ctrlUnknownType1.Name = "ctrlUnknownType1";
            this.ctrlUnknownType1.Size = new Size(900, 558);
            this.ctrlUnknownType1.TabIndex = 7;
            this.ctrlUnknownType1.Visible = false;
            // 
            // panelBottomSearch
            // 
            this.panelBottomSearch.Controls.Add(this.textBoxSearchPdf);
            this.panelBottomSearch.Controls.Add(this.buttonSearchPdf);
            this.panelBottomSearch.Controls.Add(this.buttonNextResult);
            this.panelBottomSearch.Controls.Add(this.labelNessunRisultato);
            this.panelBottomSearch.Dock = DockStyle.Bottom;
            this.panelBottomSearch.Location = new Point(0, 549);
            this.panelBottomSearch.Name = "panelBottomSearch";
            this.panelBottomSearch.Size = new Size(900, 34);
            this.panelBottomSearch.TabIndex = 1;
            this.panelBottomSearch.Visible = false;
            // 
            // textBoxSearchPdf
            // 
            this.textBoxSearchPdf.Location = new Point(6, 7);
            this.textBoxSearchPdf.Name = "textBoxSearchPdf";
            this.textBoxSearchPdf.Size = new Size(200, 20);
            this.textBoxSearchPdf.TabIndex = 0;
            // 
            // buttonSearchPdf
            // 
            this.buttonSearchPdf.Location = new Point(212, 4);
            this.buttonSearchPdf.Name = "buttonSearchPdf";
            this.buttonSearchPdf.Size = new Size(80, 26);
            this.buttonSearchPdf.TabIndex = 1;
            this.buttonSearchPdf.Text = "Cerca";
            this.buttonSearchPdf.UseVisualStyleBackColor = true;
            this.buttonSearchPdf.Click += new EventHandler(this.buttonSearchPdf_Click);
            // 
            // buttonNextResult
            // 
            this.buttonNextResult.Location = new Point(298, 4);
            this.buttonNextResult.Name = "buttonNextResult";
            this.buttonNextResult.Size = new Size(90, 26);
            this.buttonNextResult.TabIndex = 2;
            this.buttonNextResult.Text = "Successivo";
            this.buttonNextResult.UseVisualStyleBackColor = true;
            this.buttonNextResult.Click += new EventHandler(this.buttonNextResult_Click);
            // 
            // labelNessunRisultato
            // 
            this.labelNessunRisultato.AutoSize = true;
            this.labelNessunRisultato.Location = new Point(396, 10);
            this.labelNessunRisultato.Name = "labelNessunRisultato";
            this.labelNessunRisultato.Size = new Size(88, 13);
            this.labelNessunRisultato.TabIndex = 3;
            this.labelNessunRisultato.Text = "Nessun risultato";
            this.labelNessunRisultato.Visible = false;
            // 
            // toolStripDocument
            // 
            this.toolStripDocument.Items.AddRange(new ToolStripItem[] {
            this.toolStripButtonZoomOut,
            this.toolStripTextBoxZoom,
            this.toolStripLabelPercent,
            this.toolStripButtonZoomIn,
            this.toolStripSeparator1,
            this.toolStripButtonActualSize,
            this.toolStripButtonFitPage,
            this.toolStripButtonLarghezza,
            this.toolStripSeparator2,
            this.toolStripButtonRuotaAntiorario,
            this.toolStripButtonRuotaOrario,
            this.toolStripSeparator6,
            this.toolStripLabel1});
            this.toolStripDocument.Location = new Point(0, 0);
            this.toolStripDocument.Name = "toolStripDocument";
            this.toolStripDocument.Size = new Size(900, 25);
            this.toolStripDocument.TabIndex = 0;
            this.toolStripDocument.Text = "toolStripDocument";
            // 
            // toolStripButtonZoomOut
            // 
            this.toolStripButtonZoomOut.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
            this.toolStripButtonZoomOut.Size = new Size(23, 22);
            this.toolStripButtonZoomOut.Text = "-";
            this.toolStripButtonZoomOut.Click += new EventHandler(this.toolStripButtonZoomOut_Click);
            // 
            // toolStripTextBoxZoom
            // 
            this.toolStripTextBoxZoom.Name = "toolStripTextBoxZoom";
            this.toolStripTextBoxZoom.Size = new Size(40, 25);
            this.toolStripTextBoxZoom.Text = "100";
            this.toolStripTextBoxZoom.KeyDown += new KeyEventHandler(this.toolStripTextBoxZoom_KeyDown);
            // 
            // toolStripLabelPercent
            // 
            this.toolStripLabelPercent.Name = "toolStripLabelPercent";
            this.toolStripLabelPercent.Size = new Size(17, 22);
            this.toolStripLabelPercent.Text = "%";
            // 
            // toolStripButtonZoomIn
            // 
            this.toolStripButtonZoomIn.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonZoomIn.Name = "toolStripButtonZoomIn";
            this.toolStripButtonZoomIn.Size = new Size(23, 22);
            this.toolStripButtonZoomIn.Text = "+";
            this.toolStripButtonZoomIn.Click += new EventHandler(this.toolStripButtonZoomIn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // toolStripButtonActualSize
            // 
            this.toolStripButtonActualSize.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonActualSize.Name = "toolStripButtonActualSize";
            this.toolStripButtonActualSize.Size = new Size(39, 22);
            this.toolStripButtonActualSize.Text = "100%";
            this.toolStripButtonActualSize.Click += new EventHandler(this.toolStripButtonActualSize_Click);
            // 
            // toolStripButtonFitPage
            // 
            this.toolStripButtonFitPage.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonFitPage.Name = "toolStripButtonFitPage";
            this.toolStripButtonFitPage.Size = new Size(81, 22);
            this.toolStripButtonFitPage.Text = "Pagina intera";
            this.toolStripButtonFitPage.Click += new EventHandler(this.toolStripButtonFitPage_Click);
            // 
            // toolStripButtonLarghezza
            // 
            this.toolStripButtonLarghezza.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonLarghezza.Name = "toolStripButtonLarghezza";
            this.toolStripButtonLarghezza.Size = new Size(102, 22);
            this.toolStripButtonLarghezza.Text = "Larghezza pagina";
            this.toolStripButtonLarghezza.Click += new EventHandler(this.toolStripButtonLarghezza_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // toolStripButtonRuotaAntiorario
            // 
            this.toolStripButtonRuotaAntiorario.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonRuotaAntiorario.Name = "toolStripButtonRuotaAntiorario";
            this.toolStripButtonRuotaAntiorario.Size = new Size(97, 22);
            this.toolStripButtonRuotaAntiorario.Text = "Ruota a sinistra";
            this.toolStripButtonRuotaAntiorario.Click += new EventHandler(this.toolStripButtonRuotaAntiorario_Click);
            // 
            // toolStripButtonRuotaOrario
            // 
            this.toolStripButtonRuotaOrario.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonRuotaOrario.Name = "toolStripButtonRuotaOrario";
            this.toolStripButtonRuotaOrario.Size = new Size(91, 22);
            this.toolStripButtonRuotaOrario.Text = "Ruota a destra";
            this.toolStripButtonRuotaOrario.Click += new EventHandler(this.toolStripButtonRuotaOrario_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(0, 22);
            this.toolStripLabel1.Text = "";
            // 
            // statusStripBottom
            // 
            this.statusStripBottom.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStripBottom.Location = new Point(0, 718);
            this.statusStripBottom.Name = "statusStripBottom";
            this.statusStripBottom.Size = new Size(1200, 22);
            this.statusStripBottom.TabIndex = 4;
            this.statusStripBottom.Text = "statusStripBottom";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new Size(43, 17);
            this.toolStripStatusLabel1.Text = "Pronto";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripDropDownButtonNew,
            this.toolStripSeparator3,
            this.toolStripButtonStampa,
            this.toolStripButtonExport,
            this.toolStripApriDef,
            this.toolStripSeparator4,
            this.toolStripButtonInviaTuttiCloud,
            this.toolStripSeparator5,
            this.toolStripLabelCloud});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(1200, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripDropDownButtonNew
            // 
            this.toolStripDropDownButtonNew.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonNew.DropDownItems.AddRange(new ToolStripItem[] {
            this.nuovoToolStripMenuItem,
            this.daScannerToolStripMenuItem});
            this.toolStripDropDownButtonNew.Name = "toolStripDropDownButtonNew";
            this.toolStripDropDownButtonNew.Size = new Size(52, 22);
            this.toolStripDropDownButtonNew.Text = "Nuovo";
            // 
            // nuovoToolStripMenuItem
            // 
            this.nuovoToolStripMenuItem.Name = "nuovoToolStripMenuItem";
            this.nuovoToolStripMenuItem.Size = new Size(150, 22);
            this.nuovoToolStripMenuItem.Text = "Da file...";
            this.nuovoToolStripMenuItem.Click += new EventHandler(this.nuovoToolStripMenuItem_Click);
            // 
            // daScannerToolStripMenuItem
            // 
            this.daScannerToolStripMenuItem.Name = "daScannerToolStripMenuItem";
            this.daScannerToolStripMenuItem.Size = new Size(150, 22);
            this.daScannerToolStripMenuItem.Text = "Da scanner...";
            this.daScannerToolStripMenuItem.Click += new EventHandler(this.daScannerToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // toolStripButtonStampa
            // 
            this.toolStripButtonStampa.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonStampa.Name = "toolStripButtonStampa";
            this.toolStripButtonStampa.Size = new Size(50, 22);
            this.toolStripButtonStampa.Text = "Stampa";
            this.toolStripButtonStampa.Click += new EventHandler(this.toolStripButtonStampa_Click);
            // 
            // toolStripButtonExport
            // 
            this.toolStripButtonExport.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Size = new Size(52, 22);
            this.toolStripButtonExport.Text = "Esporta";
            this.toolStripButtonExport.Click += new EventHandler(this.toolStripButtonExport_Click);
            // 
            // toolStripApriDef
            // 
            this.toolStripApriDef.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripApriDef.Name = "toolStripApriDef";
            this.toolStripApriDef.Size = new Size(180, 22);
            this.toolStripApriDef.Text = "Apri con programma predefinito";
            this.toolStripApriDef.Click += new EventHandler(this.toolStripApriDef_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(6, 25);
            // 
            // toolStripButtonInviaTuttiCloud
            // 
            this.toolStripButtonInviaTuttiCloud.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonInviaTuttiCloud.Name = "toolStripButtonInviaTuttiCloud";
            this.toolStripButtonInviaTuttiCloud.Size = new Size(115, 22);
            this.toolStripButtonInviaTuttiCloud.Text = "Invia tutti al cloud";
            this.toolStripButtonInviaTuttiCloud.Click += new EventHandler(this.toolStripButtonInviaTuttiCloud_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new Size(6, 25);
            // 
            // toolStripLabelCloud
            // 
            this.toolStripLabelCloud.Name = "toolStripLabelCloud";
            this.toolStripLabelCloud.Size = new Size(0, 22);
            this.toolStripLabelCloud.Text = "";
            // 
            // toolStripButtonImpostazioni
            // 
            this.toolStripButtonImpostazioni.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonImpostazioni.Name = "toolStripButtonImpostazioni";
            this.toolStripButtonImpostazioni.Size = new Size(79, 22);
            this.toolStripButtonImpostazioni.Text = "Impostazioni";
            // 
            // toolStripButtonNotifica
            // 
            this.toolStripButtonNotifica.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonNotifica.Name = "toolStripButtonNotifica";
            this.toolStripButtonNotifica.Size = new Size(60, 22);
            this.toolStripButtonNotifica.Text = "Notifiche";
            // 
            // openFileDialogDaFile
            // 
            this.openFileDialogDaFile.Filter = "Tutti i file (*.*)|*.*";
            this.openFileDialogDaFile.Title = "Seleziona il file da allegare";
            // 
            // printDialog1
            // 
            this.printDialog1.Document = this.printDocument1;
            this.printDialog1.UseEXDialog = true;
            // 
            // printDocument1
            // 
            this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_BeginPrint);
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new Size(0, 0);
            this.printPreviewDialog1.AutoScrollMinSize = new Size(0, 0);
            this.printPreviewDialog1.ClientSize = new Size(400, 300);
            this.printPreviewDialog1.Document = this.printDocument1;
            this.printPreviewDialog1.Enabled = true;
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.Visible = false;
            // 
            // frmGestioneAllegati
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(1180, 720);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.statusStripBottom);
            this.Controls.Add(this.toolStrip1);
            this.MinimumSize = new Size(900, 600);
            this.Name = "frmGestioneAllegati";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Gestione Allegati";
            this.WindowState = FormWindowState.Normal;
            this.Load += new EventHandler(this.frmGestioneAllegati_Load);
            this.panelTop.ResumeLayout(false);
            this.tableLayoutPanelTopCenter.ResumeLayout(false);
            this.tableLayoutPanelTopCenter.PerformLayout();
            this.panelAzioniNota.ResumeLayout(false);
            this.panelTopLeft.ResumeLayout(false);
            this.panelTopLeft.PerformLayout();
            this.panelLeft.ResumeLayout(false);
            this.panelPagine.ResumeLayout(false);
            this.panelPagine.PerformLayout();
            this.panelFiltri.ResumeLayout(false);
            this.groupBoxData.ResumeLayout(false);
            this.groupBoxData.PerformLayout();
            this.groupBoxFiltriCloud.ResumeLayout(false);
            this.groupBoxFiltriCloud.PerformLayout();
            this.panelSelectFilter.ResumeLayout(false);
            this.panelSelectFilter.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.pdfViewerContextMenu.ResumeLayout(false);
            this.panelBottomSearch.ResumeLayout(false);
            this.panelBottomSearch.PerformLayout();
            this.toolStripDocument.ResumeLayout(false);
            this.toolStripDocument.PerformLayout();
            this.statusStripBottom.ResumeLayout(false);
            this.statusStripBottom.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
