// Stand-in for Millewin's MilleBridge data access: plain SQL through Npgsql over stubs/millewin.sql.
using System;
using System.Collections.Generic;
using Npgsql;
using Utility;

namespace MilleBridge
{
    /// <summary>
    /// Esecuzione di query parametriche sul database di Millewin
    /// </summary>
    internal static class Db
    {
        internal static List<T> Query<T>(DBConnectionParams pars, string sql, Func<NpgsqlDataReader, T> map, params object[] args)
        {
            List<T> ret = new List<T>();
            using (NpgsqlConnection cn = new NpgsqlConnection(pars.ConnectionString))
            using (NpgsqlCommand cmd = Command(cn, sql, args))
            using (NpgsqlDataReader rd = cmd.ExecuteReader())
            {
                while (rd.Read())
                {
                    ret.Add(map(rd));
                }
            }
            return ret;
        }

        internal static object Scalar(DBConnectionParams pars, string sql, params object[] args)
        {
            using (NpgsqlConnection cn = new NpgsqlConnection(pars.ConnectionString))
            using (NpgsqlCommand cmd = Command(cn, sql, args))
            {
                object o = cmd.ExecuteScalar();
                return o == DBNull.Value ? null : o;
            }
        }

        internal static int Execute(DBConnectionParams pars, string sql, params object[] args)
        {
            using (NpgsqlConnection cn = new NpgsqlConnection(pars.ConnectionString))
            using (NpgsqlCommand cmd = Command(cn, sql, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        private static NpgsqlCommand Command(NpgsqlConnection cn, string sql, object[] args)
        {
            cn.Open();
            NpgsqlCommand cmd = new NpgsqlCommand(sql, cn);
            for (int i = 0; i < args.Length; i++)
            {
                cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
            }
            return cmd;
        }

        internal static string Str(NpgsqlDataReader rd, string col)
        {
            object o = rd[col];
            return o == DBNull.Value ? null : Convert.ToString(o);
        }

        internal static DateTime? Date(NpgsqlDataReader rd, string col)
        {
            object o = rd[col];
            return o == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(o);
        }
    }
}
