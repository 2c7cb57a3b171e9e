/*
 * Turns an encrypted or plain JSON client-credentials document into one set of OAuth client
 * settings. ParseFromEnc decrypts the text with Encriptor and hands it to ParseFromJson.
 * ParseFromJson deserialises the outer wrapper with System.Text.Json and returns its web block, or
 * its installed block when web is absent.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Text.Json;
using PribeBex.Base.Utils;

namespace PribeBex.Base.WebApi;

public class ApiClientCredentials
{
    public string client_id { get; set; }
    public string project_id { get; set; }
    public string client_secret { get; set; }
}

public class OAuthApiClientCredentials : ApiClientCredentials
{
    public string auth_uri { get; set; }
    public string token_uri { get; set; }
    public string auth_provider_x509_cert_url { get; set; }
    public List<string> redirect_uris { get; set; }
}

/// <summary>
/// Outer shape of the credentials document: usually one of the two properties is filled, and
/// ParseFromJson prefers web.
/// </summary>
public class GoogleOAuthClientCredentials
{
    public OAuthApiClientCredentials web { get; set; }
    public OAuthApiClientCredentials installed { get; set; }
}

internal static class GoogleOAuthCredentialsParser
{
    public static OAuthApiClientCredentials ParseFromEnc(string cadenaEnc)
    {
        var objetoJson = Encriptor.Decrypt(cadenaEnc);
        return ParseFromJson(objetoJson);
    }

    public static OAuthApiClientCredentials ParseFromJson(string objetoJson)
    {
        try
        {
            var objeto = JsonSerializer.Deserialize<GoogleOAuthClientCredentials>(objetoJson);
            if (objeto != null)
            {
                // Returns null when the document has neither block.
                return objeto.web ?? objeto.installed;
            }
        }
        catch (Exception)
        {
            // Any exception thrown while deserialising becomes a null result, including one from
            // malformed JSON or a null input string, so callers must check for null rather than
            // catch.
            return null;
        }

        return null;
    }
}
