/*
 * Finishes an external sign-in by mapping the identity in the external cookie to a local user. It
 * matches the user first by provider and key, then by e-mail, and creates a user when neither
 * matches. In every case the account ends up linked to the provider, is signed in, and the
 * external cookie is dropped.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Open.IdentityServer;
using PribeBex.Srv.Models.Identity;

namespace BelleRex.Pages.Account
{
    /// <summary>
    /// The external-login callback: reads IdentityServer's external cookie, finds or creates the
    /// user by its external login or e-mail, signs it in and drops the external cookie.
    /// </summary>
    [AllowAnonymous]
    public class ExternalLoginModel(SignInManager<ApplicationUser> signInManager, UserManager<ApplicationUser> userManager) : PageModel
    {
        public async Task<IActionResult> OnGetAsync(string returnUrl)
        {
            var externo = await HttpContext.AuthenticateAsync(IdentityServerConstants.ExternalCookieAuthenticationScheme);
            var email = externo.Principal?.FindFirstValue(ClaimTypes.Email);
            if (!externo.Succeeded || string.IsNullOrWhiteSpace(email))
                return RedirectToPage("/Account/Login", new { returnUrl });

            // The LoginProvider item is put there by ConfigureExternalAuthenticationProperties in
            // Login's OnPostExterno. The indexer throws if the item is missing.
            var proveedor = externo.Properties.Items["LoginProvider"];
            var clave = externo.Principal.FindFirstValue(ClaimTypes.NameIdentifier);
            var usuario = await userManager.FindByLoginAsync(proveedor, clave);
            if (usuario == null)
            {
                usuario = await userManager.FindByEmailAsync(email);
                if (usuario == null)
                {
                    // A new user gets no password, and its e-mail is marked confirmed on the
                    // provider's word. If creation fails, the visitor goes back to the login page.
                    usuario = new ApplicationUser { UserName = email, Email = email, EmailConfirmed = true };
                    if (!(await userManager.CreateAsync(usuario)).Succeeded) return RedirectToPage("/Account/Login", new { returnUrl });
                }
                await userManager.AddLoginAsync(usuario, new UserLoginInfo(proveedor, clave, proveedor));
            }

            await signInManager.SignInAsync(usuario, false, proveedor);
            // The external cookie is removed only after the local sign-in, so it is not left
            // behind for a later request.
            await HttpContext.SignOutAsync(IdentityServerConstants.ExternalCookieAuthenticationScheme);
            // Only local return URLs are followed; a missing or outside URL goes to ~/Home.
            return LocalRedirect(Url.IsLocalUrl(returnUrl) ? returnUrl : "~/Home");
        }
    }
}
