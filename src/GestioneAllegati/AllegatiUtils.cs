using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Beans;
using GestioneAllegati.Tipi;

namespace GestioneAllegati
{
    /// <summary>
    /// Funzioni di utilità sugli allegati
    /// </summary>
    public static class AllegatiUtils
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(AllegatiUtils));

        /// <summary>
        /// Classifica l'allegato in base all'estensione del file
        /// </summary>
        /// <param name="extension">estensione senza punto</param>
        public static TipiDiAllegato ClassificaAllegato(string extension)
        {
            switch ((extension ?? "").ToLowerInvariant())
            {
                case "txt": return TipiDiAllegato.testo;
                case "rtf": return TipiDiAllegato.rtf;
                case "doc": case "docx": case "odt": return TipiDiAllegato.documento;
                case "pdf": return TipiDiAllegato.pdf;
                case "jpg": case "jpeg": case "png": case "bmp": case "gif": case "tif": case "tiff": return TipiDiAllegato.immagine;
                case "xls": case "xlsx": case "csv": case "ods": return TipiDiAllegato.excel;
                case "htm": case "html": return TipiDiAllegato.html;
                default: return TipiDiAllegato.altro;
            }
        }

        /// <summary>
        /// Cerca il file nel percorso principale e poi nei percorsi salvati
        /// </summary>
        /// <returns>la cartella che contiene il file, null se non trovato</returns>
        public static string TrovaAllegato(string nomeFile, string mainPath, List<string> paths)
        {
            if (!string.IsNullOrEmpty(mainPath) && File.Exists(Path.Combine(mainPath, nomeFile)))
            {
                return mainPath;
            }
            if (paths != null)
            {
                foreach (string p in paths)
                {
                    if (!string.IsNullOrEmpty(p) && File.Exists(Path.Combine(p, nomeFile)))
                    {
                        return p;
                    }
                }
            }
            if (logger.IsDebugEnabled)
            {
                logger.Debug("Allegato non trovato su disco: " + nomeFile);
            }
            return null;
        }

        /// <summary>
        /// Tipo di riferimento a partire dalla tabella dell'elemento clinico
        /// </summary>
        public static RiferimentoAllegato GetRiferimento(string nomeTabella)
        {
            switch ((nomeTabella ?? "").ToLowerInvariant())
            {
                case "cart_accert": return RiferimentoAllegato.accertamenti;
                case "cart_certif": return RiferimentoAllegato.certificati;
                case "cart_descriz": return RiferimentoAllegato.problemi;
                case "cart_concessioni_pip": return RiferimentoAllegato.pianiterapeutici;
                default: return RiferimentoAllegato.allegati;
            }
        }

        /// <summary>
        /// Tabella dell'elemento clinico per il tipo di riferimento (null per gli allegati al paziente)
        /// </summary>
        public static string GetNomeTabella(RiferimentoAllegato? riferimento)
        {
            switch (riferimento)
            {
                case RiferimentoAllegato.accertamenti: return "cart_accert";
                case RiferimentoAllegato.certificati: return "cart_certif";
                case RiferimentoAllegato.problemi: return "cart_descriz";
                case RiferimentoAllegato.pianiterapeutici:
                case RiferimentoAllegato.concessioni: return "cart_concessioni_pip";
                default: return null;
            }
        }

        /// <summary>
        /// Titolo dell'allegato a partire dall'elemento clinico collegato
        /// </summary>
        public static string CercaTitolo(Allegato a, Accertamento acc, Certificato cert, SOVP desc, PianoTerapeutico piano, Concessione conc, object altro)
        {
            if (acc != null)
            {
                return "Accertamento: " + acc.Nome;
            }
            if (cert != null)
            {
                return "Certificato: " + cert.Nome;
            }
            if (desc != null)
            {
                return "Problema: " + desc.Descrizione;
            }
            if (piano != null)
            {
                return "Piano terapeutico: " + piano.Nome;
            }
            if (conc != null)
            {
                return "Autorizzazione: " + (conc.Ppip != null ? conc.Ppip.Nome : (conc.DataAutorizzazione.HasValue ? conc.DataAutorizzazione.Value.ToString("dd/MM/yyyy") : ""));
            }
            return string.IsNullOrEmpty(a.Titolo) ? a.NomeFile : a.Titolo;
        }

        /// <summary>
        /// Vero se si possono collegare allegati a piani terapeutici e concessioni
        /// </summary>
        public static bool VisualizzaConcessioni()
        {
            return ConfigurationManager.AppSettings["visualizzaConcessioni"] != "0";
        }
    }
}
