using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Beans;
using MilleBridge.Adapter;
using MilleBridge.Adapter.Interface;
using Utility;

namespace GestioneAllegati
{
    /// <summary>
    /// Aggiunta, collegamento, nota ed eliminazione degli allegati
    /// </summary>
    public class LogicAggiunta
    {
        /// <summary>
        /// Variabile di log
        /// </summary>
        private log4net.ILog logger = log4net.LogManager.GetLogger(typeof(LogicAggiunta));
        private DBConnectionParams parameters;
        private LogicImpostazioni logicUtils;
        private LogicEncryption criptLogica;
        private IAllegatiAdapter<Allegato> adapterAllegati;

        public LogicAggiunta(DBConnectionParams pars, LogicImpostazioni imp, LogicEncryption cript)
        {
            this.parameters = pars;
            this.logicUtils = imp;
            this.criptLogica = cript;
            this.adapterAllegati = new AllegatiAdapter(pars);
        }

        /// <summary>
        /// Aggiunge i file, uno per pagina, in un fascicolo: li copia cifrati nel percorso principale con un nome nuovo,
        /// ne scrive le righe e li invia al cloud se è abilitato.
        /// Con un elemento clinico o un allegato esistente che ha già un fascicolo, i file ne diventano le pagine successive
        /// e la nota si salva solo se il fascicolo non ne ha una.
        /// </summary>
        /// <param name="medico">medico che inserisce</param>
        /// <param name="paziente">paziente</param>
        /// <param name="files">file da allegare, nell'ordine delle pagine</param>
        /// <param name="tipo">tipo di allegato</param>
        /// <param name="riferimento">tabella dell'elemento clinico collegato, null per gli allegati al paziente</param>
        /// <param name="idElemento">id dell'elemento clinico o dell'allegato esistente, null per un nuovo allegato</param>
        /// <param name="nota">nota del fascicolo</param>
        /// <param name="titolo">titolo sul cloud (null: il nome del file)</param>
        /// <param name="cloud">logica del cloud</param>
        /// <returns>Le righe inserite</returns>
        public List<Allegato> AggiungiAllegato(IUser medico, IPaziente paziente, List<string> files, TipoAllegato tipo, string riferimento, string idElemento, string nota, string titolo, LogicCloud cloud)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicAggiunta.AggiungiAllegato");

