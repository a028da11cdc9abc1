// Stand-in for Millewin's MilleBridge adapter interfaces: only the members the program calls.
using System.Collections.Generic;
using Beans;
using Beans.Interface;
using Eu.Dedalus.MilleCommons.Beans.Beans;

namespace MilleBridge.Adapter.Interface
{
    public interface IAllegatiAdapter<T>
    {
        List<T> GetAllegatiByPatient(string idPaziente, string idUtente, List<TipoAllegato> tipi);
        List<T> GetFascicoli(string idPaziente);
        List<T> GetAllegatiByIdElementoClinico(string idPaziente, string idElementoClinico, string riferimento);
        List<T> CheckRowid(string idPaziente, string rowid, bool soloPrimaPagina);
        List<T> GetAllegatiAlPaziente(string idPaziente, bool soloPrimaPagina);
        List<T> GetAllegati(string idPaziente, string idMedico, string riferimento, List<TipoAllegato> tipi);
        List<T> GetAllegatiNonSuCloud(IIdMw idMedico, IIdMw idPaziente);
        T InserisciAllegato(T allegato);
        bool AggiornaNota(T allegato, string nota);
        bool AggiornaRiferimento(T allegato, string riferimento, string idElementoClinico, int pagina);
        bool AggiornaIdCloud(T allegato, string idCloud);
        bool EliminaAllegato(T allegato);
    }

    public interface IAccertamentoPrescrAdapter<T>
    {
        List<T> GetAccertamenti(List<IIdMw> pazienti, string daData, string aData, string tipo, string stato, string idUtente, bool accertamenti, bool prescrizioni, bool soloAperti, bool soloChiusi);
        T GetAccertamentoByID(string id, string idPaziente);
    }

    public interface IDescrizioniAdapter<T>
    {
        List<T> GetDescrizioniByPatient(string idPaziente, string daData, string aData);
        T GetDescrizioneByID(string id, string idPaziente);
    }

    public interface ICertificatoAdapter<T>
    {
        List<T> GetCertificatiByPatient(string idPaziente, string idUtente);
        T GetCertificatoByID(string id, string idPaziente);
    }

    public interface IPianiTerapeuticiAdapter<T>
    {
        List<T> GetPianiByPatient(string idPaziente, string idUtente);
        T GetPianoByID(string id, string idPaziente);
    }

    public interface IConcessioniAdapter<T>
    {
        List<T> GetConcessioniByPatient(string idPaziente, string idUtente);
        T GetConcessioneByID(string id, string idPaziente);
    }

    public interface IPatientAdapter<T>
    {
        T GetPatientFromId(string id);
        List<T> GetPatientFromIdUser(string idUser);
    }

    public interface IUserAdapter<T>
    {
        List<T> GetList(TipoUtente tipo);
        T GetUserFromId(string id);
    }
}
