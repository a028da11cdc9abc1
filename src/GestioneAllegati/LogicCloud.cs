/*
 * Wraps the cloud attachment service for three people: the signed-in doctor, the doctor who owns
 * the cloud space, and the patient in the visit. The constructor reads a machine-wide registry
 * flag once. When that flag is off, nearly every method returns null, false or nothing and never
 * touches the cloud. SetMedicoLoggato must run first: it decides cloudEnabled, creates the
 * AuthStub, stores the doctor whose credentials later calls reuse, and selects a user folder.
 * SetUserFolder and SetPatient then pick the owner and patient folders that uploads, reads,
 * deletes and listings act on. cloudEnabled is shared state that a failure can switch off, and
 * each error read through getLastError also raises cloudError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Utility;
using SharpDocumentalLibCom;
using DAO;
using DAO.Millewin;
using Beans;
using MilleBridge;
using Eu.Dedalus.MilleCommons.Beans.Beans;


namespace GestioneAllegati
{
    /// <summary>
    /// Classe che gestisce tutte le interazioni con il cloud
    /// </summary>
    public class LogicCloud
    {
        /// <summary>
        /// Variabile di log
        /// </summary>
        private log4net.ILog logger = log4net.LogManager.GetLogger(typeof(LogicCloud));
        /// <summary>
        /// Percorso per l'utente corrente
        /// </summary>
        private string patientFolder;
        /// <summary>
        /// Dimensione massima dell'allegato che posso caricare
        /// </summary>
        /// 
        private int maxSize = 524288;
        /// <summary>
        /// Starts at 524288 and is replaced by the cloud's GetMaxBufferSize value whenever a user
        /// folder is set. UploadDocument compares stream lengths in bytes against it, and a file of
        /// exactly this length is rejected.
        /// </summary>
        public int MaxSize
        {
            get
            {
                return this.maxSize;
            }
        }
        /// <summary>
        /// Cloud abilitato
        /// </summary>
        private bool cloudEnabled;
        /// <summary>
        /// Stays false until SetMedicoLoggato succeeds. It can be turned off later by DisableCloud
        /// or by any failure handled with changeCloudStatus set to true.
        /// </summary>
        public bool CloudEnabled
        {
            get
            {
                return this.cloudEnabled;
            }
        }
        /// <summary>
        /// Per verificare smart sync abilitato
        /// </summary>
        private bool syncroAbilitata;
        /// <summary>
        /// Parametri di connessione
        /// </summary>
        private DBConnectionParams parameters;
        /// <summary>
        /// Percorso wmdata
        /// </summary>
        private string pathMw;
        /// <summary>
        /// Medico che si è loggato
        /// </summary>
        private IUser medicoLoggato;
        /// <summary>
        /// Medico titolare
        /// </summary>
        private IUser medicoTitolare;
        /// <summary>
        /// Paziente loggato
        /// </summary>
        private IPaziente pazienteLoggato;
        /// <summary>
        /// Libreria cloud
        /// </summary>
        private AuthStub libCloud;

        /// <summary>
        /// Used only to read the main path when the logged doctor is set.
        /// </summary>
        private LogicImpostazioni logicUtils;

        /// <summary>
        /// Sollevato quando una chiamata al cloud non va a buon fine
        /// </summary>
        public event EventHandler cloudError;

        /// <summary>
        /// Costruttore :)
        /// </summary>
        public LogicCloud(DBConnectionParams pars, LogicImpostazioni imp)
        {
            // The connection parameters are reused for the per-user storage check and for every
            // proxy option lookup.
            this.parameters = pars;
            this.logicUtils = imp;
            // The registry is read once here, so a change to the flag takes effect only for a new
            // instance.
            this.syncroAbilitata = this.VerificaSyncRegistryKey();
            // Cloud stays off until SetMedicoLoggato runs, so every cloud call before login
            // returns its empty result.
            this.cloudEnabled = false;
        }

        /// <summary>
        /// Per verificare se il cloud è  attivo
        /// </summary>
        /// <param name="userLogged"></param>
        /// <returns></returns>
        private bool IsCloudEnabled(IUser userLogged)
        {
            // The using block disposes the storage even if the check throws.
            using (MilleDbStorage storage = new MilleDbStorage(this.parameters))
            {
                bool tenantEnabledCloud = CloudUtility.ReadCloudEnabled();

                // The per-user check is given the tenant-level flag, so the result combines both
                // levels.
                return storage.IsCloudEnabled(userLogged.IdMw.IdStr, tenantEnabledCloud);
            }
        }

        /// <summary>
        /// Imposto utente loggato
        /// </summary>
        /// <param name="user"></param>
        public void SetMedicoLoggato(IUser userLogged)
        {
            // Each public and internal method logs its entry at debug level, guarded so the string
            // is built only when debug is on.
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.SetMedicoLoggato");
            }

            // When the registry flag is off, libCloud and medicoLoggato stay unset and
            // cloudEnabled stays false.
            if (!this.syncroAbilitata)
            {
                return;
            }

            //Inizializzo variabili
            
            try
            {
                string srvUrl = "";
                string prefixUrl = "";
                bool https = false;
                //qui leggo il path j
                this.pathMw = logicUtils.GetMainPath();
                //mi ricavo path...

                this.cloudEnabled = IsCloudEnabled(userLogged);

                CloudUtility.ReadCloudProperties(out srvUrl, out prefixUrl, out https);
                CloudUtility.GetCloudUrl(https, srvUrl, prefixUrl);

                // Even when storage allows the cloud, a doctor without a CodiceFiscale cannot have
                // a user folder, so the cloud is forced off.
                if (string.IsNullOrEmpty(userLogged.CodiceFiscale))
                {
                    this.cloudEnabled = false;
                    if (logger.IsWarnEnabled)
                    {
                        logger.Warn("Disabilito cloud per medico " + userLogged.CodiceFiscale);
                    }
                }

                if (cloudEnabled)
                {
                    this.libCloud = new AuthStub();


                    // The proxy is treated as enabled only when the option text is exactly "no";
                    // any other value, or no value, leaves it disabled.
                    bool proxyEnabled = MillepatPorting.get_opzione(TipoOpzione.utente, userLogged.IdMw.IdStr, "OPZIONI\\proxydisabled", this.parameters) == "no";
                    string strProxyServer = MillepatPorting.get_opzione(TipoOpzione.utente, userLogged.IdMw.IdStr, "OPZIONI\\proxyserver", this.parameters);
                    string strProxyPwd = MillepatPorting.get_opzione(TipoOpzione.utente, userLogged.IdMw.IdStr, "OPZIONI\\proxypassword", this.parameters);
                    string strProxyUsername = MillepatPorting.get_opzione(TipoOpzione.utente, userLogged.IdMw.IdStr, "OPZIONI\\proxyusername", this.parameters);

                    // Without both stored cloud credentials the stub is created but never
                    // initialized, and the cloud is switched off.
                    if (!string.IsNullOrEmpty(userLogged.RrsnetUsername) && !string.IsNullOrEmpty(userLogged.RrsnetPassword))
                    {
                        this.libCloud.InitStub(proxyEnabled, strProxyServer, strProxyUsername, strProxyPwd, userLogged.IdMw.IdStr);

                        // Must be assigned before SetUserFolder, which reads medicoLoggato's
                        // username and password. On success SetUserFolder also makes this doctor
                        // the owner (medicoTitolare).
                        this.medicoLoggato = userLogged;
                        //imposto la user folder e anche quella titolare
                        if (!string.IsNullOrEmpty(this.SetUserFolder(userLogged, true)))
                        {
                            this.maxSize = this.libCloud.GetMaxBufferSize("");
                            // The code treats -1000 from GetMaxBufferSize as a failure and
                            // disables the cloud; any other value becomes the upload limit.
                            if (this.maxSize == -1000)
                            {
                                this.cloudEnabled = false;
                                logger.Error("Errore cloud: " + this.getLastError());
                            }
                        }
                        else
                        {
                            this.cloudEnabled = false;
                            logger.Error("Errore cloud: " + this.getLastError());
                            logger.Warn("Impossibile inizializzare la userFolder");
                        }
                    }
                    else
                    {
                        this.cloudEnabled = false;
                        logger.Warn("Impossibile inizializzare il cloud");
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during login setup leaves the cloud disabled rather than
                // half-initialized.
                this.cloudEnabled = false;
                logger.Error(e);
            }

        }

        /// <summary>
        /// Imposto il medico titolare dello spazio cloud
        /// </summary>
        /// <param name="titolare"></param>
        /// <returns>true se il titolare può usare il cloud</returns>
        public bool setMedicoTitolare(IUser titolare)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.setMedicoTitolare");
            }

            // The owner is stored even when the method returns false. The return value only
            // reports whether this owner could use the cloud; the folder itself is selected later
            // by SetUserFolder(bool).
            this.medicoTitolare = titolare;
            return this.syncroAbilitata && this.cloudEnabled && titolare != null && !string.IsNullOrEmpty(titolare.CodiceFiscale);
        }

        /// <summary>
        /// Verifica se lo spazio web del medico esiste già
        /// </summary>
        /// <param name="user"></param>
        public bool userFolderExists(IUser user)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.userFolderExists");
            }

            // Returns false instead of throwing when SetMedicoLoggato never created the stub, for
            // example with the registry flag off or the cloud disabled at login.
            return this.libCloud != null && this.libCloud.UserFolderExists(user.CodiceFiscale);
        }

        /// <summary>
        /// Crea lo spazio web del medico e imposta la sua user folder
        /// </summary>
        /// <param name="user"></param>
        /// <param name="changeCloudStatus"></param>
        public void CreateMetadata(IUser user, bool changeCloudStatus)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.CreateMetadata");
            }

            // Needs the stub created by SetMedicoLoggato. If the folder is created, it is also
            // selected, and changeCloudStatus is passed on so a selection failure can disable the
            // cloud.
            if (this.libCloud.CreateUserFolder(user.CodiceFiscale))
            {
                this.SetUserFolder(user, changeCloudStatus);
            }
            else
            {
                // With changeCloudStatus false, a failed creation is only logged, and the current
                // cloud state is kept for the other doctor or patient.
                if (changeCloudStatus)
                {
                    this.cloudEnabled = false;
                }
                logger.Error("Errore cloud: " + this.getLastError());
            }
        }

        /// <summary>
        /// Disabilita il cloud
        /// </summary>
        public void DisableCloud()
        {
            this.cloudEnabled = false;
        }

        /// <summary>
        /// Imposto la user folder del medico titolare
        /// </summary>
        /// <param name="changeCloudStatus"></param>
        public string SetUserFolder(bool changeCloudStatus)
        {
            // Reselects the folder of whoever setMedicoTitolare or an earlier SetUserFolder
            // stored. The caller must make sure an owner has been set.
            return this.SetUserFolder(this.medicoTitolare, changeCloudStatus);
        }

        /// <summary>
        /// Vero mentre si notifica un errore del cloud (chi gestisce l'evento può richiamare il cloud)
        /// </summary>
        private bool erroreInNotifica;

        /// <summary>
        /// Notifica un errore del cloud
        /// </summary>
        private void OnCloudError()
        {
            // The flag blocks recursion. A handler that calls a cloud method which fails again
            // reaches getLastError, but no second notification is raised while the first is still
            // running.
            if (cloudError != null && !erroreInNotifica)
            {
                erroreInNotifica = true;
                try
                {
                    cloudError(this, EventArgs.Empty);
                }
                finally
                {
                    // Reset in finally, so an exception thrown by a handler does not block later
                    // notifications.
                    erroreInNotifica = false;
                }
            }
        }

        /// <summary>
        /// Imposto user folder e medico titolare quando non è il medico loggato, restituisce la user folder settata
        /// </summary>
        /// <param name="user"></param>
        public string SetUserFolder(IUser user, bool changeCloudStatus)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.SetUserFolder");
            }

            // Stays null on every path that does not reach the cloud: registry flag off, cloud
            // disabled, or empty CodiceFiscale.
            string v = null;

            if (!this.syncroAbilitata)
            {
                return v;
            }

            if (this.cloudEnabled)
            {
                // With changeCloudStatus false, a user without a CodiceFiscale is skipped and the
                // current state is kept.
                if (string.IsNullOrEmpty(user.CodiceFiscale))
                {
                    if (changeCloudStatus)
                    {
                        this.cloudEnabled = false;
                    }
                    if (logger.IsWarnEnabled)
                    {
                        logger.Warn("Disabilito cloud per medico " + user.CodiceFiscale);
                    }

                    
                }
                else
                {

                    // The credentials are always the logged doctor's, even when the folder belongs
                    // to another user. SetMedicoLoggato must therefore have stored medicoLoggato
                    // first.
                    v = this.libCloud.SetUserFolder(medicoLoggato.RrsnetUsername, Deda32W0.rrs_pwd_decrypt(medicoLoggato.RrsnetPassword), user.CodiceFiscale);
                    if (!string.IsNullOrEmpty(v))
                    {
                        //ho trovato la user folder e setto il medico titolare
                        this.medicoTitolare = user;
                        // Each successful folder change refreshes the upload limit. A result of
                        // -1000 is handled as in SetMedicoLoggato.
                        this.maxSize = this.libCloud.GetMaxBufferSize("");
                        if (this.maxSize == -1000)
                        {
                            if (changeCloudStatus)
                            {
                                this.cloudEnabled = false;
                            }
                            logger.Error("Errore cloud: " + this.getLastError());
                        }
                        
                    }
                    else
                    {
                        // On failure the previous owner stays in medicoTitolare, because it is
                        // replaced only when a folder is returned.
                        if (changeCloudStatus)
                        {
                            this.cloudEnabled = false;
                        }
                        logger.Error("Errore cloud: " + this.getLastError());
                        logger.Warn("Impossibile inizializzare la userFolder");
                    }
                }
               
            }
            return v;
        }
        
        /// <summary>
        /// Setta la patient folder per il paziente in visita
        /// </summary>
        /// <returns></returns>
        internal String SetPatient(IPaziente pazienteInVisita, bool changeCloudStatus)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.SetPatient");
            }

            if (!this.syncroAbilitata)
            {
                return null;
            }

            // When changeCloudStatus is false, the current patient is left unchanged.
            // ChangePatientAndUpload relies on this and assigns the patient itself only after the
            // folder is ready.
            if (changeCloudStatus)
            {
                this.pazienteLoggato = pazienteInVisita;
            }
            //Se il cloud è abilitato
            if (this.cloudEnabled)
            {
                // Patients at privacy level Liv1 never get a cloud folder.
                if (pazienteInVisita.LivelloPrivacy == LivelloPrivacy.Liv1)
                {
                    if (changeCloudStatus)
                    {
                        this.cloudEnabled = false;
                    }
                    if (logger.IsWarnEnabled)
                    {
                        logger.Warn("Disabilito cloud per " + pazienteInVisita.IdMw.IdStr + " perchè ha la privacy impostata a 1");
                    }
                    return null;
                }
               
                // The patient folder is keyed by CodiceFiscale, so an empty one cannot be
                // selected.
                if (string.IsNullOrEmpty(pazienteInVisita.CodiceFiscale))
                {
                    if (changeCloudStatus)
                    {
                        this.cloudEnabled = false;
                    }
                    if (logger.IsWarnEnabled)
                    {
                        logger.Warn("Impossibile inizializzare il cloud: cf paziente vuoto");
                    }
                    return null;
                }


                //inizializzo la user folder
                string v = this.libCloud.SetPatientFolder(pazienteInVisita.CodiceFiscale);
                //ritorno la patient folder
                if (string.IsNullOrEmpty(v))
                {
                    // Only a call that may change the cloud state records the empty folder and
                    // disables the cloud. A probe call just logs the failure and returns the empty
                    // result.
                    if (changeCloudStatus)
                    {
                        patientFolder = v;
                        this.cloudEnabled = false;
                    }

                    logger.Error("Errore cloud: " + this.getLastError());
                    logger.Warn("Impossibile inizializzare la patientFolder");
                }
                // Returns the folder name, or null/empty on failure. Callers test the result with
                // IsNullOrEmpty.
                return v;
            }
            return null;
        }

        /// <summary>
        /// Verifica se un allegato ha già l'id del cloud
        /// </summary>
        /// <param name="idAllegato"></param>
        internal bool CheckIdCloud(Allegato attach)
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.CheckIdCloud");
            }

            bool found=false;
            // A null attachment counts as not yet uploaded.
            if(attach==null)
            {
                found=false;
            }
            else if(!String.IsNullOrEmpty(attach.Testo))
            {
                // A non-empty Testo is taken as the sign that the attachment already has a cloud
                // id.
                found=true;
            }            
            return found;
        }

        /// <summary>
        /// Uploda un documento sul cloud
        /// </summary>
        /// <param name="strAllegato"></param>
        /// <param name="id"></param>
        internal string UploadDocument(MemoryStream strAllegato, String id, String nota, String nomeConEstensione, String titolo)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.UploadDocument1");
            }

            if (!this.syncroAbilitata)
            {
                return null;
            }

            // Uses the current patient's IdMw as the patient code, so SetPatient must have stored
            // a patient beforehand.
            return this.UploadDocument(strAllegato, id, nota, nomeConEstensione, titolo, this.pazienteLoggato.IdMw.IdStr);
        }

        /// <summary>
        /// Uploda un documento sul cloud
        /// </summary>
        /// <param name="strAllegato"></param>
        /// <param name="id"></param>
        internal string UploadDocument(MemoryStream strAllegato, String id, String nota, String nomeConEstensione, String titolo, string codicePaziente)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.UploadDocument2");
            }

            String doc = null;
            if (!this.syncroAbilitata)
            {
                return null;
            }

            if (this.cloudEnabled)
            {
                try
                {

                    // Length must be strictly between 0 and maxSize. With the default 524288: a
                    // length of 1000 is sent; a length of 524288 reaches the next branch and is
                    // rejected as too large; a length of 0 falls to the last branch and is logged
                    // as empty.
                    if (strAllegato.Length < this.maxSize && strAllegato.Length > 0)
                    {
                        // Patient code and document id are both sent hex-encoded through the
                        // StringToHex extension. The uploader recorded is always the logged
                        // doctor.
                        String hexPatientCode = codicePaziente.StringToHex();
                        String hexDocCode = id.StringToHex();

                        doc = this.libCloud.PutDocumentByte(hexPatientCode, hexDocCode, this.medicoLoggato.IdMw.IdStr, strAllegato.ToArray(), nomeConEstensione, titolo, nota);

                    }
                    else if (strAllegato.Length >= this.maxSize)
                    {
                        logger.Error("L'allegato '" + nomeConEstensione + "' non è stato inviato: eccede la massima dimensione consentita");
                    }
                    else
                    {
                        logger.Error("L'allegato '" + nomeConEstensione + "' non è stato inviato. Il file è vuoto.");
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and the method returns null, the same result as a
                    // rejected or disabled upload.
                    logger.Error(ex);
                }
            }
            return doc;
        }


        /// <summary>
        /// Inizializza la cartella per il paziente e carica il documento
        /// </summary>
        /// <param name="strAllegato"></param>
        /// <param name="id"></param>
        internal string ChangePatientAndUpload(IPaziente paz, MemoryStream strAllegato, String id, String nota, String nomeConEstensione, String titolo)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.ChangePatientAndUpload");
            }

            // Starts as an empty string, so a call made while the cloud is disabled returns ""
            // rather than null. With the registry flag off it returns null.
            String doc = "";
            if (!this.syncroAbilitata)
            {
                return null;
            }

            if (this.cloudEnabled)
            {
                bool inviaAllegato = true;
                bool patientDaCambiare = false;

                // With no current patient, the folder must be set. The privacy and CodiceFiscale
                // checks below are skipped here because SetPatient performs them and returns null.
                if (pazienteLoggato == null)
                {
                    patientDaCambiare = true;
                }
                else if (paz.CodiceFiscale != this.pazienteLoggato.CodiceFiscale)
                {
                    patientDaCambiare = true;
                    if (string.IsNullOrEmpty(paz.CodiceFiscale))
                    {
                        inviaAllegato = false;
                    }
                    if (paz.LivelloPrivacy == LivelloPrivacy.Liv1)
                    {
                        inviaAllegato = false;
                    }
                }
                
                if (inviaAllegato && patientDaCambiare)
                {
                    // Called with changeCloudStatus false, so a failure for this one patient
                    // blocks only this upload and leaves the cloud enabled.
                    this.patientFolder = this.SetPatient(paz, false);
                    if (string.IsNullOrEmpty(this.patientFolder))
                    {
                        inviaAllegato = false;
                        logger.Error("Errore cloud: " + this.getLastError());
                        logger.Warn("Impossibile inizializzare la patientFolder");
                    }
                }
                if (inviaAllegato)
                {
                    // The current patient changes only once its folder is ready. Later calls for
                    // the same CodiceFiscale then skip the folder change.
                    this.pazienteLoggato = paz;
                    doc = this.UploadDocument(strAllegato, id, nota, nomeConEstensione, titolo, paz.IdMw.IdStr);
                }
            }
            return doc;
        }

        /// <summary>
        /// Aggiorna la nota
        /// </summary>
        /// <param name="idDoc"></param>
        /// <param name="nuovaNota"></param>
        internal bool AggiornaNota(string idDoc, string nuovaNota)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.AggiornaNota");
            }

            bool result = false;
            if (!this.syncroAbilitata)
            {
                return false;
            }
            try
            {
                if (this.cloudEnabled)
                {
                    // Each failed update also raises cloudError through getLastError. An exception
                    // returns false without raising it.
                    result = this.libCloud.UpdateNota(idDoc, nuovaNota);
                    if (!result)
                    {

                        logger.Error("Errore cloud: " + this.getLastError());
                    }
                }
            }
            catch (Exception em)
            {
                logger.Error(em);
            }
            return result;
        }

        /// <summary>
        /// Aggiorna il titolo
        /// </summary>
        /// <param name="idDoc"></param>
        /// <param name="nuovoTitolo"></param>
        internal bool AggiornaTitolo(string idDoc, string nuovoTitolo)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.AggiornaTitolo");
            }

            bool result = false;
            if (!this.syncroAbilitata)
            {
                return false;
            }
            try
            {
                if (this.cloudEnabled)
                {
                    // Behaves like AggiornaNota, but updates the title instead of the note.
                    result = this.libCloud.UpdateTitolo(idDoc, nuovoTitolo);
                    if (!result)
                    {
                        logger.Error("Errore cloud: " + this.getLastError());
                    }
                }
            }
            catch (Exception em)
            {
                logger.Error(em);
            }
            return result;
        }
                
        /// <summary>
        /// Prendo un documento dal cloud
        /// </summary>
        /// <param name="idDocumento"></param>
        /// <returns>null se non va a buon fine </returns>
        internal Byte[] GetDocument(String idDocumento)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.GetDocument");
            }

            if (!this.syncroAbilitata)
            {
                return null;
            }

            // An empty id returns null before any cloud access, the same result as a failure.
            if (string.IsNullOrEmpty(idDocumento))
            {
                return null;
            }
            Byte[] documento = null;

            try
            {
                if (this.cloudEnabled)
                {
                    documento = this.libCloud.GetDocumentBytes(idDocumento);

                    // A null result from the stub is the failure signal, and it is logged together
                    // with the cloud's last error.
                    if (documento == null)
                    {
                        logger.Error("Errore cloud: " + this.getLastError());
                    }

                }
                else
                {
                    documento = null;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return documento;
        }

        /// <summary>
        /// Elimino un documento dal cloud
        /// </summary>
        /// <param name="idDocumento">idDocumento</param>
        /// <returns>true se eliminato o id vuoto, false altrimenti</returns>
        internal bool DeleteDocument(String idDocumento)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.DeleteDocument");
            }

            // An empty id counts as already deleted, so true is returned even when the registry
            // flag or the cloud is off.
            if (string.IsNullOrEmpty(idDocumento))
            {
                return true;
            }
            if (!this.syncroAbilitata)
            {
                return false;
            }

            bool result = false;
            
            try
            {
                if (this.cloudEnabled)
                {
                    result = this.libCloud.DeleteDocument(idDocumento);
                    if (!result)
                    {
                        logger.Error("Errore cloud: " + this.getLastError());
                    }
                }
                else
                {
                    // With the cloud disabled nothing is deleted and false is returned, so the
                    // caller can tell that the cloud copy may still exist.
                    result = false;
                }
            }
            catch (Exception em)
            {
                logger.Error(em);
                result = false;
            }
            return result;

        }

        /// <summary>
        /// Controllo spazio
        /// </summary>
        /// <param name="spazioOccupato"></param>
        /// <param name="spazioComprato"></param>
        /// <returns></returns>
        public Boolean GetSpazioOccupato(out long spazioOccupato, out long spazioComprato)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.GetSpazioOccupato");
            }

            // Both outputs are zeroed first, so every early return and every exception leaves them
            // at 0 unless GetSpaceLeft assigned them.
            spazioComprato = 0;
            spazioOccupato = 0;
            Boolean result = false;
            if (!this.syncroAbilitata)
            {
                return false;
            }

            try
            {
                if (this.cloudEnabled)
                {
                    result = this.libCloud.GetSpaceLeft(out spazioOccupato, out spazioComprato);
                    if (!result)
                    {
                        logger.Error("Errore cloud: " + this.getLastError());
                    }
                }
                else
                {
                    spazioComprato = 0;
                    spazioOccupato = 0;
                }
            }
            catch (Exception em)
            {
                logger.Error(em);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Prende l'ultimo errore
        /// </summary>
        /// <returns></returns>
        private string getLastError()
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.getLastError");
            }

            // Needs a created stub; every caller reaches this only after a call on libCloud. Each
            // read of the last error also notifies subscribers.
            string errore = this.libCloud.GetLastError(null);
            this.OnCloudError();
            return errore;
        }

        /// <summary>
        /// Tutti i documenti per il paziente
        /// </summary>
        /// <returns></returns>
        public List<Allegato> GetAllDocumentsForPatient()
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.GetAllDocumentsForPatient");
            }

            if (!this.syncroAbilitata)
            {
                return null;
            }

            List<Allegato> allegati = null;
            try
            {
                if (this.cloudEnabled)
                {
                    // Without an owner that has a CodiceFiscale, the method returns null with the
                    // cloud enabled. Documents are listed from the owner's space for the current
                    // patient's CodiceFiscale.
                    if (this.medicoTitolare != null && !string.IsNullOrEmpty(this.medicoTitolare.CodiceFiscale))
                    {
                        allegati = this.libCloud.GetPatientDocuments(this.medicoTitolare.CodiceFiscale, pazienteLoggato.CodiceFiscale);
                    }
                }
            }
            catch (Exception er)
            {
                logger.Error(er);
                // Both a failure and an unusable state return null, so callers cannot tell them
                // apart from the result alone.
                allegati = null;
            }
            return allegati;
        }

        /// <summary>
        /// Verifica che exista la chiave della rpo smartsync
        /// </summary>
        /// <returns></returns>
        private bool VerificaSyncRegistryKey()
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicCloud.VerificaSyncRegistryKey");
            }

            bool v = false;

            try
            {
                // The key is opened read-only under LocalMachine. A missing key leaves rk null,
                // and the cloud is treated as off.
                using (Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Millennium-Dedalus", false))
                {
                    if (rk != null)
                    {
                        // A value that is missing or not a string becomes null through the as
                        // cast. Only the text "true", in any letter case, enables sync.
                        string sV = rk.GetValue("CLOUD_ATTACH_Enabled", null) as string;
                        if (!string.IsNullOrEmpty(sV) && sV.ToLowerInvariant().Equals("true"))
                        {
                            //ok è cloud
                            v = true;
                        }
                        else
                        {
                            v = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any error while accessing the registry, such as denied access, disables sync
                // instead of stopping construction.
                logger.Error(e);
                v = false;
            }

            return v;
        }
    }
}
