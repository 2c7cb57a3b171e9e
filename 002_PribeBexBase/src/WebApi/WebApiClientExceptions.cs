/*
 * Defines exceptions for web API client failures: the server still busy after retries, a
 * connection failure, invalid credentials, and an error reported inside a response object. Each of
 * these comes in one form taking a WebApiClientAsincrono and one taking a SyretroWebApiClient. An
 * HttpException carries a numeric status code. Messages come from Texto resource format strings
 * filled in with the client's TituloServicio, and a null client throws NullReferenceException
 * before the base constructor runs.
 */
using System;
using System.Net;
using System.Net.Http;
using PribeBex.Base.Res;
using PribeBex.Base.WebApi.Objetos;

namespace PribeBex.Base.WebApi;

public class WebApiClientServerBusyException : Exception
{
    /// <summary>
    /// The format gets TituloServicio as argument 0 and the number of attempts as argument 1.
    /// </summary>
    public WebApiClientServerBusyException(WebApiClientAsincrono WebApiClient, int NumeroIntentos) : base(string.Format(
        Texto.MensajeErrorApiServerBusyConexion,
        WebApiClient.TituloServicio, NumeroIntentos))
    {
    }
}

public class SyretroWebApiClientServerBusyException : Exception
{
    public SyretroWebApiClientServerBusyException(SyretroWebApiClient WebApiClient, int NumeroIntentos) : base(
        string.Format(Texto.MensajeErrorApiServerBusyConexion,
            WebApiClient.TituloServicio, NumeroIntentos))
    {
    }
}

public class WebApiClientConexionException : Exception
{
    /// <summary>
    /// The caught exception is kept as InnerException, so the original cause stays available under
    /// the translated message.
    /// </summary>
    public WebApiClientConexionException(WebApiClientAsincrono WebApiClient, Exception InnerException) : base(
        string.Format(Texto.MensajeErrorApiConexion, WebApiClient.TituloServicio),
        InnerException)
    {
    }
}

public class SyretroWebApiClientConexionException : Exception
{
    public SyretroWebApiClientConexionException(SyretroWebApiClient WebApiClient, Exception InnerException) : base(
        string.Format(Texto.MensajeErrorApiConexion, WebApiClient.TituloServicio), InnerException)
    {
    }
}

public class SyretroWebApiClientCredencialesInvalidasException : Exception
{
    public
    SyretroWebApiClientCredencialesInvalidasException(SyretroWebApiClient WebApiClient, Exception InnerException) : base(
        string.Format(Texto.MensajeErrorApiCredencialesInvalidasException, WebApiClient.TituloServicio), InnerException)
    {
    }
}

public class WebApiClientCredencialesInvalidasException : Exception
{
    public WebApiClientCredencialesInvalidasException(WebApiClientAsincrono WebApiClient, Exception InnerException) : base(
        string.Format(Texto.MensajeErrorApiCredencialesInvalidasException, WebApiClient.TituloServicio),
        InnerException)
    {
    }
}

public class WebApiClientApiException : Exception
{
    /// <summary>
    /// The inner exception is whatever the response object's ObjetoErrorExcepcion builds from its
    /// error data.
    /// </summary>
    public WebApiClientApiException(WebApiClientAsincrono WebApiClient, IObjetoConError ObjetoConError) : base(
        string.Format(Texto.MensajeErrorApiObjeto, WebApiClient.TituloServicio), ObjetoConError.ObjetoErrorExcepcion())
    {
    }
}

public class SyretroWebApiClientApiException : Exception
{
    public SyretroWebApiClientApiException(SyretroWebApiClient WebApiClient, IObjetoConError ObjetoConError) : base(
        string.Format(Texto.MensajeErrorApiObjeto, WebApiClient.TituloServicio),
        ObjetoConError.ObjetoErrorExcepcion())
    {
    }
}

public class HttpException : Exception
{
    /// <summary>
    /// Stored as an int so that both constructor families agree; for example,
    /// HttpStatusCode.NotFound is stored as 404.
    /// </summary>
    private readonly int httpStatusCode;

    /// <summary>
    /// Constructors without a message leave Exception's default message in place.
    /// </summary>
    public HttpException(int httpStatusCode)
    {
        this.httpStatusCode = httpStatusCode;
    }

    public HttpException(HttpStatusCode httpStatusCode)
    {
        this.httpStatusCode = (int)httpStatusCode;
    }

    public HttpException(int httpStatusCode, string message) : base(message)
    {
        this.httpStatusCode = httpStatusCode;
    }

    public HttpException(HttpStatusCode httpStatusCode, string message) : base(message)
    {
        this.httpStatusCode = (int)httpStatusCode;
    }

    public HttpException(int httpStatusCode, string message, Exception inner) : base(message, inner)
    {
        this.httpStatusCode = httpStatusCode;
    }

    public HttpException(HttpStatusCode httpStatusCode, string message, Exception inner) : base(message, inner)
    {
        this.httpStatusCode = (int)httpStatusCode;
    }

    /// <summary>
    /// Any int passes through unchecked, including values that are not HTTP status codes.
    /// </summary>
    public int StatusCode => httpStatusCode;
}
