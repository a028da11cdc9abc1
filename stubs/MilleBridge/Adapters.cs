// Stand-in for Millewin's MilleBridge adapters: each a plain query of the schema in stubs/millewin.sql.
using System.Collections.Generic;
using System.Linq;
using Beans;
using Beans.Implementation;
using Beans.Interface;
using Eu.Dedalus.MilleCommons.Beans.Beans;
using MilleBridge.Adapter.Interface;
using Npgsql;
using Utility;

namespace MilleBridge.Adapter
{
    public class AllegatiAdapter : IAllegatiAdapter<Allegato>
    {
        private const string Select = "SELECT * FROM allegati WHERE ";
        private const string Ordine = " ORDER BY data_inserimento DESC, id, pagina";
        private readonly DBConnectionParams pars;

        public AllegatiAdapter(DBConnectionParams pars) { this.pars = pars; }

        private List<Allegato> Leggi(string where, params object[] args)
        {
            return Db.Query(pars, Select + where + Ordine, Mappa, args);
        }

        private static string Tipi(List<TipoAllegato> tipi)
        {
            return tipi == null || tipi.Count == 0 ? "" : " AND tipo IN (" + string.Join(",", tipi.Select(t => (int)t)) + ")";
        }

        public List<Allegato> GetAllegatiByPatient(string idPaziente, string idUtente, List<TipoAllegato> tipi)
        {
            return Leggi("codice_paziente = @p0 AND (@p1::text IS NULL OR userid = @p1)" + Tipi(tipi), idPaziente, idUtente);
        }

        public List<Allegato> GetFascicoli(string idPaziente)
        {
            return Leggi("codice_paziente = @p0 AND pagina = 0", idPaziente);
        }

        public List<Allegato> GetAllegatiByIdElementoClinico(string idPaziente, string idElementoClinico, string riferimento)
        {
            return Leggi("codice_paziente = @p0 AND (id = @p1 OR annotazione = @p1) AND (@p2::text IS NULL OR riferimento = @p2)", idPaziente, idElementoClinico, riferimento);
        }

        public List<Allegato> CheckRowid(string idPaziente, string rowid, bool soloPrimaPagina)
        {
            return Leggi("codice_paziente = @p0 AND id = @p1 AND (NOT @p2 OR pagina = 0)", idPaziente, rowid, soloPrimaPagina);
        }

        public List<Allegato> GetAllegatiAlPaziente(string idPaziente, bool soloPrimaPagina)
        {
            return Leggi("codice_paziente = @p0 AND coalesce(riferimento, '') = '' AND (NOT @p1 OR pagina = 0)", idPaziente, soloPrimaPagina);
        }

        public List<Allegato> GetAllegati(string idPaziente, string idMedico, string riferimento, List<TipoAllegato> tipi)
        {
            return Leggi("(@p0::text IS NULL OR codice_paziente = @p0) AND (@p1::text IS NULL OR userid = @p1) AND (@p2::text IS NULL OR riferimento = @p2)" + Tipi(tipi), idPaziente, idMedico, riferimento);
        }

        public List<Allegato> GetAllegatiNonSuCloud(IIdMw idMedico, IIdMw idPaziente)
        {
            return Leggi("coalesce(testo, '') = '' AND (@p0::text IS NULL OR userid = @p0) AND (@p1::text IS NULL OR codice_paziente = @p1)",
                idMedico == null ? null : idMedico.IdStr, idPaziente == null ? null : idPaziente.IdStr);
        }

        public Allegato InserisciAllegato(Allegato a)
        {
            if (string.IsNullOrEmpty(a.Id))
            {
                a.Id = NuovoId();
            }
            a.Progressivo = (int)Db.Scalar(pars,
                "INSERT INTO allegati (id, codice_paziente, userid, data_inserimento, nome_file, riferimento, annotazione, pagina, tipo, testo, titolo) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10) RETURNING progressivo",
                a.Id, a.IdPazienteMw.IdStr, a.IdUtente, a.DataInserimento, a.NomeFile, a.Riferimento, a.Annotazione, a.Pagina, (int)a.Tipo, a.Testo, a.Titolo);
            return a;
        }

        public bool AggiornaNota(Allegato a, string nota)
        {
            a.Annotazione = nota;
            return Db.Execute(pars, "UPDATE allegati SET annotazione = @p1 WHERE progressivo = @p0", a.Progressivo, nota) == 1;
        }

        /// <summary>Collega la riga all'elemento clinico (id vuoto: nuovo id dalla sequenza) come pagina indicata</summary>
        public bool AggiornaRiferimento(Allegato a, string riferimento, string idElementoClinico, int pagina)
        {
            if (string.IsNullOrEmpty(idElementoClinico))
            {
                idElementoClinico = NuovoId();
            }
            a.Riferimento = riferimento;
            a.Id = idElementoClinico;
            a.Pagina = pagina;
            return Db.Execute(pars, "UPDATE allegati SET riferimento = @p1, id = @p2, pagina = @p3 WHERE progressivo = @p0", a.Progressivo, riferimento, idElementoClinico, pagina) == 1;
        }

