// Stand-in for Millewin's cloud settings helper: reads HKLM\SOFTWARE\Millennium-Dedalus.
using System;
using Microsoft.Win32;

namespace Utility
{
    public static class CloudUtility
    {
        private const string Chiave = "SOFTWARE\\Millennium-Dedalus";

        private static string Leggi(string nome)
        {
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(Chiave, false))
            {
                return rk == null ? null : rk.GetValue(nome, null) as string;
            }
        }

        /// <summary>Cloud abilitato per l'installazione</summary>
        public static bool ReadCloudEnabled()
        {
            return "true".Equals(Leggi("CLOUD_ATTACH_Enabled"), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Server, prefisso e protocollo del cloud</summary>
        public static void ReadCloudProperties(out string srvUrl, out string prefixUrl, out bool https)
        {
            srvUrl = Leggi("CLOUD_SrvUrl") ?? "";
            prefixUrl = Leggi("CLOUD_PrefixUrl") ?? "";
            https = "true".Equals(Leggi("CLOUD_Https"), StringComparison.OrdinalIgnoreCase);
        }

        public static string GetCloudUrl(bool https, string srvUrl, string prefixUrl)
        {
            return (https ? "https://" : "http://") + srvUrl.TrimEnd('/') + "/" + prefixUrl.TrimStart('/');
        }
    }
}
