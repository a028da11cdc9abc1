// Stand-in for Millewin's DAO library: password check, user options, RRS password decoding.
using System;
using System.Text;
using Beans;
using MilleBridge;
using Utility;

namespace DAO
{
    /// <summary>Ambito di un'opzione</summary>
    public enum TipoOpzione { utente = 0, sistema = 1 }

    public static class MillepatPorting
    {
        /// <summary>
        /// Verifica la password dell'utente (Millewin la confronta in maiuscolo)
        /// </summary>
        public static bool ControllaPassword(IUser user, string pwd)
        {
            if (user == null || pwd == null)
            {
                return false;
            }
            DBConnectionParams pars = GenericUtils.GetParamsFromMillePs_dsn(GenericUtils.MilleDbCnnString());
            string stored = Db.Scalar(pars, "SELECT password FROM users WHERE userid = @p0", user.IdMw.IdStr) as string;
            return stored != null && stored.ToUpperInvariant() == pwd.ToUpperInvariant();
        }

        /// <summary>
        /// Valore di un'opzione (null se assente)
        /// </summary>
        public static string get_opzione(TipoOpzione tipo, string idUtente, string chiave, DBConnectionParams pars)
        {
            string userid = tipo == TipoOpzione.utente ? idUtente : "";
            return Db.Scalar(pars, "SELECT valore FROM user_opzioni WHERE userid = @p0 AND opzione = @p1 LIMIT 1", userid, chiave) as string;
        }
    }
}

namespace DAO.Millewin
{
    public static class Deda32W0
    {
        /// <summary>
        /// Decodifica la password RRS memorizzata (Base64)
        /// </summary>
        public static string rrs_pwd_decrypt(string pwd)
        {
            return string.IsNullOrEmpty(pwd) ? pwd : Encoding.UTF8.GetString(Convert.FromBase64String(pwd));
        }
    }
}