        public bool AggiornaIdCloud(Allegato a, string idCloud)
        {
            a.Testo = idCloud;
            return Db.Execute(pars, "UPDATE allegati SET testo = @p1 WHERE progressivo = @p0", a.Progressivo, idCloud) == 1;
        }

        public bool EliminaAllegato(Allegato a)
        {
            return Db.Execute(pars, "DELETE FROM allegati WHERE progressivo = @p0", a.Progressivo) == 1;
        }

        private string NuovoId()
        {
            return Db.Scalar(pars, "SELECT nextval('allegati_id_seq')::text").ToString();
        }

        private static Allegato Mappa(NpgsqlDataReader rd)
        {
            return new Allegato
            {
                Progressivo = (int)rd["progressivo"],
                Id = Db.Str(rd, "id"),
                IdPazienteMw = new IdMw(Db.Str(rd, "codice_paziente")),
                IdUtente = Db.Str(rd, "userid"),
                DataInserimento = Db.Date(rd, "data_inserimento"),
                NomeFile = Db.Str(rd, "nome_file"),
                Riferimento = Db.Str(rd, "riferimento"),
                Annotazione = Db.Str(rd, "annotazione"),
                Pagina = (int)rd["pagina"],
                Tipo = (TipoAllegato)(int)rd["tipo"],
                Testo = Db.Str(rd, "testo"),
                Titolo = Db.Str(rd, "titolo")
            };
        }
    }

    public class AccertamentoPrescrAdapter : IAccertamentoPrescrAdapter<Accertamento>
    {
        private readonly DBConnectionParams pars;
        public AccertamentoPrescrAdapter(DBConnectionParams pars) { this.pars = pars; }

        public List<Accertamento> GetAccertamenti(List<IIdMw> pazienti, string daData, string aData, string tipo, string stato, string idUtente, bool accertamenti, bool prescrizioni, bool soloAperti, bool soloChiusi)
        {
            return Db.Query(pars, "SELECT * FROM cart_accert WHERE codice_paziente = ANY(@p0)", Mappa, (object)pazienti.Select(p => p.IdStr).ToArray());
        }

        public Accertamento GetAccertamentoByID(string id, string idPaziente)
        {
            return Db.Query(pars, "SELECT * FROM cart_accert WHERE id = @p0 AND codice_paziente = @p1", Mappa, id, idPaziente).FirstOrDefault();
        }

        private static Accertamento Mappa(NpgsqlDataReader rd)
        {
            return new Accertamento { Id = Db.Str(rd, "id"), IdPaziente = Db.Str(rd, "codice_paziente"), DataRegistrazione = Db.Date(rd, "data_registrazione"), Nome = Db.Str(rd, "nome") };
        }
    }

    public class CertificatoAdapter : ICertificatoAdapter<Certificato>
    {
        private readonly DBConnectionParams pars;
        public CertificatoAdapter(DBConnectionParams pars) { this.pars = pars; }

        public List<Certificato> GetCertificatiByPatient(string idPaziente, string idUtente)
        {
            return Db.Query(pars, "SELECT * FROM cart_certif WHERE codice_paziente = @p0", Mappa, idPaziente);
        }

        public Certificato GetCertificatoByID(string id, string idPaziente)
        {
            return Db.Query(pars, "SELECT * FROM cart_certif WHERE id = @p0 AND codice_paziente = @p1", Mappa, id, idPaziente).FirstOrDefault();
        }

        private static Certificato Mappa(NpgsqlDataReader rd)
        {
            return new Certificato { Id = Db.Str(rd, "id"), IdPaziente = Db.Str(rd, "codice_paziente"), DataRegistrazione = Db.Date(rd, "data_registrazione"), Nome = Db.Str(rd, "nome") };
        }
    }

    public class DescrizioniAdpater : IDescrizioniAdapter<SOVP>
    {
        private readonly DBConnectionParams pars;
        public DescrizioniAdpater(DBConnectionParams pars) { this.pars = pars; }

        public List<SOVP> GetDescrizioniByPatient(string idPaziente, string daData, string aData)
        {
            return Db.Query(pars, "SELECT * FROM cart_descriz WHERE codice_paziente = @p0", Mappa, idPaziente);
        }

        public SOVP GetDescrizioneByID(string id, string idPaziente)
        {
            return Db.Query(pars, "SELECT * FROM cart_descriz WHERE id = @p0 AND codice_paziente = @p1", Mappa, id, idPaziente).FirstOrDefault();
        }

        private static SOVP Mappa(NpgsqlDataReader rd)
        {
            return new SOVP { Id = Db.Str(rd, "id"), IdPaziente = Db.Str(rd, "codice_paziente"), DataOpen = Db.Date(rd, "data_open"), Descrizione = Db.Str(rd, "descrizione") };
        }
    }

    public class PianiTerapeuticiAdapter : IPianiTerapeuticiAdapter<PianoTerapeutico>
    {
        private readonly DBConnectionParams pars;
        public PianiTerapeuticiAdapter(DBConnectionParams pars) { this.pars = pars; }

