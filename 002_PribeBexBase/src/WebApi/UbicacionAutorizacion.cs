namespace PribeBex.Base.WebApi;

/// <summary>
/// Where the credential is placed in an API request.
/// </summary>
public enum UbicacionAutorizacion
{
    // Esta USA el Header Authentication type: Bearer
    HeaderAuthorizationBearer,

    /// <summary>
    /// Credential is sent as a query string parameter.
    /// </summary>
    QueryString,

    // Esta USA el Header Authentication type que no es Bearer, por ejemplo:
    // Authentication header: Authentication: id=12345,tokenjustificado
    HeaderAuthorizationTokenSimple,

    // Esta USA el Header Authentication type: Digest
    HeaderAuthorizationDigest,

    // Envía el api key en la cabecera
    HeaderAuthorizationApiKey
}
