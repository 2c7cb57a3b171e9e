/*
 * String constants shared across the program: client ids, the API key header name, scope and API
 * resource names, role names, an authority name, configuration keys and a SQL column type.
 */
namespace PribeBex.Base.Shared
{
    public class Constantes
    {
        public const string CLIENTID_ANTAREINHOUSE_WEB = "SyretroInHouse.Web";
        public const string CLIENTID_ANTAREREMOTE_WEB = "SyretroRemote.Web";
        public const string HEADER_APIKEY_NAME = "x-api-key";
        public const string CLIENTID_OBTETRA = "Obtetra";
        public const string API_WRITE_NAME = "api.write";
        public const string API_STG_NAME = "api.stg";
        public const string SCOPE_ROLES = "roles";
        public const string API_INHOUSE_NAME = "api.inhouse";
        public const string API_IPN_NAME = "api.ipn";

        public const string SCOPE_EMAIL = "email";
        public const string SCOPE_PROFILE = "profile";
        public const string SCOPE_OPENID = "openid";
        public const string AuthorityServerName = "Auth.ServerApi";

        public const string ROLE_ADMIN = "admin";
        public const string ROLE_DIST = "dist";
        public const string ROLE_TECNICO = "tecnico";

        public const string SCOPE = "scope";

        /// <summary>
        /// Column type with 18 digits in total, 8 of them after the decimal point, which leaves 10
        /// before it.
        /// </summary>
        public const string TipoCampoDecimalSQL = "decimal(18, 8)";
        public const string APIAUTHORITY = "ApiAuthority";

        public const string CLAVE_URLANTAREREMOTE = "UrlSyretroRemote";
        public const string INTROSPECTION = "introspection";



        /// <summary>
        /// Returns the remote web client id, the same value as CLIENTID_ANTAREREMOTE_WEB.
        /// </summary>
        public static string ApiClientId()
        {
            return CLIENTID_ANTAREREMOTE_WEB;
        }

    }
}