        public List<PianoTerapeutico> GetPianiByPatient(string idPaziente, string idUtente)
        {
            return Db.Query(pars, "SELECT * FROM cart_concessioni_pip WHERE tipo = 'P' AND codice_paziente = @p0", Mappa, idPaziente);
        }

        public PianoTerapeutico GetPianoByID(string id, string idPaziente)
        {
            return Db.Query(pars, "SELECT * FROM cart_concessioni_pip WHERE tipo = 'P' AND id = @p0 AND codice_paziente = @p1", Mappa, id, idPaziente).FirstOrDefault();
        }

        internal static PianoTerapeutico Mappa(NpgsqlDataReader rd)
        {
            return new PianoTerapeutico { Id = Db.Str(rd, "id"), IdPaziente = Db.Str(rd, "codice_paziente"), DataAutorizzazione = Db.Date(rd, "data_autorizzazione"), Nome = Db.Str(rd, "nome") };
        }
    }

    public class ConcessioniAdapter : IConcessioniAdapter<Concessione>
    {
        private const string Select = "SELECT c.id, c.codice_paziente, c.data_autorizzazione, p.id AS p_id, p.codice_paziente AS p_paz, p.data_autorizzazione AS p_data, p.nome AS p_nome " +
            "FROM cart_concessioni_pip c LEFT JOIN cart_concessioni_pip p ON p.id = c.id_ppip WHERE c.tipo = 'C' AND c.codice_paziente = @p0";
        private readonly DBConnectionParams pars;
        public ConcessioniAdapter(DBConnectionParams pars) { this.pars = pars; }

        public List<Concessione> GetConcessioniByPatient(string idPaziente, string idUtente)
        {
            return Db.Query(pars, Select, Mappa, idPaziente);
        }

        public Concessione GetConcessioneByID(string id, string idPaziente)
        {
            return Db.Query(pars, Select + " AND c.id = @p1", Mappa, idPaziente, id).FirstOrDefault();
        }

        private static Concessione Mappa(NpgsqlDataReader rd)
        {
            Concessione c = new Concessione { Id = Db.Str(rd, "id"), IdPaziente = Db.Str(rd, "codice_paziente"), DataAutorizzazione = Db.Date(rd, "data_autorizzazione") };
            if (Db.Str(rd, "p_id") != null)
            {
                c.Ppip = new PianoTerapeutico { Id = Db.Str(rd, "p_id"), IdPaziente = Db.Str(rd, "p_paz"), DataAutorizzazione = Db.Date(rd, "p_data"), Nome = Db.Str(rd, "p_nome") };
            }
            return c;
        }
    }

    public class PazienteAdapter : IPatientAdapter<IPaziente>
    {
        private readonly DBConnectionParams pars;
        public PazienteAdapter(DBConnectionParams pars) { this.pars = pars; }

        public IPaziente GetPatientFromId(string id)
        {
            return Db.Query(pars, "SELECT * FROM pazienti WHERE codice = @p0", Mappa, id).FirstOrDefault();
        }

        public List<IPaziente> GetPatientFromIdUser(string idUser)
        {
            return Db.Query(pars, "SELECT * FROM pazienti WHERE id_titolare = @p0 ORDER BY cognome, nome", Mappa, idUser);
        }

        private static IPaziente Mappa(NpgsqlDataReader rd)
        {
            return new Paziente
            {
                IdMw = new IdMw(Db.Str(rd, "codice")),
                IDTitolare = new IdMw(Db.Str(rd, "id_titolare")),
                Cognome = Db.Str(rd, "cognome"),
                Nome = Db.Str(rd, "nome"),
                CodiceFiscale = Db.Str(rd, "codice_fiscale"),
                LivelloPrivacy = (LivelloPrivacy)(int)rd["livello_privacy"],
                DataNascita = Db.Date(rd, "data_nascita")
            };
        }
    }

    public class UserAdapter : IUserAdapter<IUser>
    {
        private readonly DBConnectionParams pars;
        public UserAdapter(DBConnectionParams pars) { this.pars = pars; }

        public List<IUser> GetList(TipoUtente tipo)
        {
            return Db.Query(pars, "SELECT * FROM users WHERE tipo = @p0 ORDER BY cognome, nome", Mappa, (int)tipo);
        }

        public IUser GetUserFromId(string id)
        {
            return Db.Query(pars, "SELECT * FROM users WHERE userid = @p0", Mappa, id).FirstOrDefault();
        }

        private static IUser Mappa(NpgsqlDataReader rd)
        {
            return new Utente
            {
                IdMw = new IdMw(Db.Str(rd, "userid")),
                Cognome = Db.Str(rd, "cognome"),
                Nome = Db.Str(rd, "nome"),
                CodiceFiscale = Db.Str(rd, "codice_fiscale"),
                RrsnetUsername = Db.Str(rd, "rrsnet_username"),
                RrsnetPassword = Db.Str(rd, "rrsnet_password")
            };
        }
    }
}
