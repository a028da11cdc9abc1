// Stand-in for Millewin's attachment encryption library: AES-256-CBC over the file, after a header
// (magic "MWCRYPT1" and the 16-byte IV) that IsEncrypted recognises.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Utility
{
    /// <summary>Cifratura dei file degli allegati</summary>
    public class CryptoAttachment
    {
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("MWCRYPT1");
        private readonly byte[] key;

        /// <summary>Chiave AES-256 derivata da una frase fissa</summary>
        public CryptoAttachment()
        {
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes("GestioneAllegati-Millewin", Encoding.ASCII.GetBytes("MWALLEGATI"), 1000))
            {
                key = kdf.GetBytes(32);
            }
        }

        /// <summary>Cifra inputFile in outputFile</summary>
        public void EncryptFile(string inputFile, string outputFile)
        {
            using (FileStream fsIn = File.OpenRead(inputFile))
            {
                EncryptFile(fsIn, outputFile);
            }
        }

        /// <summary>Cifra lo stream in outputFile</summary>
        public void EncryptFile(Stream fsIn, string outputFile)
        {
            using (Aes aes = Aes.Create())
            using (FileStream fsOut = File.Create(outputFile))
            {
                aes.Key = key;
                aes.GenerateIV();
                fsOut.Write(Magic, 0, Magic.Length);
                fsOut.Write(aes.IV, 0, aes.IV.Length);
                using (CryptoStream cs = new CryptoStream(fsOut, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    fsIn.CopyTo(cs);
                }
            }
        }

        /// <summary>Cifra il file sostituendolo</summary>
        public void EncryptFile(string inputFile)
        {
            string tmp = inputFile + ".tmpcrypt";
            EncryptFile(inputFile, tmp);
            File.Copy(tmp, inputFile, true);
            File.Delete(tmp);
        }

        /// <summary>Decifra inputFile in outputFile</summary>
        public void DecryptFile(string inputFile, string outputFile)
        {
            using (Stream plain = GetDecryptedStream(inputFile))
            using (FileStream fsOut = File.Create(outputFile))
            {
                plain.CopyTo(fsOut);
            }
        }

        /// <summary>Contenuto in chiaro del file cifrato</summary>
        public Stream GetDecryptedStream(string inputFile)
        {
            MemoryStream output = new MemoryStream();
            using (FileStream fsIn = File.OpenRead(inputFile))
            {
                if (!IsEncrypted(fsIn))
                {
                    throw new CryptographicException("File non cifrato: " + inputFile);
                }
                byte[] iv = new byte[16];
                fsIn.Seek(Magic.Length, SeekOrigin.Begin);
                fsIn.Read(iv, 0, iv.Length);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = key;
                    aes.IV = iv;
                    using (CryptoStream cs = new CryptoStream(fsIn, aes.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        cs.CopyTo(output);
                    }
                }
            }
            output.Position = 0;
            return output;
        }

        /// <summary>Vero se lo stream inizia con l'intestazione di cifratura</summary>
        public bool IsEncrypted(Stream cs)
        {
            long pos = cs.Position;
            cs.Position = 0;
            byte[] head = new byte[Magic.Length];
            int letti = cs.Read(head, 0, head.Length);
            cs.Position = pos;
            if (letti < Magic.Length)
            {
                return false;
            }
            for (int i = 0; i < Magic.Length; i++)
            {
                if (head[i] != Magic[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
