// Stand-in for Millewin's MilleBridge storage: user options and cloud enablement over stubs/millewin.sql.
using System;
using System.Collections.Generic;
using MilleBridge.DBModel;
using Utility;

namespace MilleBridge.DBModel
{
    /// <summary>Riga della tabella user_opzioni</summary>
    public class user_opzioni
    {
        public string userid { get; set; }
        public string opzione { get; set; }
        public string valore { get; set; }
    }
}

namespace MilleBridge
{
    public class MilleDbStorage : IDisposable
    {
        private readonly DBConnectionParams pars;

        public MilleDbStorage(DBConnectionParams pars) { this.pars = pars; }

        /// <summary>
        /// Opzioni dell'utente che soddisfano la condizione SQL indicata
        /// </summary>
        public List<user_opzioni> GetGenericUserOpzioni(string userid, string whereCondition)
        {
            string sql = "SELECT userid, opzione, valore FROM user_opzioni WHERE userid = @p0";
            if (!string.IsNullOrWhiteSpace(whereCondition))
            {
                sql += " AND (" + whereCondition + ")";
            }
            return Db.Query(pars, sql + " ORDER BY ordine, opzione", rd => new user_opzioni { userid = Db.Str(rd, "userid"), opzione = Db.Str(rd, "opzione"), valore = Db.Str(rd, "valore") }, userid);
        }

        /// <summary>
        /// Il cloud è abilitato per l'utente se lo è per l'installazione e per il medico
        /// </summary>
        public bool IsCloudEnabled(string idUtente, bool tenantEnabledCloud)
        {
            return tenantEnabledCloud && true.Equals(Db.Scalar(pars, "SELECT cloud_abilitato FROM users WHERE userid = @p0", idUtente));
        }

        public void Dispose()
        {
        }
    }
}
