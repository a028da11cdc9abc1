namespace GestioneAllegati
{
	partial class frmLinkAllegato
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.DataGridView dataGridView1;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnData;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnNome;
    private System.Windows.Forms.DataGridViewButtonColumn ColumnSelect;
    private System.Windows.Forms.Panel panelTop;
    private System.Windows.Forms.GroupBox groupBoxTipo;
    private System.Windows.Forms.RadioButton radioButtonProblema;
    private System.Windows.Forms.RadioButton radioButtonAccertamento;
    private System.Windows.Forms.RadioButton radioButtonAllegato;
    private System.Windows.Forms.TextBox textBoxPath;
    private System.Windows.Forms.RadioButton radioButtonCertificato;
    private System.Windows.Forms.Button buttonAvanti;
    private System.Windows.Forms.Panel panelBottom;
    private System.Windows.Forms.TextBox textBoxNota;
    private System.Windows.Forms.Label labelNota;
    private System.Windows.Forms.Label labelSelected;
    private System.Windows.Forms.TextBox textBoxSelezionato;
    private System.Windows.Forms.RadioButton radioButtonPiano;
    private System.Windows.Forms.RadioButton radioButtonAllegatoEsistente;
    private System.Windows.Forms.Label labelAvvisoNota;
    private System.Windows.Forms.RadioButton radioButtonConcessioni;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.ColumnData = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnNome = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSelect = new System.Windows.Forms.DataGridViewButtonColumn();
            this.panelTop = new System.Windows.Forms.Panel();
            this.groupBoxTipo = new System.Windows.Forms.GroupBox();
            this.radioButtonAllegatoEsistente = new System.Windows.Forms.RadioButton();
            this.radioButtonPiano = new System.Windows.Forms.RadioButton();
            this.radioButtonCertificato = new System.Windows.Forms.RadioButton();
            this.radioButtonProblema = new System.Windows.Forms.RadioButton();
            this.radioButtonAccertamento = new System.Windows.Forms.RadioButton();
            this.radioButtonAllegato = new System.Windows.Forms.RadioButton();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.buttonAvanti = new System.Windows.Forms.Button();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelAvvisoNota = new System.Windows.Forms.Label();
            this.textBoxSelezionato = new System.Windows.Forms.TextBox();
            this.labelSelected = new System.Windows.Forms.Label();
            this.labelNota = new System.Windows.Forms.Label();
            this.textBoxNota = new System.Windows.Forms.TextBox();
            this.radioButtonConcessioni = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.panelTop.SuspendLayout();
            this.groupBoxTipo.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnData,
            this.ColumnNome,
            this.ColumnSelect});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 132);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(4);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(543, 176);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            // 
            // ColumnData
            // 
            this.ColumnData.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnData.DataPropertyName = "DataRegistrazione";
            this.ColumnData.HeaderText = "Data";
            this.ColumnData.Name = "ColumnData";
            this.ColumnData.ReadOnly = true;
            this.ColumnData.Width = 62;
            // 
            // ColumnNome
            // 
            this.ColumnNome.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnNome.DataPropertyName = "Nome";
            this.ColumnNome.HeaderText = "Nome";
            this.ColumnNome.Name = "ColumnNome";
            this.ColumnNome.ReadOnly = true;
            // 
            // ColumnSelect
            // 
            this.ColumnSelect.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnSelect.HeaderText = "Seleziona";
            this.ColumnSelect.Name = "ColumnSelect";
            this.ColumnSelect.ReadOnly = true;
            this.ColumnSelect.Text = "Seleziona";
            this.ColumnSelect.UseColumnTextForButtonValue = true;
            this.ColumnSelect.Width = 74;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.groupBoxTipo);
            this.panelTop.Controls.Add(this.textBoxPath);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(543, 132);
            this.panelTop.TabIndex = 1;
            this.panelTop.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTop_Paint);
            // 
            // groupBoxTipo
            // 
            this.groupBoxTipo.Controls.Add(this.radioButtonConcessioni);
            this.groupBoxTipo.Controls.Add(this.radioButtonAllegatoEsistente);
            this.groupBoxTipo.Controls.Add(this.radioButtonPiano);
            this.groupBoxTipo.Controls.Add(this.radioButtonCertificato);
            this.groupBoxTipo.Controls.Add(this.radioButtonProblema);
            this.groupBoxTipo.Controls.Add(this.radioButtonAccertamento);
            this.groupBoxTipo.Controls.Add(this.radioButtonAllegato);
            this.groupBoxTipo.Location = new System.Drawing.Point(13, 41);
            this.groupBoxTipo.Name = "groupBoxTipo";
            this.groupBoxTipo.Size = new System.Drawing.Size(518, 81);
            this.groupBoxTipo.TabIndex = 1;
            this.groupBoxTipo.TabStop = false;
            this.groupBoxTipo.Text = "Collega allegato a:";
            // 
            // radioButtonAllegatoEsistente
            // 
            this.radioButtonAllegatoEsistente.AutoSize = true;
            this.radioButtonAllegatoEsistente.Location = new System.Drawing.Point(293, 52);
            this.radioButtonAllegatoEsistente.Name = "radioButtonAllegatoEsistente";
            this.radioButtonAllegatoEsistente.Size = new System.Drawing.Size(133, 20);
            this.radioButtonAllegatoEsistente.TabIndex = 5;
            this.radioButtonAllegatoEsistente.TabStop = true;
            this.radioButtonAllegatoEsistente.Tag = "";
            this.radioButtonAllegatoEsistente.Text = "Allegato esistente";
            this.radioButtonAllegatoEsistente.UseVisualStyleBackColor = true;
            this.radioButtonAllegatoEsistente.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonPiano
            // 
            this.radioButtonPiano.AutoSize = true;
            this.radioButtonPiano.Enabled = false;
            this.radioButtonPiano.Location = new System.Drawing.Point(146, 52);
            this.radioButtonPiano.Name = "radioButtonPiano";
            this.radioButtonPiano.Size = new System.Drawing.Size(121, 20);
            this.radioButtonPiano.TabIndex = 4;
            this.radioButtonPiano.TabStop = true;
            this.radioButtonPiano.Text = "Piani terapeutici";
            this.radioButtonPiano.UseVisualStyleBackColor = true;
            this.radioButtonPiano.Visible = false;
            this.radioButtonPiano.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonCertificato
            // 
            this.radioButtonCertificato.AutoSize = true;
            this.radioButtonCertificato.Enabled = false;
            this.radioButtonCertificato.Location = new System.Drawing.Point(432, 52);
            this.radioButtonCertificato.Name = "radioButtonCertificato";
            this.radioButtonCertificato.Size = new System.Drawing.Size(85, 20);
            this.radioButtonCertificato.TabIndex = 3;
            this.radioButtonCertificato.TabStop = true;
            this.radioButtonCertificato.Text = "Certificato";
            this.radioButtonCertificato.UseVisualStyleBackColor = true;
            this.radioButtonCertificato.Visible = false;
            this.radioButtonCertificato.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonProblema
            // 
            this.radioButtonProblema.AutoSize = true;
            this.radioButtonProblema.Location = new System.Drawing.Point(293, 21);
            this.radioButtonProblema.Name = "radioButtonProblema";
            this.radioButtonProblema.Size = new System.Drawing.Size(189, 20);
            this.radioButtonProblema.TabIndex = 2;
            this.radioButtonProblema.TabStop = true;
            this.radioButtonProblema.Text = "Descrizione di un problema";
            this.radioButtonProblema.UseVisualStyleBackColor = true;
            this.radioButtonProblema.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonAccertamento
            // 
            this.radioButtonAccertamento.AutoSize = true;
            this.radioButtonAccertamento.Location = new System.Drawing.Point(16, 52);
            this.radioButtonAccertamento.Name = "radioButtonAccertamento";
            this.radioButtonAccertamento.Size = new System.Drawing.Size(109, 20);
            this.radioButtonAccertamento.TabIndex = 1;
            this.radioButtonAccertamento.TabStop = true;
            this.radioButtonAccertamento.Text = "Accertamento";
            this.radioButtonAccertamento.UseVisualStyleBackColor = true;
            this.radioButtonAccertamento.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonAllegato
            // 
            this.radioButtonAllegato.AutoSize = true;
            this.radioButtonAllegato.Checked = true;
            this.radioButtonAllegato.Location = new System.Drawing.Point(16, 21);
            this.radioButtonAllegato.Name = "radioButtonAllegato";
            this.radioButtonAllegato.Size = new System.Drawing.Size(78, 20);
            this.radioButtonAllegato.TabIndex = 0;
            this.radioButtonAllegato.TabStop = true;
            this.radioButtonAllegato.Text = "Paziente";
            this.radioButtonAllegato.UseVisualStyleBackColor = true;
            this.radioButtonAllegato.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // textBoxPath
            // 
            this.textBoxPath.Location = new System.Drawing.Point(13, 13);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.ReadOnly = true;
            this.textBoxPath.Size = new System.Drawing.Size(518, 22);
            this.textBoxPath.TabIndex = 0;
            // 
            // buttonAvanti
            // 
            this.buttonAvanti.Location = new System.Drawing.Point(456, 135);
            this.buttonAvanti.Name = "buttonAvanti";
            this.buttonAvanti.Size = new System.Drawing.Size(75, 26);
            this.buttonAvanti.TabIndex = 4;
            this.buttonAvanti.Text = "Fine";
            this.buttonAvanti.UseVisualStyleBackColor = true;
            this.buttonAvanti.Click += new System.EventHandler(this.buttonAvanti_Click);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelAvvisoNota);
            this.panelBottom.Controls.Add(this.textBoxSelezionato);
            this.panelBottom.Controls.Add(this.labelSelected);
            this.panelBottom.Controls.Add(this.labelNota);
            this.panelBottom.Controls.Add(this.buttonAvanti);
            this.panelBottom.Controls.Add(this.textBoxNota);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 308);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(543, 173);
            this.panelBottom.TabIndex = 2;
            // 
            // labelAvvisoNota
            // 
            this.labelAvvisoNota.AutoSize = true;
            this.labelAvvisoNota.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAvvisoNota.Location = new System.Drawing.Point(162, 54);
            this.labelAvvisoNota.Name = "labelAvvisoNota";
            this.labelAvvisoNota.Size = new System.Drawing.Size(369, 13);
            this.labelAvvisoNota.TabIndex = 8;
            this.labelAvvisoNota.Text = "Attenzione: la nota verrà salvata solo se non ne esiste già una per il fascicolo";
            this.labelAvvisoNota.Visible = false;
            // 
            // textBoxSelezionato
            // 
            this.textBoxSelezionato.Location = new System.Drawing.Point(13, 24);
            this.textBoxSelezionato.Name = "textBoxSelezionato";
            this.textBoxSelezionato.ReadOnly = true;
            this.textBoxSelezionato.Size = new System.Drawing.Size(518, 22);
            this.textBoxSelezionato.TabIndex = 7;
            this.textBoxSelezionato.Text = "Allegato al paziente";
            // 
            // labelSelected
            // 
            this.labelSelected.AutoSize = true;
            this.labelSelected.Location = new System.Drawing.Point(10, 4);
            this.labelSelected.Name = "labelSelected";
            this.labelSelected.Size = new System.Drawing.Size(82, 16);
            this.labelSelected.TabIndex = 6;
            this.labelSelected.Text = "Selezionato:";
            // 
            // labelNota
            // 
            this.labelNota.AutoSize = true;
            this.labelNota.Location = new System.Drawing.Point(13, 51);
            this.labelNota.Name = "labelNota";
            this.labelNota.Size = new System.Drawing.Size(37, 16);
            this.labelNota.TabIndex = 5;
            this.labelNota.Text = "Nota";
            // 
            // textBoxNota
            // 
            this.textBoxNota.Location = new System.Drawing.Point(13, 70);
            this.textBoxNota.MaxLength = 60;
            this.textBoxNota.Multiline = true;
            this.textBoxNota.Name = "textBoxNota";
            this.textBoxNota.Size = new System.Drawing.Size(518, 52);
            this.textBoxNota.TabIndex = 0;
            // 
            // radioButtonConcessioni
            // 
            this.radioButtonConcessioni.AutoSize = true;
            this.radioButtonConcessioni.Location = new System.Drawing.Point(146, 23);
            this.radioButtonConcessioni.Name = "radioButtonConcessioni";
            this.radioButtonConcessioni.Size = new System.Drawing.Size(100, 20);
            this.radioButtonConcessioni.TabIndex = 6;
            this.radioButtonConcessioni.TabStop = true;
            this.radioButtonConcessioni.Text = "Concessioni";
            this.radioButtonConcessioni.UseVisualStyleBackColor = true;
            this.radioButtonConcessioni.Visible = false;
            this.radioButtonConcessioni.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // frmLinkAllegato
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 481);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLinkAllegato";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Collega allegato a elemento clinico";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.groupBoxTipo.ResumeLayout(false);
            this.groupBoxTipo.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);

		}
	}
}
