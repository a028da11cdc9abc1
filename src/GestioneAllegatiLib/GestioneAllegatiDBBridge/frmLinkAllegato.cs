/*
 * Shows a modal dialog where the user chooses what an attachment for one patient is linked to: the
 * patient itself, an accertamento, a certificato, a problem (SOVP), a piano terapeutico, a
 * concessione or an attachment that already exists. Switching the radio option clears every stored
 * selection, sets the reference kind and reloads the grid through LogicLettura for the patient.
 * Clicking a row's "Seleziona" button stores that row's bound object in the field for the checked
 * kind. "Fine" closes with DialogResult.OK only when the stored selection matches the checked
 * kind. The caller then reads Riferimento, the selected-object properties and NotaAllegato.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GestioneAllegatiLib;
using GestioneAllegatiLib.Tipi;
using Beans;
using GestioneAllegati.Tipi;

namespace GestioneAllegati
{
	public partial class frmLinkAllegato : Form
	{
		/// <summary>
		/// Exceptions from grid clicks and from data loading are logged here and do not propagate
		/// out of the event handlers.
		/// </summary>
		private log4net.ILog logger = log4net.LogManager.GetLogger(typeof(frmLinkAllegato));
		
		
		private Beans.Interface.IIdMw codicePaziente;
		private LogicLettura letturaDaDb;
		/// <summary>
		/// Holds the kind of link. The constructor sets it to allegati. Both the "Paziente" option
		/// and the "Allegato esistente" option map to allegati, so a caller can tell them apart
		/// only by AllegatoSelezionato being non-null.
		/// </summary>
		private RiferimentoAllegato? riferimentoAllegato;
		/// <summary>
		/// Only the field for the checked option is meant to be non-null when Fine is accepted;
		/// buttonAvanti_Click checks the other five to be null.
		/// </summary>
		private Accertamento accSelezionato;
		private Certificato certSelezionato;
		private SOVP problemaSelezionato;
		private PianoTerapeutico pianoSelezionato;
    private Allegato allegatoSelezionato;
    private Concessione concessioneSelezionata;

    public Accertamento AccertamentoSelezionato
    {
      get { return accSelezionato; }
    }

    public Certificato CertificatoSelezionato
    {
      get { return certSelezionato; }
    }

    public SOVP ProblemaSelezionato
    {
      get { return problemaSelezionato; }
    }

    public PianoTerapeutico PianoTerapeuticoSelezionato
    {
      get { return pianoSelezionato; }
    }
    public Concessione ConcessioneSelezionata
    {
        get { return concessioneSelezionata; }
    }
    public RiferimentoAllegato? Riferimento
    {
      get { return riferimentoAllegato; }
    }
    
    public Allegato AllegatoSelezionato
    {
      get { return allegatoSelezionato; }
    }
    
    /// <summary>
    /// Reads and writes textBoxNota directly. The designer caps typed input at 60 characters. After
    /// DisableNota the box is disabled and its text is empty.
    /// </summary>
    public string NotaAllegato
    {
    	get{ return this.textBoxNota.Text; }
    	set{ this.textBoxNota.Text = value; }
    }
		
    /// <summary>
    /// Turning off AutoGenerateColumns keeps only the three designer columns, whose bound
    /// properties PopolaAllegati swaps for each kind. The grid starts empty because "Paziente" is
    /// checked by default. The Piani terapeutici and Concessioni options are shown and enabled only
    /// when AllegatiUtils.VisualizzaConcessioni() returns true; Certificato stays hidden and
    /// disabled in this code.
    /// </summary>
    public frmLinkAllegato(LogicLettura lettura, Beans.Interface.IIdMw idPaziente)
    {
        InitializeComponent();
        dataGridView1.AutoGenerateColumns = false;
        riferimentoAllegato = RiferimentoAllegato.allegati;
        codicePaziente = idPaziente;
        letturaDaDb = lettura;
        if (AllegatiUtils.VisualizzaConcessioni())
        {
            radioButtonPiano.Visible = true;
            radioButtonPiano.Enabled = true;
            radioButtonConcessioni.Visible = true;
            radioButtonConcessioni.Enabled = true;          
        }
    }
          
    /// <summary>
    /// Shows the given text in the read-only box at the top; it has no other effect on the dialog.
    /// </summary>
    public void SetPath(string title)
    {
      textBoxPath.Text = title;
    }
    
		public void DisableNota()
    {
      textBoxNota.Text = null;
      textBoxNota.Enabled = false;
    }
				
		/// <summary>
		/// CellContentClick fires for content in any cell, so the handler keeps only clicks on the
		/// button column of data rows. The header row has RowIndex -1 and is skipped. Any
		/// exception, for example from a cast in SetReturnValue, is logged rather than shown to the
		/// user.
		/// </summary>
		void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
      try
      {
      	DataGridView senderGrid = (DataGridView)sender;
        if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && senderGrid[e.ColumnIndex, e.RowIndex] is DataGridViewButtonCell)
        {
          DataGridViewRow row = senderGrid.Rows[e.RowIndex];
          SetReturnValue(row.DataBoundItem);
        }
      }
      catch (Exception exc)
      {
      	logger.Error(exc);
      }
    }
    
    
    /// <summary>
    /// Casts the clicked row's bound object to the type that matches the checked radio button,
    /// stores it, clears the other selections, shows a label in textBoxSelezionato and re-enables
    /// Fine. The Piano branch leaves concessioneSelezionata and allegatoSelezionato as they were,
    /// and the Allegato esistente branch leaves concessioneSelezionata as it was.
    /// radioButton_CheckedChanged has already nulled both of those when the option was chosen.
    /// </summary>
    void SetReturnValue(object o)
    {
      if (radioButtonAccertamento.Checked)
      {
        certSelezionato = null;
        problemaSelezionato = null;
        accSelezionato = (Accertamento)o;
        pianoSelezionato = null;
        concessioneSelezionata = null;
        textBoxSelezionato.Text = "Accertamento: " + accSelezionato.Nome;
        buttonAvanti.Enabled = true;
      }
      else if (radioButtonCertificato.Checked)
      {        
        accSelezionato = null;
        problemaSelezionato = null;
        certSelezionato = (Certificato)o;
        pianoSelezionato = null;
        concessioneSelezionata = null;
        textBoxSelezionato.Text = "Certificato: " + certSelezionato.Nome;
        buttonAvanti.Enabled = true;
      }
      else if (radioButtonProblema.Checked)
      {
        accSelezionato = null;
        certSelezionato = null;
        problemaSelezionato = (SOVP)o;
        pianoSelezionato = null;
        concessioneSelezionata = null;
        textBoxSelezionato.Text = "Problema: " + problemaSelezionato.Descrizione;
        buttonAvanti.Enabled = true;
      }
      else if(radioButtonPiano.Checked)
      {
      	accSelezionato = null;
        certSelezionato = null;
        problemaSelezionato = null;
        pianoSelezionato = (PianoTerapeutico)o;
        textBoxSelezionato.Text = "Piano terapeutico: " + pianoSelezionato.Nome;
        buttonAvanti.Enabled = true;
      }
        else if (radioButtonConcessioni.Checked)
        {
            accSelezionato = null;
            certSelezionato = null;
            problemaSelezionato = null;
            pianoSelezionato = null;
            concessioneSelezionata = (Concessione)o;
            // The label prefers the Ppip name. Otherwise it uses the authorization date formatted
            // as day/month/four-digit year. If neither is available, the text stays
            // "Autorizzazione: " as set when the option was chosen.
            if (concessioneSelezionata.Ppip != null)
            {
                this.textBoxSelezionato.Text = "Autorizzazione: " + concessioneSelezionata.Ppip.Nome;
            }
            else if (concessioneSelezionata.DataAutorizzazione.HasValue)
            {
                this.textBoxSelezionato.Text = "Autorizzazione: " + concessioneSelezionata.DataAutorizzazione.Value.ToString("dd/MM/yyyy");
            }
            buttonAvanti.Enabled = true;
        }
        else if (radioButtonAllegatoEsistente.Checked)  {
            accSelezionato = null;
            certSelezionato = null;
            problemaSelezionato = null;
            pianoSelezionato = null;
            allegatoSelezionato = (Allegato)o;
            textBoxSelezionato.Text = "Allegato: " + allegatoSelezionato.DataInserimento.ToString();
            buttonAvanti.Enabled = true;
        }
        else
      {
        accSelezionato = null;
        certSelezionato = null;
        problemaSelezionato = null;
        pianoSelezionato = null;
        MessageBox.Show("Impossibile collegare l'accertamento", "Millewin", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
    }
    
    /// <summary>
    /// Every radio button shares this handler, and it can run twice per switch: once for the button
    /// losing the check and once for the one gaining it. Each run acts on the current Checked
    /// state. Clearing all selections forces the user to pick a new row. Fine is disabled for every
    /// option except "Paziente", which needs no row. The note warning is shown for every option
    /// except "Paziente".
    /// </summary>
    void radioButton_CheckedChanged(object sender, EventArgs e)
    {
    	this.Cursor = Cursors.WaitCursor;
      if (radioButtonAllegato.Checked)
      {
        riferimentoAllegato = RiferimentoAllegato.allegati;
        textBoxSelezionato.Text = "Allegato al paziente";
        labelAvvisoNota.Visible = false;
        buttonAvanti.Enabled = true;
      }
      else if (radioButtonAccertamento.Checked)
      {
        riferimentoAllegato = RiferimentoAllegato.accertamenti;
        textBoxSelezionato.Text = "Accertamento: ";
        labelAvvisoNota.Visible = true;
        buttonAvanti.Enabled = false;
      }
      else if (radioButtonCertificato.Checked)
      {
        riferimentoAllegato = RiferimentoAllegato.certificati;
        textBoxSelezionato.Text = "Certificato: ";
        labelAvvisoNota.Visible = true;
        buttonAvanti.Enabled = false;
      }
      else if (radioButtonProblema.Checked)
      {
        riferimentoAllegato = RiferimentoAllegato.problemi;
        textBoxSelezionato.Text = "Problemi: ";
        labelAvvisoNota.Visible = true;
        buttonAvanti.Enabled = false;
      }
      else if(radioButtonPiano.Checked)
      {
      	riferimentoAllegato = RiferimentoAllegato.pianiterapeutici;
        textBoxSelezionato.Text = "Piani terapeutici: ";
        labelAvvisoNota.Visible = true;
        buttonAvanti.Enabled = false;
      }
        else if (radioButtonConcessioni.Checked)
        {
            riferimentoAllegato = RiferimentoAllegato.concessioni;
            textBoxSelezionato.Text = "Autorizzazione: ";
            labelAvvisoNota.Visible = true;
            buttonAvanti.Enabled = false;
        }
        else if (radioButtonAllegatoEsistente.Checked)
        {
            riferimentoAllegato = RiferimentoAllegato.allegati;
            textBoxSelezionato.Text = "Allegato: ";
            labelAvvisoNota.Visible = true;
            buttonAvanti.Enabled = false;
        }
        accSelezionato = null;
      certSelezionato = null;
      problemaSelezionato = null;
      pianoSelezionato = null;
      concessioneSelezionata = null;
      allegatoSelezionato = null;
      PopolaAllegati();
      this.Cursor = Cursors.Default;
    }
    
    /// <summary>
    /// Rebinds the two text columns to the properties of the item type before setting DataSource.
    /// For example, problems show DataOpen and Descrizione from GetDiario, and existing attachments
    /// show DataInserimento and Annotazione. For "Paziente" the grid is emptied.
    /// </summary>
    void PopolaAllegati()
    {
      try
      {
        if (radioButtonAllegato.Checked)
        {
          dataGridView1.DataSource = null;
        }
        else if (radioButtonAccertamento.Checked)
        {
          ColumnData.DataPropertyName = "DataRegistrazione";
          ColumnNome.DataPropertyName = "Nome";
          dataGridView1.DataSource = letturaDaDb.GetAccertamenti(codicePaziente);
        }
        else if (radioButtonCertificato.Checked)
        {
          ColumnData.DataPropertyName = "DataRegistrazione";
          ColumnNome.DataPropertyName = "Nome";
          dataGridView1.DataSource = letturaDaDb.GetCertificati(codicePaziente);
        }
        else if (radioButtonProblema.Checked)
        {
          ColumnData.DataPropertyName = "DataOpen";
          ColumnNome.DataPropertyName = "Descrizione";
          dataGridView1.DataSource = letturaDaDb.GetDiario(codicePaziente);
        }
        else if(radioButtonPiano.Checked)
        {
			ColumnData.DataPropertyName = "DataAutorizzazione";
    		ColumnNome.DataPropertyName = "Nome";
			dataGridView1.DataSource = letturaDaDb.GetPianiTerapeutici(codicePaziente);
		}
        else if (radioButtonConcessioni.Checked)
        {
            ColumnData.DataPropertyName = "DataAutorizzazione";
            ColumnNome.DataPropertyName = "NomePpip";
            // Concessions are wrapped in ExtConcessione so the grid can bind the Nome column to
            // its NomePpip property.
            List<ExtConcessione> concessioniExt = new List<ExtConcessione>();
            foreach (Concessione concessione in letturaDaDb.GetConcessioni(codicePaziente))
            {
                ExtConcessione concessioneExt = new ExtConcessione(concessione);
                concessioniExt.Add(concessioneExt);
            }
            dataGridView1.DataSource = concessioniExt;
        }
        else if (radioButtonAllegatoEsistente.Checked)
        {
            ColumnData.DataPropertyName = "DataInserimento";
            ColumnNome.DataPropertyName = "Annotazione";
            dataGridView1.DataSource = letturaDaDb.GetAllegatiAlPaziente(codicePaziente);
        }
      }
      catch (Exception exc)
      {
      	logger.Error(exc);
      	dataGridView1.DataSource = null;
      }
    }

    /// <summary>
    /// For "Paziente" all selections are cleared and the dialog is always accepted. For every other
    /// option it is accepted only if the field for that option is set and all five others are null.
    /// </summary>
    void buttonAvanti_Click(object sender, EventArgs e)
    {
      bool returnValue = false;
      if (radioButtonAllegato.Checked)
      {
        accSelezionato = null;
        certSelezionato = null;
        problemaSelezionato = null;
        pianoSelezionato = null;
        allegatoSelezionato = null;
        concessioneSelezionata = null;
        returnValue = true;
      }
      else if (radioButtonAccertamento.Checked)
      {
        if (accSelezionato != null && certSelezionato == null && problemaSelezionato == null && pianoSelezionato == null && allegatoSelezionato == null && concessioneSelezionata == null)
        {
          returnValue = true;
        }
      }
      else if (radioButtonCertificato.Checked)
      {
        if (accSelezionato == null && certSelezionato != null && problemaSelezionato == null && pianoSelezionato == null && allegatoSelezionato == null && concessioneSelezionata == null)
        {
          returnValue = true;
        }
      }
      else if (radioButtonProblema.Checked)
      {
        if (accSelezionato == null && certSelezionato == null && problemaSelezionato != null && pianoSelezionato == null && allegatoSelezionato == null && concessioneSelezionata == null)
        {
          returnValue = true;
        }
      }
      else if(radioButtonPiano.Checked)
      {
			if (accSelezionato == null && certSelezionato == null && problemaSelezionato == null && pianoSelezionato != null && allegatoSelezionato == null && concessioneSelezionata == null)
        {
          returnValue = true;
        }
      }
        else if (radioButtonConcessioni.Checked)
        {
            if (accSelezionato == null && certSelezionato == null && problemaSelezionato == null && pianoSelezionato == null && allegatoSelezionato == null && concessioneSelezionata != null)
            {
                returnValue = true;
            }
        }
        else if (radioButtonAllegatoEsistente.Checked)
        {
            if (accSelezionato == null && certSelezionato == null && problemaSelezionato == null && pianoSelezionato == null && allegatoSelezionato != null && concessioneSelezionata == null)
            {
                returnValue = true;
            }
        }
        // Setting DialogResult before Close lets a ShowDialog caller receive OK. On rejection the
        // dialog stays open after the message.
        if (returnValue)
      {
        DialogResult = DialogResult.OK;
        Close();
      }
      else
      {
        MessageBox.Show("Selezione non valida");
      }
    }

    /// <summary>
    /// Wired to panelTop.Paint in the designer; it adds no drawing of its own.
    /// </summary>
    private void panelTop_Paint(object sender, PaintEventArgs e)
    {

    }

    private void radioButtonPiano_CheckedChanged(object sender, EventArgs e)
    {

    }
  }
}
