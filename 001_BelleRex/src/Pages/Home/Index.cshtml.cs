/*
 * Backs an anonymous home page that shows the version of the assembly holding
 * IdentityServerMiddleware, plus a license holder with a serial number and an optional expiration.
 */
using System;
using System.Linq;
using System.Reflection;
using Open.IdentityServer.Hosting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace BelleRex.Pages.Home
{
    [AllowAnonymous]
    public class Index : PageModel
    {
        public Index()
        {
        }

        public HomeLicense License { get; set; }

        public string Version
        {
            get
            {
                // Drops the build metadata after '+', so "4.1.2+abc" becomes "4.1.2"; if the
                // assembly has no informational-version attribute the result is null and the
                // fallback applies.
                var informationalVersion = typeof(IdentityServerMiddleware).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion.Split('+').First();
                return informationalVersion ?? "unavailable";
            }
        }

        public class HomeLicense
        {
            public string SerialNumber { get; set; }

            public DateTime? Expiration { get; set; }
        }

    }
}
