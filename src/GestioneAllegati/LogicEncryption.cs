using System;
using System.IO;
using System.Windows.Forms;
using Utility;
using DAO;
using MilleBridge;

namespace GestioneAllegati
{
    /// <summary>
    /// Classe che incapsula le operazioni di criptazione dei file
    /// </summary>
    public class LogicEncryption
    {
        /// <summary>
        /// Variabile di log
        /// </summary>
        private log4net.ILog logger = log4net.LogManager.GetLogger(typeof(LogicEncryption));
        /// <summary>
        /// Variabile di tipo CryptoAttachment (per la criptazione dei file )
        /// </summary>
        CryptoAttachment cryptoAttachment;

        /// <summary>
        /// Costruttore di default
        /// </summary>
        public LogicEncryption()
        {
            // This one CryptoAttachment is shared by every method of the instance.
            cryptoAttachment = new CryptoAttachment();
        }

        /// <summary>
        /// Cripta il file inputFile in outputFile.
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="outputFile"></param>
        public void EncryptFile(String inputFile, String outputFile)
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicEncryption.EncryptFile");
            }

            // Errors are logged and swallowed in every overload here, so a void overload gives the
            // caller no sign that it failed.
            try
            {
                cryptoAttachment.EncryptFile(inputFile, outputFile);
            }
            catch (Exception em)
            {
                logger.Error(em);       
            }
        }


        /// <summary>
        /// Cripta il file inputFile in outputFile.
        /// </summary>
        /// <param name="fsIn">Stream file originale</param>
        /// <param name="outputFile">Nome file criptato</param>
        public void EncryptFile(Stream fsIn, String outputFile)
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicEncryption.EncryptFile");
            }

            try
            {
                cryptoAttachment.EncryptFile(fsIn, outputFile);            
            }
            catch (Exception em)
            {
                logger.Error(em);               
            }
        }

        /// <summary>
        /// Cripta il file, sostituendolo
        /// </summary>
        /// <param name="inputFile"></param>
        public void EncryptFile(String inputFile)
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicEncryption.EncryptFile");
            }

            try
            {
                cryptoAttachment.EncryptFile(inputFile);
            }
            catch (Exception em)
            {
                logger.Error(em);                
            }
        }



        /// <summary>
        /// Decripta il file e lo salva nel percorso specificato
        /// </summary>
        /// <param name="inputFile">Path del file criptato</param>
        /// <param name="outputFile">Path di output del file decriptato</param>
        public void DecryptFile(String inputFile, String outputFile)
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicEncryption.DecryptFile");
            }

            try
            {
                cryptoAttachment.DecryptFile(inputFile, outputFile);           
            }
            catch (Exception em)
            {
                logger.Error(em);              
            }
        }

        /// <summary>
        /// Decripta il file e restituisce uno stream del file decriptato
        /// </summary>
        /// <param name="inputFile"></param>
        /// <returns>null se la decriptazione non riesce</returns>
        public Stream GetDecryptedStream(String inputFile)
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicEncryption.GetDecryptedStream");
            }

            Stream output = null;
            try
            {
                output=cryptoAttachment.GetDecryptedStream(inputFile);         
            }
            catch (Exception em)
            {
                logger.Error(em);               
            }

            return output;
        }
        

        /// <summary>
        /// Restituisce se il file è cryptato o meno.
        /// </summary>
        /// <param name="cs"></param>
        /// <returns></returns>
        public Boolean IsEncrypted(Stream cs)
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicEncryption.IsEncrypted");
            }

            // A stream that throws while being inspected is reported as not encrypted.
            Boolean output=false;
            try
            {
                output=cryptoAttachment.IsEncrypted(cs);                
            }
            catch (Exception em)
            {
                logger.Error(em);                
            }

            return output;
        }
        
        /// <summary>
        /// Cripta il file
        /// </summary>
        /// <param name="a"></param>
        /// <returns>true se criptato/già criptato, false se non criptato per qualche motivo</returns>
        public Boolean EncryptFile(Tipi.ExtendedAttachment a)
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicEncryption.EncryptFile");
            }

            // Each failed precondition returns false with a log entry instead of throwing.
            if (a == null)
            {
                logger.Error("Trovato allegato null");
                return false;
            }
            if (String.IsNullOrEmpty(a.AllegatoOriginario.FullPathName))
            {
                logger.Warn("Allegato non trovato su disco: " + a.AllegatoOriginario.NomeFile);
                return false;
            }
            if (!File.Exists(a.AllegatoOriginario.FullPathName))
            {
                logger.Warn("Allegato non trovato su disco: " + a.AllegatoOriginario.NomeFile);
                return false;
            }
            // True is also returned when the file was already encrypted.
            return CriptaESostituisciFile(a.AllegatoOriginario.FullPathName);
        }

        /// <summary>
        /// Criptazione + sostituzione del file
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        public Boolean CriptaESostituisciFile(String fullPath)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicEncryption.CriptaESostituisciFile");
            }

            Boolean result = false;
            string tempFile = null;
            try
            {
                string fileName = Path.GetFileName(fullPath);
                // The temp name joins an "N" format GUID (32 hex digits, no hyphens) with the
                // original name, e.g. "ces_" + 32 digits + "_referto.pdf". Concurrent calls never
                // share a temp file, and the extension is kept.
                tempFile = Path.Combine(Path.GetTempPath(), "ces_" + Guid.NewGuid().ToString("N") + "_" + fileName);
                
                Boolean daCriptare = false;
                using (FileStream originalFile = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
                {
                    if (!cryptoAttachment.IsEncrypted(originalFile))
                    {
                        daCriptare = true;
                    }
                    else
                    {
                        // An already encrypted file counts as success and is not rewritten.
                        result = true;
                    }
                }

                if (daCriptare)
                {
                    // Encrypting into a temp file first means the original is replaced only once a
                    // complete encrypted copy exists. If this call throws, fullPath is left
                    // untouched.
                    cryptoAttachment.EncryptFile(fullPath, tempFile);
                }

                // The copy runs only when encryption actually produced the temp file.
                if (File.Exists(tempFile) && daCriptare)
                {
                    // ReadOnly is cleared first because File.Copy cannot overwrite a read-only
                    // destination. All other attributes are kept.
                    File.SetAttributes(fullPath, File.GetAttributes(fullPath) & ~FileAttributes.ReadOnly);
                    // File.Copy with overwrite replaces the contents of fullPath. The read stream
                    // opened above must already be closed by its using block, or the copy would
                    // fail on a file this process still holds open.
                    File.Copy(tempFile, fullPath, true);
                    // result is set before the temp file is deleted. If that delete throws, the
                    // catch still returns true, because the file has already been replaced.
                    result = true;
                    
                    File.Delete(tempFile);
                }
            }
            catch (Exception em)
            {
                logger.Error(em);
                // tempFile is still null if the failure happened before the name was built.
                if (!string.IsNullOrEmpty(tempFile) && File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
            }
            return result;
        }

        /// <summary>
        /// Permette di ricavare un percorso temporaneo del file decriptato.
        /// La firma è a carico di chi riceve il file.
        /// Dopo l'utilizzo il file temporaneo deve essere gestito/rimosso
        /// </summary>
        /// <param name="originalFile"></param>
        /// <returns>null se la decriptazione non riesce</returns>
        public string GetDecryptedTempFile(string originalFile)
        {

            string decrypted = null;
            try
            {
                using (FileStream fileContent = new FileStream(originalFile, FileMode.Open, FileAccess.Read))
                {
                    if (cryptoAttachment.IsEncrypted(fileContent))
                    {
                        string estensione = Path.GetExtension(originalFile);
                        // The GUID uses the default hyphenated format and keeps the original
                        // extension, e.g. "scan.pdf" gives "<guid>.pdf".
                        decrypted = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString() + estensione);

                        // Regenerates the name until it is unused in the temp folder.
                        while (File.Exists(decrypted))
                        {
                            decrypted = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString() + estensione);
                        }
                        // originalFile is still open here for reading with the default
                        // FileShare.Read, so DecryptFile can read it but cannot open it for
                        // writing.
                        cryptoAttachment.DecryptFile(originalFile, decrypted);
                    }
                    else
                    {
                        // An unencrypted file is returned as its own path. A caller removing the
                        // temporary file must first check that it differs from originalFile.
                        decrypted = originalFile;
                    }
                }
            }
            catch (Exception em)
            {
                logger.Error(em);
                // Removes a partially written output but never originalFile, which is also the
                // value returned for unencrypted files.
                if (!string.IsNullOrEmpty(decrypted) && decrypted != originalFile && File.Exists(decrypted))
                {
                    File.Delete(decrypted);
                }
                decrypted = null;
            }
            return decrypted;

        }
    }
}
