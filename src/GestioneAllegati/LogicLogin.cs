/*
 * Builds a user adapter and a patient adapter from one set of database connection parameters,
 * derived from the Mille connection string, and exposes lookups over them. These lookups return
 * the doctor list, a user by id with or without a password check, a patient by code, and a
 * doctor's patients. Each lookup except LoadUtenti catches any exception, logs it and returns
 * null, so callers must check for null rather than expect an exception.
 */
using System.Collections.Generic;
using Beans;
using Eu.Dedalus.MilleCommons.Beans;
using Eu.Dedalus.MilleCommons.Beans.Beans;
using log4net;
using MilleBridge;
using MilleBridge.Adapter;
using MilleBridge.Adapter.Interface;
using Utility;
using System;

namespace GestioneAllegati
{
	public class LogicLogin
	{
		/// <summary>
		/// Both adapters are created once in the constructor from the same connection parameters
		/// and are not reassigned afterwards.
		/// </summary>
		IUserAdapter<IUser> userBridgeAdapter;
        IPatientAdapter<IPaziente> patBridgeAdapter;

        private readonly ILog logger = LogManager.GetLogger(typeof(LogicLogin));
		
		public LogicLogin()
		{
            // Nothing in the constructor is caught, so a failure while reading or parsing the
            // connection string propagates to whoever creates LogicLogin.
            DBConnectionParams dbConnectionParams = GenericUtils.GetParamsFromMillePs_dsn(  GenericUtils.MilleDbCnnString());
			userBridgeAdapter = new  UserAdapter(dbConnectionParams);
            patBridgeAdapter = new PazienteAdapter(dbConnectionParams); 

        }
		
		public List<IUser> LoadUtenti()
		{
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicLogin.LoadUtenti");
            }
            // Only users of type TipoUtente.Medico are returned, and with no try/catch here,
            // adapter exceptions reach the caller.
            return userBridgeAdapter.GetList(TipoUtente.Medico);
        }
		
		//Accetta login per password
        internal IUser Accept(string userId, string pwd)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicLogin.Accept");
            }

            IUser user = null;
            try
            {
                // Both id and password go through HexToString before use; if that or the lookup
                // throws, the outer catch logs it and user stays null.
                string userIdChiaro = userId.HexToString();
                string pwdChiaro = pwd.HexToString();
                user = userBridgeAdapter.GetUserFromId(userIdChiaro);
                try
                {
                    // The password is upper-cased with the invariant culture first, so "abc" and
                    // "ABC" reach the check as the same value; a false result or an exception
                    // clears user, so a user is returned only when the check passes.
                    if (!DAO.MillepatPorting.ControllaPassword(user, pwdChiaro.ToUpperInvariant()))
                        user = null;
                }
                catch (Exception e)
                {
                    logger.Error(e);
                    user = null;
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            return user;
        }

        //Accetta login senza password
        internal IUser Accept(string userId)
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicLogin.Accept");
            }

            IUser user = null;
            try
            {
                // Same id conversion and lookup as the password overload, with no password check,
                // so any user found by id is returned.
                string userIdChiaro = userId.HexToString();
                user = userBridgeAdapter.GetUserFromId(userIdChiaro);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            return user;
        }

        //Cerco anagrafica del paziente
        internal IPaziente GetPaziente(string codice)
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicLogin.GetPaziente");
            }

            IPaziente pat = null;
            try
            {
                // Unlike the login ids, codice is passed through unconverted.
                pat = patBridgeAdapter.GetPatientFromId(codice);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            return pat;
        }

        //Cerco tutti gli assistiti di quel medico
        internal List<IPaziente> GetPazienti(string userIdmedico)
        {
            if(logger.IsDebugEnabled)
            {
                logger.Debug("GestioneAllegati.LogicLogin.GetPazienti");
            }

            List<IPaziente> pats = null;
            try
            {
                // On failure this yields null, not an empty list.
                pats = patBridgeAdapter.GetPatientFromIdUser(userIdmedico);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            return pats;
        }
	}
}
