// Stand-in for Millewin's Utility library: connection parameters, DSN parsing and hex helpers.
using System;
using System.Configuration;
using System.Text;

namespace Utility
{
    /// <summary>
    /// Parametri di connessione al database di Millewin
    /// </summary>
    public class DBConnectionParams
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string Database { get; set; }
        public string User { get; set; }
        public string Password { get; set; }

        /// <summary>Stringa di connessione Npgsql</summary>
        public string ConnectionString
        {
            get { return string.Format("Host={0};Port={1};Database={2};Username={3};Password={4}", Host, Port, Database, User, Password); }
        }
    }

    public static class GenericUtils
    {
        /// <summary>
        /// Stringa di connessione al database di Millewin, dalla configurazione del programma
        /// </summary>
        public static string MilleDbCnnString()
        {
            return ConfigurationManager.AppSettings["MilleDbCnnString"];
        }

        /// <summary>
        /// Ricava i parametri di connessione da una stringa "Chiave=valore;..."
        /// </summary>
        public static DBConnectionParams GetParamsFromMillePs_dsn(string dsn)
        {
            DBConnectionParams pars = new DBConnectionParams { Host = "localhost", Port = 5432 };
            foreach (string part in (dsn ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                string key = part.Substring(0, eq).Trim().ToLowerInvariant();
                string value = part.Substring(eq + 1).Trim();
                switch (key)
                {
                    case "host": case "server": pars.Host = value; break;
                    case "port": pars.Port = int.Parse(value); break;
                    case "database": case "dbname": pars.Database = value; break;
                    case "username": case "user": case "uid": pars.User = value; break;
                    case "password": case "pwd": pars.Password = value; break;
                }
            }
            return pars;
        }
    }

    /// <summary>
    /// Conversioni stringa / esadecimale (UTF-8)
    /// </summary>
    public static class HexExtensions
    {
        public static string HexToString(this string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return Encoding.UTF8.GetString(bytes);
        }

        public static string StringToHex(this string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