            List<Allegato> inseriti = new List<Allegato>();
            try
            {
                string mainPath = logicUtils.GetMainPath();
                List<Allegato> fascicolo = GetFascicolo(paziente.IdMw.IdStr, idElemento, riferimento);
                int pagina = fascicolo.Count == 0 ? 0 : fascicolo.Max(f => f.Pagina) + 1;
                string id = idElemento;
                DateTime dataInserimento = DateTime.Now;
                ScriviNotaSeAssente(fascicolo, nota);
                foreach (string file in files)
                {
                    string nomeFile = NuovoNomeFile(file, mainPath);
                    string destinazione = Path.Combine(mainPath, nomeFile);
                    byte[] contenuto = File.ReadAllBytes(file);
                    File.WriteAllBytes(destinazione, contenuto);
                    if (!criptLogica.CriptaESostituisciFile(destinazione))
                    {
                        logger.Warn("Allegato non cifrato: " + destinazione);
                    }
                    Allegato a = new Allegato
                    {
                        Id = id,
                        IdPazienteMw = paziente.IdMw,
                        IdUtente = medico.IdMw.IdStr,
                        DataInserimento = dataInserimento,
                        NomeFile = nomeFile,
                        Riferimento = riferimento,
                        Pagina = pagina,
                        Annotazione = pagina == 0 ? nota : id,
                        Tipo = tipo
                    };
                    a = adapterAllegati.InserisciAllegato(a);
                    a.NomeDirectory = mainPath;
                    a.FullPathName = destinazione;
                    inseriti.Add(a);
                    id = a.Id;
                    pagina++;
                    InviaAlCloud(a, paziente, contenuto, NotaDelFascicolo(fascicolo, nota), titolo, cloud);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return inseriti;
        }

        /// <summary>
        /// Collega l'allegato a un elemento clinico, a un allegato esistente o al paziente (riferimento e id null),
        /// in coda al fascicolo che l'elemento ha già. La prima pagina di un fascicolo porta con sé le pagine successive.
        /// </summary>
        /// <param name="allegato">allegato da collegare</param>
        /// <param name="riferimento">tabella dell'elemento clinico, null per gli allegati al paziente</param>
        /// <param name="idElemento">id dell'elemento clinico o dell'allegato esistente, null per il paziente</param>
        /// <param name="titolo">titolo sul cloud dell'elemento clinico (null: il nome del file)</param>
        /// <param name="cloud">logica del cloud</param>
        /// <returns>true se il collegamento è stato scritto</returns>
        public bool CollegaAllegato(Allegato allegato, string riferimento, string idElemento, string titolo, LogicCloud cloud)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicAggiunta.CollegaAllegato");

            bool ret = false;
            try
            {
                if ((riferimento ?? "") == (allegato.Riferimento ?? "") && (idElemento == allegato.Id || (idElemento == null && allegato.Pagina == 0)))
                {
                    return true;
                }
                string idPaziente = allegato.IdPazienteMw.IdStr;
                List<Allegato> daSpostare = new List<Allegato> { allegato };
                if (allegato.Pagina == 0)
                {
                    daSpostare = GetFascicolo(idPaziente, allegato.Id, allegato.Riferimento);
                }
                string nota = daSpostare[0].Pagina == 0 ? daSpostare[0].Annotazione : null;
                List<Allegato> fascicolo = GetFascicolo(idPaziente, idElemento, riferimento);
                int pagina = fascicolo.Count == 0 ? 0 : fascicolo.Max(f => f.Pagina) + 1;
                string id = idElemento;
                ret = true;
                foreach (Allegato a in daSpostare)
                {
                    ret &= adapterAllegati.AggiornaRiferimento(a, riferimento, id, pagina);
                    id = a.Id;
                    ret &= adapterAllegati.AggiornaNota(a, pagina == 0 ? nota : id);
                    pagina++;
                }
                ScriviNotaSeAssente(fascicolo, nota);
                // le copie sul cloud prendono il titolo del nuovo elemento e la nota del fascicolo
                foreach (Allegato a in daSpostare.FindAll(cloud.CheckIdCloud))
                {
                    if (!cloud.AggiornaTitolo(a.Testo, titolo ?? a.NomeFile) | !cloud.AggiornaNota(a.Testo, NotaDelFascicolo(fascicolo, nota)))
                    {
                        logger.Warn("Copia sul cloud non aggiornata: " + a.Testo);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Salva la nota del fascicolo dell'allegato (sulla prima pagina) nel database e sul cloud
        /// </summary>
        /// <param name="allegato">allegato visualizzato</param>
        /// <param name="nota">nuova nota</param>
        /// <param name="cloud">logica del cloud</param>
        /// <returns>La riga che porta la nota, null se non salvata</returns>
        public Allegato SalvaNota(Allegato allegato, string nota, LogicCloud cloud)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicAggiunta.SalvaNota");

            Allegato prima = null;
            try
            {
                prima = allegato;
                if (allegato.Pagina != 0)
                {
                    prima = GetFascicolo(allegato.IdPazienteMw.IdStr, allegato.Id, allegato.Riferimento).FirstOrDefault() ?? allegato;
                }
                if (!adapterAllegati.AggiornaNota(prima, nota))
                {
                    return null;
                }
                List<Allegato> sulCloud = new List<Allegato> { prima };
                if (allegato.Progressivo != prima.Progressivo)
                {
                    sulCloud.Add(allegato);
                }
                foreach (Allegato a in sulCloud)
                {
                    if (cloud.CheckIdCloud(a) && !cloud.AggiornaNota(a.Testo, nota))
                    {
                        logger.Warn("Nota non aggiornata sul cloud: " + a.Testo);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                prima = null;
            }
            return prima;
        }

        /// <summary>
        /// Elimina gli allegati: la riga, la copia sul cloud e il file, se nessun altro allegato della lista lo usa
        /// </summary>
        /// <param name="allegati">allegati da eliminare</param>
        /// <param name="cloud">logica del cloud</param>
        /// <returns>true se tutte le righe sono state eliminate</returns>
        public bool EliminaAllegati(List<Tipi.ExtendedAttachment> allegati, LogicCloud cloud)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicAggiunta.EliminaAllegati");

            bool ret = true;
            foreach (Tipi.ExtendedAttachment ext in allegati)
            {
                try
                {
                    Allegato a = ext.AllegatoOriginario;
                    if (cloud.CheckIdCloud(a) && !cloud.DeleteDocument(a.Testo))
                    {
                        logger.Warn("Copia sul cloud non eliminata: " + a.Testo);
                    }
                    if (!adapterAllegati.EliminaAllegato(a))
                    {
                        ret = false;
                        continue;
                    }
                    if (ext.Duplicati.Count == 0 && !string.IsNullOrEmpty(a.FullPathName) && File.Exists(a.FullPathName))
                    {
                        File.Delete(a.FullPathName);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Memorizza nell'allegato l'id del suo documento sul cloud (null per toglierlo)
        /// </summary>
        /// <param name="allegato">allegato</param>
        /// <param name="idCloud">id del documento sul cloud</param>
        /// <returns>true se l'id è stato scritto</returns>
        public bool AggiornaIdCloud(Allegato allegato, string idCloud)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicAggiunta.AggiornaIdCloud");

            bool ret = false;
            try
            {
                ret = adapterAllegati.AggiornaIdCloud(allegato, idCloud);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Righe del fascicolo (stesso id e riferimento) ordinate per pagina; vuota senza id
        /// </summary>
        private List<Allegato> GetFascicolo(string idPaziente, string id, string riferimento)
        {
            if (string.IsNullOrEmpty(id))
            {
                return new List<Allegato>();
            }
            return adapterAllegati.GetAllegatiByIdElementoClinico(idPaziente, id, riferimento)
                .Where(a => a.Id == id && (a.Riferimento ?? "") == (riferimento ?? ""))
                .OrderBy(a => a.Pagina).ToList();
        }

        /// <summary>
        /// Scrive la nota sulla prima pagina del fascicolo se non ne ha già una
        /// </summary>
        private void ScriviNotaSeAssente(List<Allegato> fascicolo, string nota)
        {
            if (fascicolo.Count > 0 && !string.IsNullOrEmpty(nota) && string.IsNullOrEmpty(fascicolo[0].Annotazione))
            {
                adapterAllegati.AggiornaNota(fascicolo[0], nota);
            }
        }

        /// <summary>
        /// Nota del fascicolo come la legge LogicLettura.CaricaNota: quella della prima pagina, la nuova se il fascicolo è nuovo
        /// </summary>
        private static string NotaDelFascicolo(List<Allegato> fascicolo, string nota)
        {
            return fascicolo.Count == 0 ? nota : fascicolo[0].Annotazione;
        }

        /// <summary>
        /// Nome del file con un suffisso che non c'è nel percorso principale né in quelli salvati
        /// </summary>
        private string NuovoNomeFile(string file, string mainPath)
        {
            string nome;
            do
            {
                nome = Path.GetFileNameWithoutExtension(file) + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + Path.GetExtension(file);
            }
            while (AllegatiUtils.TrovaAllegato(nome, mainPath, logicUtils.SavedPaths()) != null);
            return nome;
        }

        /// <summary>
        /// Invia la pagina al cloud, se abilitato, e ne scrive l'id nella riga
        /// </summary>
        private void InviaAlCloud(Allegato a, IPaziente paziente, byte[] contenuto, string nota, string titolo, LogicCloud cloud)
        {
            if (!cloud.CloudEnabled)
            {
                return;
            }
            using (MemoryStream ms = new MemoryStream(contenuto))
            {
                string idCloud = cloud.ChangePatientAndUpload(paziente, ms, a.Id, nota, a.NomeFile, titolo ?? a.NomeFile);
                if (!string.IsNullOrEmpty(idCloud))
                {
                    AggiornaIdCloud(a, idCloud);
                }
                else
                {
                    logger.Warn("Allegato non inviato al cloud: " + a.NomeFile);
                }
            }
        }
    }
}
