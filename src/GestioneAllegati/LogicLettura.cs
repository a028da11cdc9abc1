namespace GestioneAllegati
{
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Utility;
using MilleBridge;
using MilleBridge.Adapter;
using MilleBridge.Adapter.Interface;
using MilleBridge.DBModel;
using Beans;
using Beans.Abstract;
using Beans.Interface;
    using log4net;
    /// <summary>
    /// Reads attachments and their linked clinical records for a patient or a doctor. Public
    /// methods log and swallow failures, returning an empty list or null instead of throwing.
    /// </summary>
    public class LogicLettura
    {
        private DBConnectionParams pars;
        private IAllegatiAdapter<Beans.Allegato> adapterAllegati;
        private IAccertamentoPrescrAdapter<Beans.Accertamento> adapterAccertamenti;
        private IDescrizioniAdapter<Beans.SOVP> adapterDiario;
        private ICertificatoAdapter<Beans.Certificato> adapterCertificati;
        private IPianiTerapeuticiAdapter<Beans.PianoTerapeutico> adapterPiani;
        private IPatientAdapter<Beans.IPaziente> patBridgeAdapter;
        private IUserAdapter<Beans.IUser> userBridgeAdapter;
        private IConcessioniAdapter<Beans.Concessione> adapterConcessioni;
        private LogicImpostazioni logicUtils;
        private LogicCloud cloudLogic;
        private log4net.ILog logger = LogManager.GetLogger(typeof(LogicLettura));
        /// <summary>
        /// All adapters share the same connection parameters. imp supplies the attachment paths;
        /// cloudLogica is used only for the size limit in CompletaInfoAllegatiNonSuCloud.
        /// </summary>
        public LogicLettura(DBConnectionParams dbPar, LogicImpostazioni imp, LogicCloud cloudLogica)
        {
            pars = dbPar;
            adapterAllegati = new AllegatiAdapter(pars);
            adapterAccertamenti = new AccertamentoPrescrAdapter(pars);
            adapterDiario = new DescrizioniAdpater(pars);
            adapterCertificati = new CertificatoAdapter(pars);
            adapterPiani = new PianiTerapeuticiAdapter(pars);
            patBridgeAdapter = new PazienteAdapter(pars);
            userBridgeAdapter = new UserAdapter(pars);
            adapterConcessioni = new ConcessioniAdapter(pars);
            logicUtils = imp;
            cloudLogic = cloudLogica;
        }
        /// <summary>
        /// Metodo per recuperare la lista degli allegati del paziente
        /// </summary>
        /// <param name="codicePaziente">codice del paziente selezionato</param>
        /// <returns>Ritorna la lista "estesa" di allegati</returns>
        public List<Tipi.ExtendedAttachment> GetAllegati(string codicePaziente)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetAllegati");
            // Never returns null; any failure yields this empty list.
            List<Tipi.ExtendedAttachment> estesi = new List<Tipi.ExtendedAttachment>();
            try {
                List<Allegato> allegati = GetAllegatiPaziente(codicePaziente);
                // Either list may be null after an adapter failure, and the transformation skips a
                // null list.
                List<Allegato> fascicoli = GetFascicoliPaziente(codicePaziente);
                estesi = this.trasformaInExtendedEOrdina(allegati, fascicoli);
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return estesi;
        }
        /// <summary>
        /// Metodo per recuperare gli allegati del medico
        /// </summary>
        /// <param name="idMedico">ID del medico</param>
        /// <returns>Restituisce la lista di ExtendedAttachment</returns>
        public List<Tipi.ExtendedAttachment> GetAllegatiMedico(string idMedico)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetAllegatiMedico");
            List<Tipi.ExtendedAttachment> ret = new List<Tipi.ExtendedAttachment>();
            try {
                List<Allegato> lstAllegati = new List<Allegato>();
                try {
                    List<TipoAllegato> listaTipi = new List<TipoAllegato>();
                    listaTipi.Add(TipoAllegato.allegato);
                    listaTipi.Add(TipoAllegato.immagine);
                    // An adapter failure leaves the empty list, so the method returns no
                    // attachments rather than failing.
                    lstAllegati = adapterAllegati.GetAllegati(null, idMedico, null, listaTipi);
                }
                catch (Exception ex) 
                {
                    logger.Error(ex);
                }
                if (lstAllegati != null && lstAllegati.Count > 0)
                {
                    string mainPath = logicUtils.GetMainPath();
                    List<string> paths = logicUtils.SavedPaths();
                    foreach (Allegato a in lstAllegati)
                    {
                        // Attachments are mapped one to one, without TrovaRiferimenti, duplicate
                        // grouping or sorting.
                        ret.Add(this.TrovaSuFileSystem(a, mainPath, paths));
                    }
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        private bool CheckDictionaryDuplicati(Dictionary<string, Tipi.ExtendedAttachment> allegatiUnivoci, Tipi.ExtendedAttachment a)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.CheckDictionaryDuplicati");

            bool add = false;
            // Returns true only for the first attachment with this NomeFile. Later ones go into
            // that entry's duplicates and must not be listed.
            if (allegatiUnivoci.ContainsKey(a.AllegatoOriginario.NomeFile))
            {
                allegatiUnivoci[a.AllegatoOriginario.NomeFile].AggiungiDuplicato(a);
                add = false;
            }
            else
            {
                allegatiUnivoci.Add(a.AllegatoOriginario.NomeFile, a);
                add = true;
            }
            return add;
        }

        private bool checkIfFiglio(Tipi.ExtendedAttachment padre, Allegato figlio)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.checkIfFiglio");

            bool ret = false;
            try {
                if (figlio.Annotazione == padre.AllegatoOriginario.Id)
                {
                    ret = true;
                }
                else if (!String.IsNullOrEmpty(figlio.Annotazione) && figlio.Annotazione == padre.IdFascicolo)
                {
                    ret = true;
                }
                else if (padre.Duplicati != null && padre.Duplicati.Count > 0)
                {
                    foreach (Tipi.ExtendedAttachment extDuplic in padre.Duplicati)
                    {
                        if (figlio.Annotazione == extDuplic.AllegatoOriginario.Id)
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Metodo per controllare se l'allegato da inserire fa parte di un allegato/fascicolo già in lista. 
        /// Se è contenuto in un fascicolo oppure è un allegato singolo restituisce il suo indice in lista.
        /// </summary>
        /// <param name="allegatiInseriti">Lista su cui effettuare il controllo</param>
        /// <param name="allegatoDaInserire">Allegato dell quale stiamo verificando l'eventuale inserimento in lista</param>
        /// <returns>L'indice in cui inserire l'allegato, -1 se è già presente in lista.</returns>
        private int checkFascicolo(List<Tipi.ExtendedAttachment> allegatiInseriti, Tipi.ExtendedAttachment allegatoDaInserire)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.checkFascicolo");

            // Returns -1 for an exact duplicate, an insertion index when a parent or sibling is
            // found, or Count+1 when nothing matches. HasFiglio and IdFascicolo are updated even
            // if the caller then discards the attachment.
            bool check = false;
            int indexAl = -1;
            try {
                for (int i = 0; i < allegatiInseriti.Count; i++)
                {
                    //Gestisco il caso di un allegato contentuto in un fascicolo interamente digitalizzato
                    //e quindi inserito separatamente rispetlo ad esso
                    if ((allegatiInseriti[i].AllegatoOriginario.IdPazienteMw.IdStr == allegatoDaInserire.AllegatoOriginario.IdPazienteMw.IdStr)
                        && (allegatiInseriti[i].AllegatoOriginario.Id == allegatoDaInserire.AllegatoOriginario.Id)
                        && (allegatiInseriti[i].AllegatoOriginario.Pagina == allegatoDaInserire.AllegatoOriginario.Pagina)
                        && (allegatiInseriti[i].AllegatoOriginario.Tipo == allegatoDaInserire.AllegatoOriginario.Tipo))
                    {
                        // An entry with the same patient, Id, Pagina and Tipo is this same
                        // attachment already listed. The scan stops, and the result is forced to
                        // -1 below.
                        check = true;
                        break;
                    }

                    if ((allegatiInseriti[i].AllegatoOriginario.IdPazienteMw.IdStr == allegatoDaInserire.AllegatoOriginario.IdPazienteMw.IdStr)
                        && (allegatiInseriti[i].AllegatoOriginario.Riferimento == allegatoDaInserire.AllegatoOriginario.Riferimento)) 
                    {
                        // The listed entry is the parent when its Id equals the new attachment's
                        // Annotazione. Its Id becomes the new IdFascicolo, which later iterations
                        // use to recognise siblings.
                        if (allegatiInseriti[i].AllegatoOriginario.Id == allegatoDaInserire.AllegatoOriginario.Annotazione)
                        {
                            allegatiInseriti[i].HasFiglio = true;
                            allegatoDaInserire.IdFascicolo = allegatiInseriti[i].AllegatoOriginario.Id;
                            if (allegatiInseriti[i].AllegatoOriginario.Pagina > allegatoDaInserire.AllegatoOriginario.Pagina)
                            {
                                // The parent has a higher page, so the new attachment goes before
                                // it.
                                indexAl = i;
                                allegatoDaInserire.HasFiglio = true;
                                break;
                            }
                            else if (allegatiInseriti[i].AllegatoOriginario.Pagina <= allegatoDaInserire.AllegatoOriginario.Pagina)
                            {
                                // Otherwise it tentatively goes right after. The scan stops if the
                                // next entry is outside the group or already has a page at or
                                // above the new one. Otherwise it continues, so a later sibling
                                // can move the index further.
                                indexAl = i + 1;
                                if (indexAl < allegatiInseriti.Count
                                && allegatiInseriti[indexAl].AllegatoOriginario.IdPazienteMw.IdStr == allegatoDaInserire.AllegatoOriginario.IdPazienteMw.IdStr
                                    && allegatiInseriti[indexAl].AllegatoOriginario.Riferimento == allegatoDaInserire.AllegatoOriginario.Riferimento
                                    && allegatiInseriti[indexAl].IdFascicolo == allegatoDaInserire.IdFascicolo  )
                                {
                                    if (allegatiInseriti[indexAl].AllegatoOriginario.Pagina >= allegatoDaInserire.AllegatoOriginario.Pagina)
                                    {
                                        allegatoDaInserire.HasFiglio = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        else if (!string.IsNullOrWhiteSpace(allegatoDaInserire.IdFascicolo) &&
                            allegatoDaInserire.IdFascicolo == allegatiInseriti[i].IdFascicolo) {
                            // Sibling of the same fascicolo, recognised through an IdFascicolo set
                            // earlier. It is positioned by page exactly as against the parent.
                            allegatiInseriti[i].HasFiglio = true;
                            if (allegatiInseriti[i].AllegatoOriginario.Pagina > allegatoDaInserire.AllegatoOriginario.Pagina)
                            {
                                indexAl = i;
                                allegatoDaInserire.HasFiglio = true;
                                break;
                            }
                            else if (allegatiInseriti[i].AllegatoOriginario.Pagina <= allegatoDaInserire.AllegatoOriginario.Pagina)
                            {
                                indexAl = i + 1;
                                if (indexAl < allegatiInseriti.Count
                                && allegatiInseriti[indexAl].AllegatoOriginario.IdPazienteMw.IdStr == allegatoDaInserire.AllegatoOriginario.IdPazienteMw.IdStr
                                    && allegatiInseriti[indexAl].AllegatoOriginario.Riferimento == allegatoDaInserire.AllegatoOriginario.Riferimento
                                    && allegatiInseriti[indexAl].IdFascicolo == allegatoDaInserire.IdFascicolo)
                                {
                                    if (allegatiInseriti[indexAl].AllegatoOriginario.Pagina >= allegatoDaInserire.AllegatoOriginario.Pagina)
                                    {
                                        allegatoDaInserire.HasFiglio = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        // Entries sharing patient and Riferimento are never searched for parent
                        // duplicates below.
                        continue;
                    }

                    // A duplicate of the listed entry can also be the parent. The index is set but
                    // the scan goes on, so a later match overrides it.
                    if (allegatiInseriti[i].Duplicati != null && allegatiInseriti[i].Duplicati.Count > 0)
                    {
                        for (int j = 0; j < allegatiInseriti[i].Duplicati.Count; j++)
                        {
                            if ((allegatiInseriti[i].Duplicati[j].AllegatoOriginario.IdPazienteMw.IdStr == allegatoDaInserire.AllegatoOriginario.IdPazienteMw.IdStr)
                            && (allegatiInseriti[i].Duplicati[j].AllegatoOriginario.Riferimento == allegatoDaInserire.AllegatoOriginario.Riferimento)
                            && (allegatiInseriti[i].Duplicati[j].AllegatoOriginario.Id == allegatoDaInserire.AllegatoOriginario.Annotazione))
                            {
                                allegatiInseriti[i].HasFiglio = true;
                                allegatoDaInserire.IdFascicolo = allegatiInseriti[i].Duplicati[j].AllegatoOriginario.Id;
                                if (allegatiInseriti[i].Duplicati[j].AllegatoOriginario.Pagina > allegatoDaInserire.AllegatoOriginario.Pagina)
                                {
                                    indexAl = i;
                                }
                                else if (allegatiInseriti[i].Duplicati[j].AllegatoOriginario.Pagina <= allegatoDaInserire.AllegatoOriginario.Pagina)
                                {
                                    indexAl = i + 1;
                                }
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            //Caso di inserimento in lista vuota
            if (!check && indexAl == -1 && allegatiInseriti != null) {
                // Count+1 is one past the last valid Insert index, which
                // trasformaInExtendedEOrdina reads as "defer". Example: with 3 entries this
                // returns 4.
                indexAl = allegatiInseriti.Count + 1;
            } else if (!check && indexAl == -1 && allegatiInseriti == null) {
                indexAl = 0;
            }
            if (check) {
                // An exact duplicate wins over any position found before the break.
                indexAl = -1;
            }
            return indexAl;
        }

        /// <summary>
        /// Metodo per il recupero degli allegati estesi ordinati per data di inserimento
        /// </summary>
        /// <param name="allegati">Lista di allegati recuperati da IDEA</param>
        /// <param name="fascicoli">Lista di fascicoli recuperati da IDEA</param>
        /// <returns>Lista di allegati estesi ordinati per data di inserimento</returns>
        private List<Tipi.ExtendedAttachment> trasformaInExtendedEOrdina(List<Allegato> allegati, List<Allegato> fascicoli)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.trasformaInExtendedEOrdina");

            try
            {
                // Keyed by NomeFile with the default case-sensitive comparer. The first attachment
                // with a name is listed, and later ones are attached to it as duplicates.
                Dictionary<string, Tipi.ExtendedAttachment> allegatiUnivoci = new Dictionary<string, Tipi.ExtendedAttachment>();

                List<Tipi.ExtendedAttachment> extendedAllegati = new List<Tipi.ExtendedAttachment>();
                // Recupero il path di partenza per trovare gli allegati su file system
                string mainPath = logicUtils.GetMainPath();
                // Recupero lo storico dei path salvati a cui i documenti potrebbero riferirsi
                List<string> paths = logicUtils.SavedPaths();

                if (fascicoli != null)
                {
                    foreach (Allegato f in fascicoli)
                    {
                        try
                        {
                            if (f != null)
                            {
                                Tipi.ExtendedAttachment ext = TrovaSuFileSystem(f, mainPath, paths);
                                // Runs before the sort, because the sort reads DataVisualizzata,
                                // which TrovaRiferimenti fills from the linked clinical record.
                                ext = TrovaRiferimenti(ext);
                                if (CheckDictionaryDuplicati(allegatiUnivoci, ext) == true)
                                {
                                    // Only fascicoli are group heads; attachments placed later
                                    // never set FirstOfTheGroup.
                                    ext.FirstOfTheGroup = true;
                                    extendedAllegati.Add(ext);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                        }
                    }

                }
                // Eseguo prima un ordinamente per data inserimento cosi avro gia delle sottoliste di fascicoli/documenti a parità di 
                //id paziente, riferimento e id
                try {
                    // Newest DataVisualizzata first, undated items after dated ones, null items
                    // last. List.Sort is not stable, so entries with equal dates may change their
                    // relative order.
                    extendedAllegati.Sort(delegate(Tipi.ExtendedAttachment e1, Tipi.ExtendedAttachment e2)
                    {
                        if (e1 != null && e2 != null)
                        {
                            if (e1.DataVisualizzata != null)
                            {
                                if (e2.DataVisualizzata != null)
                                {
                                    if (e1.DataVisualizzata > e2.DataVisualizzata)
                                    {
                                        return -1;
                                    }
                                    else if (e1.DataVisualizzata == e2.DataVisualizzata)
                                    {
                                        return 0;
                                    }
                                    else
                                    {
                                        return 1;
                                    }
                                }
                            }
                            if (e1.DataVisualizzata != null)
                            {
                                return -1;
                            }
                            else if (e2.DataVisualizzata != null)
                            {
                                return 1;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else if (e1 != null)
                        {
                            return -1;
                        }
                        else if (e2 != null)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    });
                } catch (Exception ex) {
                    // If the comparison throws, the list keeps whatever order Sort left it in, and
                    // processing continues.
                    logger.Warn(ex);
                }
                if (allegati != null)
                {
                    List<Tipi.ExtendedAttachment> sposta = new List<Tipi.ExtendedAttachment>();
                    for (int i = 0; i < allegati.Count; i++)
                    {
                        try
                        {
                            Tipi.ExtendedAttachment ext = TrovaSuFileSystem(allegati[i], mainPath, paths);
                            // checkFascicolo, which may assign IdFascicolo, runs after this, so
                            // the lookup here uses the IdFascicolo the attachment already had.
                            ext = TrovaRiferimenti(ext);
                            int indexFascicoloOAllegatoTrovato = checkFascicolo(extendedAllegati, ext);
                            // -1 means an exact duplicate is already listed, so the attachment is
                            // dropped.
                            if (indexFascicoloOAllegatoTrovato != -1)
                            {
                                if (indexFascicoloOAllegatoTrovato == extendedAllegati.Count + 1)
                                {
                                    // No parent or sibling is listed yet. The attachment waits for
                                    // the second pass and is not yet registered by file name.
                                    sposta.Add(ext);
                                }
                                else
                                {
                                    // A name already seen is attached as a duplicate instead of
                                    // being inserted.
                                    if (CheckDictionaryDuplicati(allegatiUnivoci, ext) == true)
                                    {
                                        extendedAllegati.Insert(indexFascicoloOAllegatoTrovato, ext);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                        }
                    }

                    // Second pass: attachments inserted above may now be the parent or sibling of
                    // a deferred one. Any still unmatched are appended at the end in their
                    // original order.
                    for (int z = 0; z < sposta.Count; z++)
                    {
                        try {
                            int indexFascicoloOAllegatoTrovato = checkFascicolo(extendedAllegati, sposta[z]);
                            if (indexFascicoloOAllegatoTrovato != -1)
                            {
                                if (indexFascicoloOAllegatoTrovato == extendedAllegati.Count + 1)
                                {
                                    indexFascicoloOAllegatoTrovato = extendedAllegati.Count;
                                }
                                if (CheckDictionaryDuplicati(allegatiUnivoci, sposta[z]) == true)
                                {
                                    // The name check happens only now, so a deferred attachment
                                    // whose name was seen in the meantime becomes a duplicate.
                                    extendedAllegati.Insert(indexFascicoloOAllegatoTrovato, sposta[z]);
                                }
                            }
                        } catch (Exception ex) {
                            logger.Error(ex);
                        }
                    }
                }
                return extendedAllegati;
            }
            catch (Exception ex) {
                logger.Error(ex);
                // Rethrown, unlike the per-item failures above. GetAllegati catches it and returns
                // an empty list.
                throw ex;
            }
        }

        /// <summary>
        /// Recupera la lista "estesa" di allegati assieme ai loro relativi path in riferimento ad un docuemnto
        /// </summary>
        /// <param name="codicePaziente">codice MW del paziente</param>
        /// <param name="rowid">rowid del documento a cui l'allegato fa riferimento</param>
        /// <returns>Ritorna la lista "estesa" di allegati assieme ai loro relativi path in riferimento ad un docuemnto</returns>
        public List<Tipi.ExtendedAttachment> GetAllegatoSingolo(string codicePaziente, string rowid)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetAllegatoSingolo");

            List<Tipi.ExtendedAttachment> estesi = new List<Tipi.ExtendedAttachment>();
            try
            {
                List<Allegato> allegati = adapterAllegati.GetAllegatiByIdElementoClinico(codicePaziente, rowid, null); 
                Allegato fascicolo = null; 
                List<String> idAllegati = new List<string>();
                foreach (Allegato a in allegati) {
                    idAllegati.Add(a.Id);
                }
                // The fascicolo is the first attachment whose Annotazione is not the Id of another
                // one in the set, a null Annotazione included. If every attachment points inside
                // the set, fascicolo stays null and is skipped as a null entry.
                foreach (Allegato a in allegati) {
                    if (!idAllegati.Contains(a.Annotazione)) {
                        fascicolo = a;
                        break;
                    }
                }
                // The fascicolo is also among allegati. There it matches its own entry's patient,
                // Id, Pagina and Tipo, so checkFascicolo drops it instead of listing it twice.
                estesi = this.trasformaInExtendedEOrdina(allegati, new List<Allegato>{ fascicolo });
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return estesi;
        }


        /// <summary>
        /// Metodo per recuperare il percorso dove è salvato l'allegato
        /// e per caricare l'istanza di Tipi.ExtendedAttachment partendo 
        /// dall'oggetto Allegato di Bridge
        /// </summary>
        /// <param name="a">Istanza dell'allegato di Bridge</param>
        /// <param name="mainPath">Path principale di default</param>
        /// <param name="paths">Elenco di path dove potrebbe
        /// essere memorizzato l'allegato</param>
        /// <returns>Restituisce l'istanza di ExtendedAttachment</returns>
        private Tipi.ExtendedAttachment TrovaSuFileSystem(Allegato a, string mainPath, List<string> paths)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.TrovaSuFileSystem");

            Tipi.ExtendedAttachment ext = new Tipi.ExtendedAttachment(a, mainPath, paths);
            ext.Riferimento = AllegatiUtils.GetRiferimento(ext.AllegatoOriginario.Riferimento);
            return ext;
        }
        /// <summary>
        /// Metodo per il recupero dei riferimenti ed eventualmente l'aggiornamento della data visualizzata
        /// </summary>
        /// <param name="extAll">L'allegato originale di cui ci interessa il riferimento</param>
        /// <returns>L'istanza di extended attachment arricchita di tutti i possibili riferimenti
        /// ai dati clinici (certificati, diario, ecc.)</returns>
        private Tipi.ExtendedAttachment TrovaRiferimenti (Tipi.ExtendedAttachment extAll) 
        {
            try 
            {
            // Se ha un riferimento
            if ((extAll.AllegatoOriginario != null) && (extAll.Riferimento != null) && (extAll.Riferimento == Tipi.RiferimentoAllegato.accertamenti))
            {
                extAll.AccRelativo = RecuperaAccertamento(extAll.AllegatoOriginario,extAll.IdFascicolo);
                // DataVisualizzata is overwritten only when the linked record has a date;
                // otherwise it keeps its earlier value.
                if (extAll.AccRelativo != null && extAll.AccRelativo.DataRegistrazione != null)
                {
                    extAll.DataVisualizzata = extAll.AccRelativo.DataRegistrazione;
                }
            }
            // Se ha un riferimento
            else if ((extAll.AllegatoOriginario != null) && (extAll.Riferimento != null) && (extAll.Riferimento == Tipi.RiferimentoAllegato.problemi))
            {
                extAll.ProblemaRelativo = RecuperaDescrizione(extAll.AllegatoOriginario, extAll.IdFascicolo);
                if (extAll.ProblemaRelativo != null && extAll.ProblemaRelativo.DataOpen != null)
                {
                    extAll.DataVisualizzata = extAll.ProblemaRelativo.DataOpen;
                }
            }
            // Se ha un riferimento
            else if ((extAll.AllegatoOriginario != null) && (extAll.Riferimento != null) && (extAll.Riferimento == Tipi.RiferimentoAllegato.certificati))
            {
                extAll.CertificatoRelativo = RecuperaCertificato(extAll.AllegatoOriginario, extAll.IdFascicolo);
                if (extAll.CertificatoRelativo != null && extAll.CertificatoRelativo.DataRegistrazione != null)
                {
                    extAll.DataVisualizzata = extAll.CertificatoRelativo.DataRegistrazione;
                }
                
            }
            else if ((extAll.AllegatoOriginario != null) && (extAll.Riferimento != null) && (extAll.Riferimento == Tipi.RiferimentoAllegato.pianiterapeutici))
            {
                extAll.PianoTerapeuticoRelativo = RecuperaPianoTerapeutico(extAll.AllegatoOriginario, extAll.IdFascicolo);
                if (extAll.PianoTerapeuticoRelativo != null)
                {
                    if (extAll.PianoTerapeuticoRelativo.DataAutorizzazione != null)
                    {
                        extAll.DataVisualizzata = extAll.PianoTerapeuticoRelativo.DataAutorizzazione;
                        return extAll;
                    }
                }
                if (extAll.PianoTerapeuticoRelativo == null)
                {
                    // Piani and concessioni share the same Riferimento literal. An attachment with
                    // no plan is therefore tried as a concessione and, if one is found,
                    // reclassified.
                    extAll.ConcessioneRelativa = RecuperaConcessione(extAll.AllegatoOriginario, extAll.IdFascicolo);
                    if (extAll.ConcessioneRelativa != null)
                    {
                        extAll.Riferimento = Tipi.RiferimentoAllegato.concessioni;
                        if (extAll.ConcessioneRelativa.DataAutorizzazione != null)
                        {
                            extAll.DataVisualizzata = extAll.ConcessioneRelativa.DataAutorizzazione;
                        }
                    }
                }
            }
            // Se ha un riferimento
            else if ((extAll.AllegatoOriginario != null) && (extAll.Riferimento != null) && (extAll.Riferimento == Tipi.RiferimentoAllegato.concessioni))
            {
                extAll.ConcessioneRelativa = RecuperaConcessione(extAll.AllegatoOriginario, extAll.IdFascicolo);
                if (extAll.ConcessioneRelativa != null)
                {
                    extAll.Riferimento = Tipi.RiferimentoAllegato.concessioni;
                    extAll.DataVisualizzata = extAll.ConcessioneRelativa.DataAutorizzazione;
                }
            }
            // Se è un allegato normale utilizzo la data inserimento
            else if ((extAll.AllegatoOriginario != null))
            {
                // Attachments with any other Riferimento also end up here and use DataInserimento.
                if (extAll.AllegatoOriginario.DataInserimento != null)
                {
                    extAll.DataVisualizzata = extAll.AllegatoOriginario.DataInserimento;
                }
            }
            }
            catch (Exception ex)
            {
                // A failure leaves extAll partly enriched, and it is still returned.
                logger.Error(ex);
            }

            return extAll;
        }

        /// <summary>
        /// Metodo per il recupero del dato clinico accertamenti/prescrizioni riferito all'allegato
        /// </summary>
        /// <param name="allegato">Allegato di cui vogliamo il riferimento ad acceramenti/prescrizioni</param>
        /// <returns>Il dato clinico puntato dall'allegato oppure null se non ha nessun riferimento</returns>
        private Accertamento RecuperaAccertamento(Allegato allegato, string idFascicolo = null)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.RecuperaAccertamento");

            Accertamento ret = null;
            try {
                // Without a patient or a Riferimento, nothing is looked up and null is returned.
                if ((allegato.IdPazienteMw != null) && !String.IsNullOrEmpty(allegato.Riferimento))
                {
                    // Lookup order: the fascicolo id first. Then, for page 0, the attachment's own
                    // Id; for other pages, the Annotazione (only when 1 to 7 characters long) and
                    // then the own Id. The last steps run only when Riferimento equals
                    // "cart_accert", ignoring case.
                    if (!String.IsNullOrEmpty(idFascicolo))
                    {
                        ret = adapterAccertamenti.GetAccertamentoByID(idFascicolo, allegato.IdPazienteMw.IdStr);
                    }
                    
                    if (ret == null && allegato.Pagina == 0 && allegato.Riferimento.ToLowerInvariant() == "cart_accert")
                    {
                        ret = adapterAccertamenti.GetAccertamentoByID(allegato.Id, allegato.IdPazienteMw.IdStr);
                    }
                    else if (ret == null && allegato.Riferimento.ToLowerInvariant() == "cart_accert")
                    {
                        if (!String.IsNullOrEmpty(allegato.Annotazione) && allegato.Annotazione.Length <= 7)
                        {
                            ret = adapterAccertamenti.GetAccertamentoByID(allegato.Annotazione, allegato.IdPazienteMw.IdStr);
                        }
                        if (ret == null)
                        {
                            ret = adapterAccertamenti.GetAccertamentoByID(allegato.Id, allegato.IdPazienteMw.IdStr);
                        }
                    }

                }
            } catch (Exception ex) {
                // Adapter failures are logged and yield null, the same as no match.
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Metodo per il recupero del dato clinico accertamenti/prescrizioni di cui è noto l'id esatto
        /// </summary>
        /// <param name="codicePaziente">Codice del paziente</param>
        /// <param name="idAllegato">Id dell'accertamento/prescrizione di cui vogliamo il dato clinico.</param>
        /// <returns>Il dato clinico puntato dall'allegato oppure null se non ha nessun riferimento</returns>
        public Accertamento RecuperaAccertamentoDaId(IIdMw codicePaziente, string idAllegato)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.RecuperaAccertamentoDaId");

            Accertamento ret = null;
            try {
                // Returns null, without a lookup, when the patient, its IdStr or the id is
                // missing.
                if ((codicePaziente != null) && !String.IsNullOrEmpty(idAllegato) && !String.IsNullOrEmpty(codicePaziente.IdStr))
                {
                    ret = adapterAccertamenti.GetAccertamentoByID(idAllegato, codicePaziente.IdStr);
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Metodo per il recupero del dato clinico certificato riferito all'allegato
        /// </summary>
        /// <param name="allegato">Allegato di cui vogliamo il riferimento a certificati</param>
        /// <returns>Il dato clinico puntato dall'allegato oppure null se non ha nessun riferimento</returns>
        private Certificato RecuperaCertificato(Allegato allegato, string idFascicolo = null)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.RecuperaCertificato");

            Certificato ret = null;
            try {
                if ((allegato.IdPazienteMw != null) && !String.IsNullOrEmpty(allegato.Riferimento))
                {
                    // Same lookup order as RecuperaAccertamento, for "cart_certif".
                    if (!String.IsNullOrEmpty(idFascicolo))
                    {
                        ret = adapterCertificati.GetCertificatoByID(idFascicolo, allegato.IdPazienteMw.IdStr);
                    }

                    if (ret == null && allegato.Pagina == 0 && allegato.Riferimento.ToLowerInvariant() == "cart_certif")
                    {
                        ret = adapterCertificati.GetCertificatoByID(allegato.Id, allegato.IdPazienteMw.IdStr);
                    }
                    else if (ret == null && allegato.Riferimento.ToLowerInvariant() == "cart_certif")
                    {
                        if (!String.IsNullOrEmpty(allegato.Annotazione) && allegato.Annotazione.Length <= 7)
                        {
                            ret = adapterCertificati.GetCertificatoByID(allegato.Annotazione, allegato.IdPazienteMw.IdStr);
                        }
                        if (ret == null)
                        {
                            ret = adapterCertificati.GetCertificatoByID(allegato.Id, allegato.IdPazienteMw.IdStr);
                        }
                    }
                } 
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Metodo per il recupero del dato clinico certificro di cui è noto l'id esatto
        /// </summary>
        /// <param name="codicePaziente">Codice del paziente</param>
        /// <param name="idCertificato">Id del certificato di cui vogliamo il dato clinico.</param>
        /// <returns>Il dato clinico puntato dall'allegato oppure null se non ha nessun riferimento</returns>
        public Certificato RecuperaCertificatoDaId(IIdMw codicePaziente, string idCertificato)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.RecuperaCertificatoDaId");

            Certificato ret = null;
            try {
                // Same guard as RecuperaAccertamentoDaId.
                if ((codicePaziente != null) && !String.IsNullOrEmpty(idCertificato) && !String.IsNullOrEmpty(codicePaziente.IdStr))
                {
                    ret = adapterCertificati.GetCertificatoByID(idCertificato, codicePaziente.IdStr);
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;

        }
        /// <summary>
        /// Metodo per il recupero del dato clinico descrizione di cui è noto l'id esatto
        /// </summary>
        /// <param name="codicePaziente">Codice del paziente</param>
        /// <param name="idDesc">Id della descrizione di cui vogliamo il dato clinico.</param>
        /// <returns>Il dato clinico puntato dall'allegato oppure null se non ha nessun riferimento</returns>
        public SOVP RecuperaSovpDaId(IIdMw codicePaziente, string idDesc)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.RecuperaSovpDaId");

            SOVP ret = null;
            try
            {
                // Same guard as RecuperaAccertamentoDaId.
                if ((codicePaziente != null) && !String.IsNullOrEmpty(idDesc) && !String.IsNullOrEmpty(codicePaziente.IdStr))
                {
                    ret = adapterDiario.GetDescrizioneByID(idDesc, codicePaziente.IdStr);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return ret;
        }
        /// <summary>
        /// Metodo per il recupero del dato clinico descrizione riferito all'allegato
        /// </summary>
        /// <param name="allegato">Allegato di cui vogliamo il riferimento a descrizioni</param>
        /// <returns>Il dato clinico puntato dall'allegato oppure null se non ha nessun riferimento</returns>
        private SOVP RecuperaDescrizione(Allegato allegato, string idFascicolo = null)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.RecuperaDescrizione");

            SOVP ret = null;
            try {
                if ((allegato.IdPazienteMw != null) && !String.IsNullOrEmpty(allegato.Riferimento))
                {
                    // Same lookup order as RecuperaAccertamento, for "cart_descriz".
                    if (!String.IsNullOrEmpty(idFascicolo))
                    {
                        ret = adapterDiario.GetDescrizioneByID(idFascicolo, allegato.IdPazienteMw.IdStr);
                    }

                    if (ret == null && allegato.Pagina == 0 && allegato.Riferimento.ToLowerInvariant() == "cart_descriz")
                    {
                        ret = adapterDiario.GetDescrizioneByID(allegato.Id, allegato.IdPazienteMw.IdStr);
                    }
                    else if (ret == null && allegato.Riferimento.ToLowerInvariant() == "cart_descriz")
                    {
                        if (!String.IsNullOrEmpty(allegato.Annotazione) && allegato.Annotazione.Length <= 7)
                        {
                            ret = adapterDiario.GetDescrizioneByID(allegato.Annotazione, allegato.IdPazienteMw.IdStr);
                        }
                        if (ret == null)
                        {
                            ret = adapterDiario.GetDescrizioneByID(allegato.Id, allegato.IdPazienteMw.IdStr);
                        }
                    }
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Metodo per il recupero del piano terapeutico di cui è noto l'id esatto
        /// </summary>
        /// <param name="codicePaziente">Codice del paziente</param>
        /// <param name="idPianoTerapeutico">Id del piano di cui vogliamo il dato clinico.</param>
        /// <returns>Il dato clinico puntato dall'allegato oppure null se non ha nessun riferimento</returns>
        public PianoTerapeutico RecuperaPianoDaId(IIdMw codicePaziente, string idPianoTerapeutico)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.RecuperaPianoDaId");

            PianoTerapeutico ret = null;
            try {
                // Same guard as RecuperaAccertamentoDaId.
                if ((codicePaziente != null) && !String.IsNullOrEmpty(idPianoTerapeutico) && !String.IsNullOrEmpty(codicePaziente.IdStr))
                {
                    ret = adapterPiani.GetPianoByID(idPianoTerapeutico, codicePaziente.IdStr);
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Metodo per il recupero della concessione di cui è noto l'id esatto
        /// </summary>
        /// <param name="codicePaziente">Codice del paziente</param>
        /// <param name="idConcessione">Id della concessione di cui vogliamo il dato clinico.</param>
        /// <returns>Il dato clinico puntato dall'allegato oppure null se non ha nessun riferimento</returns>
        public Concessione RecuperaConcessioneDaId(IIdMw codicePaziente, string idConcessione)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.RecuperaConcessioneDaId");

            Concessione ret = null;
            try {
                // Same guard as RecuperaAccertamentoDaId.
                if ((codicePaziente != null) && !String.IsNullOrEmpty(idConcessione) && !String.IsNullOrEmpty(codicePaziente.IdStr))
                {
                    ret = adapterConcessioni.GetConcessioneByID(idConcessione, codicePaziente.IdStr);
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Metodo per il recupero del dato clinico piano terapeutico riferito all'allegato
        /// </summary>
        /// <param name="allegato">Allegato di cui vogliamo il riferimento ai piani terapeutici</param>
        /// <returns>Il dato clinico puntato dall'allegato oppure null se non ha nessun riferimento</returns>
        private PianoTerapeutico RecuperaPianoTerapeutico(Allegato allegato, string idFascicolo = null)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.RecuperaPianoTerapeutico");

            PianoTerapeutico ret = null;
            try {
                if ((allegato.IdPazienteMw != null) && !String.IsNullOrEmpty(allegato.Riferimento))
                {
                    // Same lookup order as RecuperaAccertamento, with the literal also used by
                    // RecuperaConcessione.
                    if (!String.IsNullOrEmpty(idFascicolo))
                    {
                        ret = adapterPiani.GetPianoByID(idFascicolo, allegato.IdPazienteMw.IdStr);
                    }

                    if (ret == null && allegato.Pagina == 0 && allegato.Riferimento.ToLowerInvariant() == "cart_concessioni_pip")
                    {
                        ret = adapterPiani.GetPianoByID(allegato.Id, allegato.IdPazienteMw.IdStr);
                    }
                    else if (ret == null && allegato.Riferimento.ToLowerInvariant() == "cart_concessioni_pip")
                    {
                        if (!String.IsNullOrEmpty(allegato.Annotazione) && allegato.Annotazione.Length <= 7)
                        {
                            ret = adapterPiani.GetPianoByID(allegato.Annotazione, allegato.IdPazienteMw.IdStr);
                        }
                        if (ret == null)
                        {
                            ret = adapterPiani.GetPianoByID(allegato.Id, allegato.IdPazienteMw.IdStr);
                        }
                    }
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Metodo per il recupero del dato clinico concessione riferito all'allegato
        /// </summary>
        /// <param name="allegato">Allegato di cui vogliamo il riferimento a concessioni</param>
        /// <returns>Il dato clinico puntato dall'allegato oppure null se non ha nessun riferimento</returns>
        private Concessione RecuperaConcessione(Allegato allegato, string idFascicolo = null)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.RecuperaConcessione");

            Concessione ret = null;
            try {
                if ((allegato.IdPazienteMw != null) && !String.IsNullOrEmpty(allegato.Riferimento))
                {
                    // Same lookup order and literal as RecuperaPianoTerapeutico, so one attachment
                    // can resolve to either record.
                    if (!String.IsNullOrEmpty(idFascicolo))
                    {
                        ret = adapterConcessioni.GetConcessioneByID(idFascicolo, allegato.IdPazienteMw.IdStr);
                    }

                    if (ret == null && allegato.Pagina == 0 && allegato.Riferimento.ToLowerInvariant() == "cart_concessioni_pip")
                    {
                        ret = adapterConcessioni.GetConcessioneByID(allegato.Id, allegato.IdPazienteMw.IdStr);
                    }
                    else if (ret == null && allegato.Riferimento.ToLowerInvariant() == "cart_concessioni_pip")
                    {
                        if (!String.IsNullOrEmpty(allegato.Annotazione) && allegato.Annotazione.Length <= 7)
                        {
                            ret = adapterConcessioni.GetConcessioneByID(allegato.Annotazione, allegato.IdPazienteMw.IdStr);
                        }
                        if (ret == null)
                        {
                            ret = adapterConcessioni.GetConcessioneByID(allegato.Id, allegato.IdPazienteMw.IdStr);
                        }
                    }
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Metodo per il recupero dei dati allegati di un paziente
        /// </summary>
        /// <param name="codicePaziente">Codice del paziente</param>
        /// <returns>Ritorna la lista di allegati</returns>
        private List<Allegato> GetAllegatiPaziente(string codicePaziente)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetAllegatiPaziente");

            List<Allegato> allegati = null;
            try {
                List<TipoAllegato> listaTipi = new List<TipoAllegato>();
                listaTipi.Add(TipoAllegato.allegato);
                listaTipi.Add(TipoAllegato.immagine);
                allegati = adapterAllegati.GetAllegatiByPatient(codicePaziente, null,listaTipi);
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return allegati;
        }

        /// <summary>
        /// Metodo per il recupero dei dati allegati di un paziente
        /// </summary>
        /// <param name="codicePaziente">Codice del paziente</param>
        /// <returns>Ritorna la lista di allegati</returns>
        private List<Allegato> GetFascicoliPaziente(string codicePaziente)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetFascicoliPaziente");

            List<Allegato> fascicoli = null;
            try {
                fascicoli = adapterAllegati.GetFascicoli(codicePaziente); 
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return fascicoli;
        }

        /// <summary>
        /// Metodo per leggere l'annotazione di un allegato
        /// </summary>
        /// <param name="allSelezionato">allegato di cui si vuole la nota</param>
        /// <returns>Annotazione</returns>
        public string CaricaNota(Allegato allSelezionato)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.CaricaNota");

            string ret = null;
            if (allSelezionato != null)
            {
                try {
                    // Page 0 keeps its own annotation. For other pages, Annotazione is used as a
                    // row id to find the group and take the note of its lowest page.
                    if (allSelezionato.Pagina == 0)
                    {
                        ret = allSelezionato.Annotazione;
                    }
                    else
                    {
                        List<Allegato> allegati = adapterAllegati.CheckRowid(allSelezionato.IdPazienteMw.IdStr, allSelezionato.Annotazione, false);
                        bool present = false;
                        if (allegati == null)
                        {
                            present = false;
                        }
                        else if (allegati.Count == 0)
                        {
                            present = false;
                        }
                        else
                        {
                            present = true;
                        }
                        if (present)
                        {
                            // Strict < keeps the first of equal lowest pages; a page at or above
                            // 999999 is never picked.
                            int tmp = 999999;
                            foreach (Allegato a in allegati)
                            {
                                if (a.Pagina < tmp)
                                {
                                    tmp = a.Pagina;
                                    ret = a.Annotazione;
                                }
                            }
                        }
                        else
                        {
                            // With no group found by row id, this falls back to attachments linked
                            // to the same clinical element, then to the attachment's own note.
                            allegati = adapterAllegati.GetAllegatiByIdElementoClinico(allSelezionato.IdPazienteMw.IdStr, allSelezionato.Id, allSelezionato.Riferimento);
                            if (allegati != null && allegati.Count > 0)
                            {
                                int tmp = 999999;
                                foreach (Allegato a in allegati)
                                {
                                    if (a.Pagina < tmp)
                                    {
                                        tmp = a.Pagina;
                                        ret = a.Annotazione;
                                    }
                                }
                            }
                            else
                            {
                                ret = allSelezionato.Annotazione;
                            }
                        }
                    }
                } catch (Exception ex) {
                    // Any failure returns null.
                    logger.Error(ex);
                }
            }

            return ret;
        }

        /// <summary>
        /// Recupera la lista di allegati inseriti direttamente al paziente.
        /// </summary>
        /// <param name="codicePaziente">Codice MW del paziente di cui vogliamo nota la lista di allegati
        /// inseriti direttamente nella sua scheda.</param>
        /// <returns>La lista di allegati inseriti direttamente nella scheda del paziente e non
        /// all'interno di una visita.</returns>
        public List<Allegato> GetAllegatiAlPaziente(IIdMw codicePaziente)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetAllegatiAlPaziente");

            List<Allegato> ret = null;
            try {
                ret = adapterAllegati.GetAllegatiAlPaziente(codicePaziente.IdStr, false);
                // Newest first. On any failure, including a null codicePaziente or a null adapter
                // result, null is returned.
                ret = ret.OrderByDescending(o => o.DataInserimento).ToList();
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Recupera la lista di accertamenti del paziente
        /// </summary>
        /// <param name="codicePaziente">Codice MW del paziente di cui vogliamo nota la lista di accertamenti</param>
        /// <returns>La lista di accertamenti del paziente</returns>
        public List<Accertamento> GetAccertamenti(IIdMw codicePaziente)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetAccertamenti");

            List<Accertamento> ret = null;
            try {
                List<IIdMw> pazienti = new List<IIdMw>{ codicePaziente };
                ret = adapterAccertamenti.GetAccertamenti(pazienti, null, null, null, null, null, true, false, false, false);
                // Same failure rule as GetAllegatiAlPaziente: null on any failure.
                ret = ret.OrderByDescending(o => o.DataRegistrazione).ToList();
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Recupera la lista di descrizioni del paziente
        /// </summary>
        /// <param name="codicePaziente">Codice MW del paziente di cui vogliamo nota la lista di descrizioni</param>
        /// <returns>La lista di descrizioni del paziente</returns>
        public List<SOVP> GetDiario(IIdMw codicePaziente)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetDiario");

            List<SOVP> ret = null;
            try {
                ret = adapterDiario.GetDescrizioniByPatient(codicePaziente.IdStr, null, null);
                // Same failure rule as GetAllegatiAlPaziente: null on any failure.
                ret = ret.OrderByDescending(o => o.DataOpen).ToList();
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Recupera la lista di certificati del paziente
        /// </summary>
        /// <param name="codicePaziente">Codice MW del paziente di cui vogliamo nota la lista di certificati</param>
        /// <returns>La lista di certificati del paziente</returns>
        public List<Certificato> GetCertificati(IIdMw codicePaziente)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetCertificati");

            List<Certificato> ret = null;
            try {
                ret = adapterCertificati.GetCertificatiByPatient(codicePaziente.IdStr, null);
                // Same failure rule as GetAllegatiAlPaziente: null on any failure.
                ret = ret.OrderByDescending(o => o.DataRegistrazione).ToList();
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }


        /// <summary>
        /// Recupera la lista di piani terapeutici del paziente
        /// </summary>
        /// <param name="codicePaziente">Codice MW del paziente di cui vogliamo nota la lista 
        /// di piani terapeutici</param>
        /// <returns>La lista di piani terapeutici del paziente</returns>
        public List<PianoTerapeutico> GetPianiTerapeutici(IIdMw codicePaziente)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetPianiTerapeutici");

            List<PianoTerapeutico> ret = null;
            try {
                ret = adapterPiani.GetPianiByPatient(codicePaziente.IdStr, null);
                // Same failure rule as GetAllegatiAlPaziente: null on any failure.
                ret = ret.OrderByDescending(o => o.DataAutorizzazione).ToList();
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Recupera la lista di concessioni del paziente
        /// </summary>
        /// <param name="codicePaziente">Codice MW del paziente di cui vogliamo nota la lista 
        /// di concessioni</param>
        /// <returns>La lista di concessioni del paziente</returns>
        public List<Concessione> GetConcessioni(IIdMw codicePaziente)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetConcessioni");

            List<Concessione> ret = null;
            try {
                ret = adapterConcessioni.GetConcessioniByPatient(codicePaziente.IdStr, null);
                // Same failure rule as GetAllegatiAlPaziente: null on any failure.
                ret = ret.OrderByDescending(o => o.DataAutorizzazione).ToList();
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Recupera la lista di allegati non sincronizzati.
        /// </summary>
        /// <param name="idMedico">ID Mw del medico</param>
        /// <returns>Ritorna la lista di bridge non sincronizzati.</returns>
        public List<Allegato> GetAllegatiNonSincronizzati(IIdMw idMedico)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetAllegatiNonSincronizzati");

            List<Allegato> ret = null;
            try {
                // Returns null, not an empty list, when idMedico or its IdStr is missing.
                if ((idMedico != null)
                    && !String.IsNullOrEmpty(idMedico.IdStr)) {
                    ret = this.adapterAllegati.GetAllegatiNonSuCloud(idMedico, null);
                    // Only attachments found on disk and below cloudLogic.MaxSize remain.
                    ret = this.CompletaInfoAllegatiNonSuCloud(ret);
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Recupera la lista "estesa" degli allegati non sincronizzati inseriti nell'intervallo di date.
        /// </summary>
        /// <param name="idMedico">ID Mw del medico</param>
        /// <param name="da">Data di inizio (inclusa), null per nessun limite</param>
        /// <param name="a">Data di fine (inclusa tutta la giornata), null per nessun limite</param>
        /// <returns>Ritorna la lista "estesa" di allegati non sincronizzati nell'intervallo.</returns>
        public List<Tipi.ExtendedAttachment> GetAllegatiNonSincronizzati(IIdMw idMedico, DateTime? da, DateTime? a)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetAllegatiNonSincronizzati");

            List<Tipi.ExtendedAttachment> ret = new List<Tipi.ExtendedAttachment>();
            try {
                // Already filtered by CompletaInfoAllegatiNonSuCloud, so missing, oversize and
                // failing files are gone.
                List<Allegato> allegati = this.GetAllegatiNonSincronizzati(idMedico);
                if (allegati != null)
                {
                    string mainPath = logicUtils.GetMainPath();
                    List<string> paths = logicUtils.SavedPaths();
                    foreach (Allegato all in allegati)
                    {
                        // da is cut to midnight and included. a is moved to the next midnight and
                        // excluded, so all of a's day counts. Example: a at 15:30 still keeps
                        // anything inserted at 23:59 that day.
                        if ((da == null || all.DataInserimento >= da.Value.Date) && (a == null || all.DataInserimento < a.Value.Date.AddDays(1)))
                        {
                            ret.Add(this.TrovaSuFileSystem(all, mainPath, paths));
                        }
                    }
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Metodo per caricare l'istanza di ExtendedAttachment con il percorso su disco dell'allegato
        /// </summary>
        /// <param name="a">Istanza dell'allegato di Bridge</param>
        /// <returns>Restituisce l'istanza di ExtendedAttachment</returns>
        public Tipi.ExtendedAttachment getExtData(Allegato a)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.getExtData");
            // Builds the entry without TrovaRiferimenti, so no linked record is attached.
            return this.TrovaSuFileSystem(a, logicUtils.GetMainPath(), logicUtils.SavedPaths());
        }

        /// <summary>
        /// Recupera la lista di allegati non sincronizzati.
        /// </summary>
        /// <param name="codicePaziente">Codice MW del paziente</param>
        /// <returns>Ritorna la lista di bridge non sincronizzati per quel paziente.</returns>
        private List<Allegato> GetAllegatiNonSincronizzatiPaziente(IIdMw codicePaziente)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetAllegatiNonSincronizzatiPaziente");

            List<Allegato> ret = null;
            try
            {
                if ((codicePaziente != null)
                    && !String.IsNullOrEmpty(codicePaziente.IdStr))
                {
                    ret = this.adapterAllegati.GetAllegatiNonSuCloud(null ,codicePaziente);
                }
                // Also called when no lookup was made; a null list stays null.
                ret = this.CompletaInfoAllegatiNonSuCloud(ret);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Recupera la lista di allegati non sincronizzati.
        /// </summary>
        /// <param name="idMedico">ID del medico</param>
        /// <returns>Ritorna la lista "estesa" di allegati non sincronizzati.</returns>
        public List<Tipi.ExtendedAttachment> GetAllegatiEstesiNonSincronizzati(IIdMw idMedico)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetAllegatiEstesiNonSincronizzati");

            List<Tipi.ExtendedAttachment> ret = new List<Tipi.ExtendedAttachment>();
            try {
                List<Allegato> allegati = this.GetAllegatiNonSincronizzati(idMedico);
                if (allegati != null && allegati.Count > 0)
                {
                    // Path di default
                    string mainPath = logicUtils.GetMainPath();
                    // Lista dei path in cui anticipatamente l'utente ha 
                    // detto di aver salvato il documento
                    List<string> paths = logicUtils.SavedPaths();
                    foreach (Allegato a in allegati)
                    {
                        ret.Add(this.TrovaSuFileSystem(a, mainPath, paths));
                    }
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
            return ret;
        }
        /// <summary>
        /// Recupera la lista di allegati non sincronizzati.
        /// </summary>
        /// <param name="codicePaziente">Codice del paziente</param>
        /// <returns>Ritorna la lista "estesa" di allegati non sincronizzati.</returns>
        public List<Tipi.ExtendedAttachment> GetAllegatiEstesiNonSincronizzatiPaziente(IIdMw codicePaziente)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetAllegatiEstesiNonSincronizzatiPaziente");

            List<Tipi.ExtendedAttachment> ret = new List<Tipi.ExtendedAttachment>();
            try
            {
                List<Allegato> allegati = this.GetAllegatiNonSincronizzatiPaziente(codicePaziente);
                if (allegati != null && allegati.Count > 0)
                {
                    Dictionary<string, Tipi.ExtendedAttachment> dictionary = new Dictionary<string, Tipi.ExtendedAttachment>();
                    foreach (Allegato a in allegati)
                    {
                        // Path di default
                        string mainPath = logicUtils.GetMainPath();
                        // Lista dei path in cui anticipatamente l'utente ha 
                        // detto di aver salvato il documento
                        List<string> paths = logicUtils.SavedPaths();
                        Tipi.ExtendedAttachment ext = this.TrovaSuFileSystem(a, mainPath, paths);
                        // Unlike the per-doctor version, attachments sharing a NomeFile are
                        // collapsed into the first one's duplicates.
                        if (this.CheckDictionaryDuplicati(dictionary, ext) == true)
                        {
                            ret.Add(ext);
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
        /// Metodo di completamento delle informazioni degli allegati.
        /// </summary>
        /// <param name="allegati">Lista di allegati</param>
        /// <returns>Ritorna la lista allegati contenenti
        /// le informazioni sul path nel  file system e sul titolo.</returns>
        private List<Allegato> CompletaInfoAllegatiNonSuCloud(List<Allegato> allegati)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.CompletaInfoAllegatiNonSuCloud");

            List<Allegato> ret = null;
            // Returns null, not an empty list, for a null or empty input. Otherwise it returns
            // only the attachments that pass every check below.
            if (allegati != null && allegati.Count > 0)
            {
                ret = new List<Allegato>();
                foreach (Allegato a in allegati) {
                    try {
                        if (!String.IsNullOrEmpty(a.NomeFile)) {
                            // Read again for each item, but LogicImpostazioni caches both values
                            // once read.
                            string mainPath = logicUtils.GetMainPath();
                            List<string> paths = logicUtils.SavedPaths();
                            string path = AllegatiUtils.TrovaAllegato(a.NomeFile, mainPath, paths);
                            if (!String.IsNullOrEmpty(path)) {
                                // The Allegato passed in is updated in place, and the same objects
                                // are returned.
                                a.NomeDirectory = path;
                                a.FullPathName = Path.Combine(path,a.NomeFile);
                                FileInfo fi = new FileInfo(a.FullPathName);
                                // Strict comparison, so a file of exactly MaxSize bytes is left
                                // out. If the file vanishes after TrovaAllegato, FileInfo.Length
                                // throws and the catch drops the item.
                                if (fi.Length < this.cloudLogic.MaxSize) {
                                    if (!String.IsNullOrEmpty(a.Riferimento)) {
                                        Accertamento acc = null;
                                        SOVP desc = null;
                                        Certificato cert = null;
                                        PianoTerapeutico piano = null;
                                        Concessione conc = null;
                                        Tipi.RiferimentoAllegato refAllegato = AllegatiUtils.GetRiferimento(a.Riferimento);
                                        // Called without idFascicolo, so only the attachment's own
                                        // Id and Annotazione are tried.
                                        if (refAllegato == Tipi.RiferimentoAllegato.accertamenti) {
                                            acc = RecuperaAccertamento(a);
                                        } else if (refAllegato == Tipi.RiferimentoAllegato.problemi) {
                                            desc = RecuperaDescrizione(a);
                                        } else if (refAllegato == Tipi.RiferimentoAllegato.certificati) {
                                            cert = RecuperaCertificato(a);
                                        } else if (refAllegato == Tipi.RiferimentoAllegato.pianiterapeutici) {
                                            piano = RecuperaPianoTerapeutico(a);
                                        } else if (refAllegato == Tipi.RiferimentoAllegato.concessioni) {
                                            conc = RecuperaConcessione(a);
                                        }
                                        // Titolo is set only for attachments with a Riferimento;
                                        // others keep theirs.
                                        a.Titolo = AllegatiUtils.CercaTitolo(a, acc, cert, desc, piano, conc, null);
                                    }
                                    ret.Add(a);
                                }
                            }
                        }
                    } catch (Exception ex) {
                        logger.Error(ex);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Metodo per recuperare l'istanza di paziente, data la sua chiave.
        /// </summary>
        /// <param name="id">Chiave del paziente da recuperare su IDEA.</param>
        /// <returns>Ritorna l'istanza del paziente.</returns>
        public IPaziente GetPaziente(String id)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.GetPaziente");

            IPaziente ret = null;
            try
            {
                // An empty id returns null without a lookup.
                if (!String.IsNullOrEmpty(id))
                {
                    ret = patBridgeAdapter.GetPatientFromId(id);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return ret;
        }
        /// <summary>
        /// Metodo per recuperare l'istanza di user, data la sua chiave.
        /// </summary>
        /// <param name="id">Chiave dello user da recuperare su IDEA.</param>
        /// <returns>Ritorna l'istanza dello user.</returns>
        public IUser Getuser(String id)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("GestioneAllegati.LogicLettura.Getuser");

            IUser ret = null;
            try
            {
                // An empty id returns null without a lookup.
                if (!String.IsNullOrEmpty(id))
                {
                    ret = userBridgeAdapter.GetUserFromId(id);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return ret;
        }
        /// <summary>
        /// Metodo per caricare le opzioni di scansione dal db di Millewin.
        /// </summary>
        /// <returns>Ritorna un oggetto di tipo ScanProperties contente dati
        /// popolati dal db, se voci non sono trovate vengono immesse delle opzioni di default.</returns>
        internal Tipi.ScanProperties GetOpzioniScanner(String userid)
        {
            Tipi.ScanProperties props = new Tipi.ScanProperties();
            props.Userid = userid;
            try {
                using (MilleDbStorage store = new MilleDbStorage(this.pars)) {
                    List<user_opzioni> opzioni = store.GetGenericUserOpzioni(userid," opzione IN ('ScanColor', 'ScanDimension', 'ScanDpi', 'ScanSize', 'ScanRetro') ");
                    foreach (user_opzioni opz in opzioni) {
                        // Option names are compared case-sensitively; a row with different casing
                        // is ignored.
                        if (opz.opzione == "ScanColor") {
                            props.Color = opz.valore;
                        } else if (opz.opzione == "ScanDimension") {
                            props.Dim = opz.valore;
                        } else if (opz.opzione == "ScanDpi") {
                            props.Dpi = opz.valore;
                        } else if (opz.opzione == "ScanSize") {
                            props.Size = opz.valore;
                        } else if (opz.opzione == "ScanRetro") {
                            try {
                                // A non-numeric ScanRetro keeps the default, while a null value
                                // converts to 0.
                                props.Retro = Convert.ToInt32(opz.valore);
                            } catch (Exception ex) {
                                logger.Warn(ex);
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                // If the database read fails, props still carries Userid and the defaults.
                logger.Warn(ex);
            }
            return props;
        }
    }
}
