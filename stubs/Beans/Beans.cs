// Stand-in for Millewin's data beans (Beans, Beans.Interface): only the properties the program reads, as public properties.
using System;
using Beans.Interface;

namespace Beans.Interface
{
    /// <summary>
    /// Identificativo Millewin di un utente o di un paziente
    /// </summary>
    public interface IIdMw
    {
        string IdStr { get; }
    }
}

namespace Beans
{
    /// <summary>Tipo di allegato registrato in cartella</summary>
    public enum TipoAllegato { allegato = 0, immagine = 1 }

    /// <summary>Livello di privacy del paziente</summary>
    public enum LivelloPrivacy { Liv0 = 0, Liv1 = 1, Liv2 = 2 }

    /// <summary>Utente Millewin (medico)</summary>
    public interface IUser
    {
        IIdMw IdMw { get; }
        string Cognome { get; }
        string Nome { get; }
        string CodiceFiscale { get; }
        string RrsnetUsername { get; }
        string RrsnetPassword { get; }
    }

    /// <summary>Paziente Millewin</summary>
    public interface IPaziente
    {
        IIdMw IdMw { get; }
        IIdMw IDTitolare { get; }
        string Cognome { get; }
        string Nome { get; }
        string CodiceFiscale { get; }
        LivelloPrivacy LivelloPrivacy { get; }
    }

    /// <summary>Allegato di cartella (una riga per pagina)</summary>
    public class Allegato
    {
        /// <summary>Chiave della riga</summary>
        public int Progressivo { get; set; }
        /// <summary>Id dell'allegato o dell'elemento clinico a cui è collegato</summary>
        public string Id { get; set; }
        public IIdMw IdPazienteMw { get; set; }
        public string IdUtente { get; set; }
        public DateTime? DataInserimento { get; set; }
        public string NomeFile { get; set; }
        public string NomeDirectory { get; set; }
        public string FullPathName { get; set; }
        public int Pagina { get; set; }
        /// <summary>Tabella dell'elemento clinico collegato</summary>
        public string Riferimento { get; set; }
        public string Annotazione { get; set; }
        /// <summary>Id del documento sul cloud</summary>
        public string Testo { get; set; }
        public TipoAllegato Tipo { get; set; }
        public string Titolo { get; set; }
    }

    public class Accertamento : Beans.Abstract.ElementoClinico
    {
        public DateTime? DataRegistrazione { get; set; }
        public string Nome { get; set; }
    }

    public class Certificato : Beans.Abstract.ElementoClinico
    {
        public DateTime? DataRegistrazione { get; set; }
        public string Nome { get; set; }
    }

    /// <summary>Problema (diario)</summary>
    public class SOVP : Beans.Abstract.ElementoClinico
    {
        public DateTime? DataOpen { get; set; }
        public string Descrizione { get; set; }
    }

    public class PianoTerapeutico : Beans.Abstract.ElementoClinico
    {
        public DateTime? DataAutorizzazione { get; set; }
        public string Nome { get; set; }
    }

    /// <summary>Concessione (autorizzazione) legata a un piano terapeutico</summary>
    public class Concessione : Beans.Abstract.ElementoClinico
    {
        public DateTime? DataAutorizzazione { get; set; }
        public PianoTerapeutico Ppip { get; set; }
    }
}

namespace Beans.Abstract
{
    /// <summary>Elemento clinico di cartella: id e paziente</summary>
    public abstract class ElementoClinico
    {
        public string Id { get; set; }
        public string IdPaziente { get; set; }
    }
}

namespace Beans.Implementation
{
    public class IdMw : IIdMw
    {
        public IdMw(string id) { IdStr = id; }
        public string IdStr { get; private set; }
        public override string ToString() { return IdStr; }
    }

    public class Utente : IUser
    {
        public IIdMw IdMw { get; set; }
        public string Cognome { get; set; }
        public string Nome { get; set; }
        public string CodiceFiscale { get; set; }
        public string RrsnetUsername { get; set; }
        public string RrsnetPassword { get; set; }
        /// <summary>Cognome e nome, per le liste</summary>
        public string Descrizione { get { return Cognome + " " + Nome; } }
    }

    public class Paziente : IPaziente
    {
        public IIdMw IdMw { get; set; }
        public IIdMw IDTitolare { get; set; }
        public string Cognome { get; set; }
        public string Nome { get; set; }
        public string CodiceFiscale { get; set; }
        public LivelloPrivacy LivelloPrivacy { get; set; }
        public DateTime? DataNascita { get; set; }
    }
}

namespace Eu.Dedalus.MilleCommons.Beans.Beans
{
    /// <summary>Tipo di utente Millewin</summary>
    public enum TipoUtente { Medico = 0, Segreteria = 1 }
}
