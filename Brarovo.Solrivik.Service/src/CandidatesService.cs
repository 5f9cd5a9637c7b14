/*
 * Client for the candidate portal endpoints: login, registration, password recovery, the location
 * lookups used to fill in a registration, the vacancy catalogues and the offer search. Each method
 * builds a flat string-to-string parameter dictionary and hands it, with a relative path and a
 * default ServiceConfiguration, to GetAsync or PostAsync from BaseCandidatesService. Every call
 * except login adds the current language in ISO form. Structured inputs are serialized to JSON
 * into a single parameter. The location lookups chain through their arguments: a market id selects
 * regions, a region id selects provinces and a province id selects cities.
 */
using Brarovo.Solrivik.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service
{
    public class CandidatesService : BaseCandidatesService, ICandidatesService
    {
        /// <summary>
        /// Paths are relative. The login and recovery paths end in '?' while the others do not.
        /// </summary>
        private readonly string LOGIN_CANDIDATE =
            "/appweb-portaljoinfashion-portlet.inet/login?";

        private readonly string REGISTER_CANDIDATE =
            "/appweb-portaljoinfashion-portlet.inet/registro-usuario";

        /// <summary>
        /// Public parameter-name constants. These strings are the exact keys the endpoints receive,
        /// so changing a value changes what the server is sent.
        /// </summary>
        public const string USER = "user";
        public const string EMAIL = "email";
        public const string PASSWORD = "password";
        public const string NOMBRE = "nombre";
        public const string APELLIDO1 = "apellido1";
        public const string TELEFONO = "telefono";
        public const string MERCADO = "mercadoId";
        public const string REGION = "regionId";
        public const string PROVINCIA = "provinciaId";
        public const string CIUDAD = "ciudadId";
        public const string PREFIJO = "prefijoId";
        public const string LANG = "lang";
        public const string VERSION = "version";
        public const string CRITERIA = "criterios";

        private readonly string RECOVER_CANDIDATE =
            "/appweb-portaljoinfashion-portlet.inet/recuperar-password?";

        private readonly string GET_PREFIJOS_CANDIDATE =
            "/appweb-portaljoinfashion-portlet.categorias/get-prefijos";

        private readonly string GET_MARKETS_CANDIDATE =
            "/appweb-portaljoinfashion-portlet.categorias/get-mercados";

        private readonly string GET_REGIONS_MARKETS_CANDIDATE =
            "/appweb-portaljoinfashion-portlet.categorias/get-regiones";

        private readonly string GET_PROVINCIAS_CANDIDATE =
            "/appweb-portaljoinfashion-portlet.categorias/get-provincias";

        private readonly string GET_CITIES_CANDIDATE =
            "/appweb-portaljoinfashion-portlet.categorias/get-ciudades";

        private readonly string POST_CHAINS_VACANCIES =
            "/appweb-portaljoinfashion-portlet.categorias/get-cadenas";

        private readonly string POST_JOBS_VACANCIES =
            "/appweb-portaljoinfashion-portlet.categorias/get-puestos";

        private readonly string POST_CITIES_MARKET_AREA_VACANCIES =
            "/appweb-portaljoinfashion-portlet.categorias/get-ciudades-mercado-area";

        private readonly string POST_FRANCHISES_VACANCIES =
            "/appweb-portaljoinfashion-portlet.categorias/get-mercados-filiales";

        private readonly string POST_OFFERS_VACANCIES =
            "/appweb-portaljoinfashion-portlet.inet/get-ofertas";

        /// <summary>
        /// Credentials go as the user and password parameters of a POST, and unlike every other
        /// call here no language is sent.
        /// </summary>
        public Task<CandidateUser> LoginCandidate(string user, string password)
        {
            return PostAsync<CandidateUser>(LOGIN_CANDIDATE,
                new Dictionary<string, string> { { USER, user }, { PASSWORD, password } },
                new ServiceConfiguration());
        }

        public Task<CandidateUser> RegisterCandidate(CandidateRegisterFilter filter)
        {
            // Overwrites the caller's Lang with the current language before serializing. The
            // filter object is changed in place, and any language the caller set is lost.
            filter.Lang = LocalizeService.GetLanguageISOFormat();
            var jsonFilter = JsonConvert.SerializeObject(filter);
            var dic = new Dictionary<string, string>();
            // The whole registration filter travels as one JSON string under the usuarioInet key
            // rather than as separate form fields.
            dic.Add("usuarioInet", jsonFilter);
            return PostAsync<CandidateUser>(REGISTER_CANDIDATE, dic, new ServiceConfiguration());
        }

        /// <summary>
        /// Recovery is a POST carrying the language and the email.
        /// </summary>
        public Task<CandidateUser> RecoverCandidate( string email)
        {
            return PostAsync<CandidateUser>(RECOVER_CANDIDATE,
                new Dictionary<string, string>
                {
                    {LANG, LocalizeService.GetLanguageISOFormat()}, {EMAIL, email} 
                }, new ServiceConfiguration());
        }
        
        /// <summary>
        /// Prefix lookup: a GET whose only parameter is the language, like the market lookup below.
        /// </summary>
        public Task<CandidatesRegisterItem> GetPrefijosCandidate()
        {
            return GetAsync<CandidatesRegisterItem>(GET_PREFIJOS_CANDIDATE,
                new Dictionary<string, string>
                {
                    {LANG, LocalizeService.GetLanguageISOFormat()}
                }, new ServiceConfiguration());
        }

        public Task<CandidatesRegisterItem> GetMarketsCandidate()
        {
            return GetAsync<CandidatesRegisterItem>(GET_MARKETS_CANDIDATE,
                new Dictionary<string, string>
                {
                    {LANG, LocalizeService.GetLanguageISOFormat()}
                }, new ServiceConfiguration());
        }

        /// <summary>
        /// Regions for one market, whose id is sent as mercadoId next to the language.
        /// </summary>
        public Task<CandidatesRegisterItem> GetRegionsMarketCandidate( string market)
        {
            return GetAsync<CandidatesRegisterItem>(GET_REGIONS_MARKETS_CANDIDATE,
                new Dictionary<string, string>
                {
                    {
                        LANG , LocalizeService.GetLanguageISOFormat()
                    },
                    {MERCADO, market}
                }, new ServiceConfiguration());
        }

        /// <summary>
        /// Provinces for one region, whose id is sent as regionId.
        /// </summary>
        public Task<CandidatesRegisterItem> GetProvinciasCandidate(string region)
        {
            return GetAsync<CandidatesRegisterItem>(GET_PROVINCIAS_CANDIDATE,
                new Dictionary<string, string>
                {
                    {LANG , LocalizeService.GetLanguageISOFormat()},
                    {REGION, region}
                }, new ServiceConfiguration());
        }


        /// <summary>
        /// Cities for one province, whose id is sent as provinciaId.
        /// </summary>
        public Task<CandidatesRegisterItem> GetCitiesCandidate(string provincia)
        {
            return GetAsync<CandidatesRegisterItem>(GET_CITIES_CANDIDATE,
                new Dictionary<string, string>
                {
                    {LANG , LocalizeService.GetLanguageISOFormat()},
                    {PROVINCIA, provincia}
                }, new ServiceConfiguration());
        }

        /// <summary>
        /// The vacancy catalogue calls are POSTs that send a version number, turned into a string
        /// with ToString, together with the language.
        /// </summary>
        public Task<CandidateChains> PostCandidateChainsAsync(int version)
        {
            var parameters = new Dictionary<string, string>
            {
                {VERSION, version.ToString()},
                {LANG , LocalizeService.GetLanguageISOFormat()}
            };
            return PostAsync<CandidateChains>(POST_CHAINS_VACANCIES, parameters, new ServiceConfiguration());
        }

        /// <summary>
        /// The criteria filter is serialized to JSON and sent under criterios, together with the
        /// version and the language.
        /// </summary>
        public Task<CandidateCitiesMarketArea> PostCandidateCitiesByMarketAreaAsync(CandidateCriteriaFilter filter, int version)
        {
            var parameters = new Dictionary<string, string>
            {
                {VERSION, version.ToString()},
                {LANG , LocalizeService.GetLanguageISOFormat()},
                {CRITERIA, JsonConvert.SerializeObject(filter)}
            };
            return PostAsync<CandidateCitiesMarketArea>(POST_CITIES_MARKET_AREA_VACANCIES,parameters, new ServiceConfiguration());
        }

        /// <summary>
        /// Takes the same version and language parameters as the chains call; only the path and the
        /// result type differ.
        /// </summary>
        public Task<CandidateFranchises> PostCandidateFranchisesAsync(int version)
        {
            var parameters = new Dictionary<string, string>
            {
                {VERSION, version.ToString()},
                {LANG , LocalizeService.GetLanguageISOFormat()}
            };
            return PostAsync<CandidateFranchises>(POST_FRANCHISES_VACANCIES, parameters, new ServiceConfiguration());
        }

        /// <summary>
        /// Takes the same parameters as the chains and franchises calls, aimed at the jobs path.
        /// </summary>
        public Task<CandidateJobs> PostCandidateJobsAsync(int version)
        {
            var parameters = new Dictionary<string, string>
            {
                {VERSION, version.ToString()},
                {LANG , LocalizeService.GetLanguageISOFormat()}
            };
            return PostAsync<CandidateJobs>(POST_JOBS_VACANCIES, parameters, new ServiceConfiguration());
        }

        /// <summary>
        /// Offer search serializes its offers-specific filter under criterios in the same way; no
        /// separate paging parameter is added here.
        /// </summary>
        public Task<CandidateOffersPage> PostCandidateOffersPageAsync(CandidateCriteriaOffersFilter filter, int version)
        {
            var parameters = new Dictionary<string, string>
            {
                {VERSION, version.ToString()},
                {LANG , LocalizeService.GetLanguageISOFormat()},
                { CRITERIA, JsonConvert.SerializeObject(filter)}
            };
            return PostAsync<CandidateOffersPage>(POST_OFFERS_VACANCIES, parameters, new ServiceConfiguration());
        }
    }
}
