/*
 * Adds browser security headers to responses whose result is a Razor page, just before that result
 * executes. The constructor reads two settings from the hosting object: a development flag, which
 * widens the connect-src list to localhost origins, and a URL that may frame the pages. A header
 * is added only when the response does not already carry it, so a value set earlier in the
 * pipeline is kept.
 */
using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace BelleRex.Pages;

public sealed class SecurityHeadersAttribute : ActionFilterAttribute
{
    private readonly bool _modoDesarrollo;
    private readonly string _rutaSyretroRemote;

    public SecurityHeadersAttribute(AmbienteHosting ambienteHosting)
    {
        _modoDesarrollo = ambienteHosting.EnDesarrollo;
        _rutaSyretroRemote = ambienteHosting.UrlSyretroRemote;
    }

    public override void OnResultExecuting(ResultExecutingContext context)
    {
        ArgumentNullException.ThrowIfNull(context);

        var result = context.Result;

        // Results of any other type pass through with no headers added.
        if (result is PageResult)
        {
            if (!context.HttpContext.Response.Headers.ContainsKey("X-Content-Type-Options"))
            {
                context.HttpContext.Response.Headers.Append("X-Content-Type-Options", "nosniff");
            }

            if (!context.HttpContext.Response.Headers.ContainsKey("X-Frame-Options"))
            {
                context.HttpContext.Response.Headers.Append("X-Frame-Options", "DENY");
            }

            // In development the connect list gains http, https, ws and wss on any localhost port.
            // Otherwise the suffix is empty and the directive ends as "connect-src wss: ws:;".
            var connectLocalhost = _modoDesarrollo
                ? " http://localhost:* https://localhost:* ws://localhost:* wss://localhost:*"
                : "";

            var policyBuilder = new System.Text.StringBuilder();
            policyBuilder.Append("upgrade-insecure-requests; ");
            policyBuilder.Append("block-all-mixed-content; ");
            policyBuilder.Append("default-src 'self'; ");
            // If _rutaSyretroRemote is null or empty, the interpolation leaves 'self' followed by
            // a blank, so only same-origin framing is listed.
            policyBuilder.Append($"frame-ancestors 'self' {_rutaSyretroRemote}; ");
            policyBuilder.Append("style-src 'self' 'unsafe-inline'; ");
            policyBuilder.Append("script-src 'self' 'unsafe-eval' 'unsafe-inline'; ");

            policyBuilder.Append("font-src 'self' data:; ");
            policyBuilder.Append("img-src data: http: https:; ");
            policyBuilder.Append($"connect-src wss: ws:{connectLocalhost};");

            var csp = policyBuilder.ToString();

            if (!context.HttpContext.Response.Headers.ContainsKey("Content-Security-Policy"))
            {
                context.HttpContext.Response.Headers.Append("Content-Security-Policy", csp);
            }

            // The same policy string is also written under the X- prefixed header name.
            if (!context.HttpContext.Response.Headers.ContainsKey("X-Content-Security-Policy"))
            {
                context.HttpContext.Response.Headers.Append("X-Content-Security-Policy", csp);
            }

            if (!context.HttpContext.Response.Headers.ContainsKey("Referrer-Policy"))
            {
                context.HttpContext.Response.Headers.Append("Referrer-Policy", "no-referrer");
            }
        }
    }
}
