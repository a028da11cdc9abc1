/*
 * Wraps an Allegato with data for display. On construction it takes the extension from the file
 * name, classifies it into a TipiDiAllegato, searches the main path and extra paths for the file,
 * and records the full path, the directory and the file size. The other properties link the
 * attachment to at most one related record of each kind: Accertamento, SOVP, Certificato,
 * PianoTerapeutico and Concessione. They also hold grouping state: a list of duplicates, a
 * first-of-group flag, a displayed date and an IdFascicolo that starts as the Allegato's id.
 */
using System;
using System.IO;
using Beans;
using log4net;
using System.Collections.Generic;

namespace GestioneAllegati.Tipi
{
	public class ExtendedAttachment
	{
		private RiferimentoAllegato? riferimento;
		private Allegato all;
		private TipiDiAllegato? tipo;
		private Accertamento acc;
		private SOVP descrizione;
		private Certificato certificato;
		private PianoTerapeutico piano;
		private Concessione concessione;
		private bool isFiglio = false;
		private long fileSize = 0;
        private List<ExtendedAttachment> allegatiDuplicati = new List<ExtendedAttachment> ();
		private string idFascicolo;
		private bool firstOfTheGroup;
		private DateTime? dataVisualizzata;
		private string extension;

        /// <summary>
        /// When the file is found, the constructor writes FullPathName and NomeDirectory on this
        /// Allegato.
        /// </summary>
        public Allegato AllegatoOriginario
        {
            get
            {
                return all;
            }
            set
            {
                all = value;
            }
        }
        /// <summary>
        /// Null when the file name is empty or has no usable extension; there is no setter, so only
        /// the constructor assigns it.
        /// </summary>
        public TipiDiAllegato? Tipo
        {
            get
            {
                return tipo;
            }
        }

        public RiferimentoAllegato? Riferimento
        {
            get
            {
                return riferimento;
            }
            set
            {
                riferimento = value;
            }
        }

        public Accertamento AccRelativo
        {
            get
            {
                return acc;
            }
            set
            {
                acc = value;
            }
        }

        public SOVP ProblemaRelativo
        {
            get
            {
                return descrizione;
            }
            set
            {
                descrizione = value;
            }
        }

        public Certificato CertificatoRelativo
        {
            get
            {
                return certificato;
            }
            set
            {
                certificato = value;
            }
        }
        public PianoTerapeutico PianoTerapeuticoRelativo
        {
            get
            {
                return piano;
            }
            set
            {
                piano = value;
            }
        }
        public Concessione ConcessioneRelativa
        {
            get
            {
                return concessione;
            }
            set
            {
                concessione = value;
            }
        }

        public bool HasFiglio
        {
            get
            {
                return isFiglio;
            }
            set
            {
                isFiglio = value;
            }
        }
        /// <summary>
        /// Stays 0 when no full path is known or no file exists at that path.
        /// </summary>
        public long FileSize
        {
            get
            {
                return fileSize;
            }
            set
            {
                fileSize = value;
            }
        }
        /// <summary>
        /// Returns the live list, so changes made through it affect this attachment;
        /// AggiungiDuplicato appends to the same list.
        /// </summary>
        public List<ExtendedAttachment> Duplicati
        {
            get
            {
                return allegatiDuplicati;
            }
        }

		public string IdFascicolo
		{
			get { return idFascicolo; }
			set { idFascicolo = value; }
		}

		public bool FirstOfTheGroup
		{
			get { return firstOfTheGroup; }
			set { firstOfTheGroup = value; }
		}

		public DateTime? DataVisualizzata
		{
			get { return dataVisualizzata; }
			set { dataVisualizzata = value; }
		}

		/// <summary>
		/// Set only by the constructor; null when there is no usable extension.
		/// </summary>
		public string Extension
		{
			get { return extension; }
		}
		
		public ExtendedAttachment(Allegato a, String mainPath, List<string> paths)
		{
            all = a;
            if (!string.IsNullOrEmpty(a.NomeFile))
            {
                // For "report.final.pdf" the last dot is at index 12, so the extension is "pdf". A
                // leading dot (index 0) or no dot (-1) skips classification, and a trailing dot
                // such as "file." yields an empty extension.
                int indexExtension = a.NomeFile.LastIndexOf(".");
                if (indexExtension > 0 && a.NomeFile.Length > indexExtension)
                {
                    extension = a.NomeFile.Substring(indexExtension + 1);
                    tipo = AllegatiUtils.ClassificaAllegato(extension);
                    // If no path is found, FullPathName and NomeDirectory keep whatever values the
                    // Allegato already had.
                    string path = AllegatiUtils.TrovaAllegato(a.NomeFile, mainPath, paths);
                    if (!string.IsNullOrEmpty(path))
                    {
                        all.FullPathName = Path.Combine(path, a.NomeFile);
                        all.NomeDirectory = path;
                    }
                }
            }
			// Reads whatever FullPathName now holds, found above or already present, so the size
			// is read even when the extension step was skipped.
			if(!string.IsNullOrEmpty(all.FullPathName)){
				FileInfo fi = new FileInfo(all.FullPathName);
				if(fi.Exists){
			    	fileSize = fi.Length;
				}
			}
			
			// Callers can later overwrite this through the IdFascicolo setter.
			idFascicolo = a.Id;
		}

        public void AggiungiDuplicato(ExtendedAttachment attach)
        {
            allegatiDuplicati.Add(attach);
        }
	}
}
