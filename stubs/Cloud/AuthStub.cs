// Stand-in for the document cloud's client (SharpDocumentalLibCom): a folder store on this machine.
// The store's root is the folder named by the cloud settings (CloudUtility.ReadCloudProperties: server and prefix);
// a folder a doctor (tax code), a folder a patient (tax code), a folder a document with its content and info.xml.
// Sign-in is a plain stand-in: it accepts the doctor's RRS credentials when both are present.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Beans;
using Beans.Implementation;
using Utility;

namespace SharpDocumentalLibCom
{
    public class AuthStub
    {
        /// <summary>Dimensione massima di un documento (byte)</summary>
        public const int DimensioneMassima = 524288;
        /// <summary>Spazio acquistato per ogni medico (byte)</summary>
        public const long SpazioAcquistato = 100L * 1024 * 1024;

        private readonly string root;
        private string userFolder;
        private string patientFolder;
        private string lastError;

        public AuthStub()
        {
            string srvUrl, prefixUrl;
            bool https;
            CloudUtility.ReadCloudProperties(out srvUrl, out prefixUrl, out https);
            root = Path.Combine(srvUrl, prefixUrl);
        }

        public void InitStub(bool proxyEnabled, string proxyServer, string proxyUsername, string proxyPassword, string idUtente)
        {
            lastError = null;
        }

        /// <summary>Accede allo spazio del medico; restituisce la cartella o null</summary>
        public string SetUserFolder(string rrsnetUsername, string rrsnetPassword, string codiceFiscaleMedico)
        {
            if (string.IsNullOrEmpty(rrsnetUsername) || string.IsNullOrEmpty(rrsnetPassword))
            {
                return Errore<string>("Credenziali RRS mancanti");
            }
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
            {
                return Errore<string>("Cloud non raggiungibile: " + root);
            }
            userFolder = Path.Combine(root, codiceFiscaleMedico);
            patientFolder = null;
            return userFolder;
        }

        /// <summary>Vero se lo spazio web del medico è stato creato</summary>
        public bool UserFolderExists(string codiceFiscaleMedico)
        {
            return !string.IsNullOrEmpty(root) && Directory.Exists(Path.Combine(root, codiceFiscaleMedico));
        }

        /// <summary>Crea lo spazio web del medico</summary>
        public bool CreateUserFolder(string codiceFiscaleMedico)
        {
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
            {
                return Errore<bool>("Cloud non raggiungibile: " + root);
            }
            Directory.CreateDirectory(Path.Combine(root, codiceFiscaleMedico));
            return true;
        }

        public string SetPatientFolder(string codiceFiscalePaziente)
        {
            if (userFolder == null || !Directory.Exists(userFolder))
            {
                return Errore<string>("Spazio web del medico non creato");
            }
            patientFolder = Path.Combine(userFolder, codiceFiscalePaziente);
            Directory.CreateDirectory(patientFolder);
            return patientFolder;
        }

        public int GetMaxBufferSize(string s)
        {
            return userFolder == null ? Errore<int>("Utente non collegato", -1000) : DimensioneMassima;
        }

        public string PutDocumentByte(string hexPatientCode, string hexDocCode, string idMedico, byte[] content, string nomeConEstensione, string titolo, string nota)
        {
            if (patientFolder == null)
            {
                return Errore<string>("Paziente non impostato");
            }
            if (content == null || content.Length == 0 || content.Length >= DimensioneMassima)
            {
                return Errore<string>("Dimensione del documento non valida");
            }
            string id = Guid.NewGuid().ToString("N");
            string dir = Path.Combine(patientFolder, id);
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "contenuto"), content);
            new XElement("documento",
                new XElement("paziente", hexPatientCode.HexToString()),
                new XElement("idAllegato", hexDocCode.HexToString()),
                new XElement("medico", idMedico),
                new XElement("nome", nomeConEstensione),
                new XElement("titolo", titolo),
                new XElement("nota", nota),
                new XElement("data", DateTime.Now.ToString("o"))).Save(Path.Combine(dir, "info.xml"));
            return id;
        }

        public byte[] GetDocumentBytes(string idDocumento)
        {
            string dir = TrovaDocumento(idDocumento);
            return dir == null ? Errore<byte[]>("Documento non trovato: " + idDocumento) : File.ReadAllBytes(Path.Combine(dir, "contenuto"));
        }

        public bool DeleteDocument(string idDocumento)
        {
            string dir = TrovaDocumento(idDocumento);
            if (dir == null)
            {
                return Errore<bool>("Documento non trovato: " + idDocumento);
            }
            Directory.Delete(dir, true);
            return true;
        }

        public bool UpdateNota(string idDoc, string nota)
        {
            return Aggiorna(idDoc, "nota", nota);
        }

        public bool UpdateTitolo(string idDoc, string titolo)
        {
            return Aggiorna(idDoc, "titolo", titolo);
        }

        public List<Allegato> GetPatientDocuments(string cfMedicoTitolare, string cfPaziente)
        {
            string dir = Path.Combine(root, cfMedicoTitolare, cfPaziente);
            List<Allegato> ret = new List<Allegato>();
            if (!Directory.Exists(dir))
            {
                return ret;
            }
            foreach (string doc in Directory.GetDirectories(dir))
            {
                XElement info = XElement.Load(Path.Combine(doc, "info.xml"));
                ret.Add(new Allegato
                {
                    Id = (string)info.Element("idAllegato"),
                    IdPazienteMw = new IdMw((string)info.Element("paziente")),
                    IdUtente = (string)info.Element("medico"),
                    NomeFile = (string)info.Element("nome"),
                    Titolo = (string)info.Element("titolo"),
                    Annotazione = (string)info.Element("nota"),
                    DataInserimento = DateTime.Parse((string)info.Element("data")),
                    Testo = Path.GetFileName(doc)
                });
            }
            return ret.OrderByDescending(a => a.DataInserimento).ToList();
        }

        public bool GetSpaceLeft(out long spazioOccupato, out long spazioComprato)
        {
            spazioOccupato = 0;
            spazioComprato = SpazioAcquistato;
            if (userFolder == null || !Directory.Exists(userFolder))
            {
                return Errore<bool>("Spazio web del medico non creato");
            }
            spazioOccupato = new DirectoryInfo(userFolder).GetFiles("contenuto", SearchOption.AllDirectories).Sum(f => f.Length);
            return true;
        }

        public string GetLastError(object dettaglio)
        {
            return lastError;
        }

        private string TrovaDocumento(string idDocumento)
        {
            if (userFolder == null || !Directory.Exists(userFolder) || string.IsNullOrEmpty(idDocumento))
            {
                return null;
            }
            return Directory.GetDirectories(userFolder, idDocumento, SearchOption.AllDirectories).FirstOrDefault();
        }

        private bool Aggiorna(string idDoc, string campo, string valore)
        {
            string dir = TrovaDocumento(idDoc);
            if (dir == null)
            {
                return Errore<bool>("Documento non trovato: " + idDoc);
            }
            string file = Path.Combine(dir, "info.xml");
            XElement info = XElement.Load(file);
            info.SetElementValue(campo, valore);
            info.Save(file);
            return true;
        }

        private T Errore<T>(string messaggio, T valore = default(T))
        {
            lastError = messaggio;
            return valore;
        }
    }
}
