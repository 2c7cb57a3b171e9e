/*
 * Strongly typed access to the server's localized strings: each property looks up the resource
 * whose key is the property's own name.
 */
namespace PribeBex.Srv.Res
{
    /// <summary>Texts of the server, from Texto.resx (embedded as PribeBex.Srv.Res.Texto).</summary>
    public class Texto
    {
        /// <summary>
        /// Created once per process from the embedded resources of this assembly. A key absent from
        /// those resources makes its property return null.
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager { get; } = new("PribeBex.Srv.Res.Texto", typeof(Texto).Assembly);

        /// <summary>
        /// While this is null, lookups use the thread's current UI culture. Because it is static,
        /// setting it forces one culture on every caller.
        /// </summary>
        public static System.Globalization.CultureInfo Culture { get; set; }

        public static string IdentityResourceOpenIdDisplayName => ResourceManager.GetString(nameof(IdentityResourceOpenIdDisplayName), Culture);
        public static string IdentityResourceProfileDisplayName => ResourceManager.GetString(nameof(IdentityResourceProfileDisplayName), Culture);
        public static string ApiResourceApiDisplayName => ResourceManager.GetString(nameof(ApiResourceApiDisplayName), Culture);
        public static string ApiResourceApiInHouseDisplayName => ResourceManager.GetString(nameof(ApiResourceApiInHouseDisplayName), Culture);
        public static string ApiResourceApiIpnDisplayName => ResourceManager.GetString(nameof(ApiResourceApiIpnDisplayName), Culture);
        public static string AlertInfoUsuarioCreadoOk => ResourceManager.GetString(nameof(AlertInfoUsuarioCreadoOk), Culture);
        public static string AlertInfoDatosPersonalesCambiadosOk => ResourceManager.GetString(nameof(AlertInfoDatosPersonalesCambiadosOk), Culture);
        public static string AlertInfoContrasenaCambiadaOk => ResourceManager.GetString(nameof(AlertInfoContrasenaCambiadaOk), Culture);
        public static string AlertInfoRolesCambiadosOk => ResourceManager.GetString(nameof(AlertInfoRolesCambiadosOk), Culture);
    }
}
