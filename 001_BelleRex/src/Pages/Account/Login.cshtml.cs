/*
 * Razor page model for signing in. GET and POST both first ask IdentityServer about the
 * authorization request in ReturnUrl, to learn whether local login is allowed and which external
 * schemes to show. A password POST signs in through SignInManager. The external POST sends the
 * user to the provider, with a callback to the external-login page that carries ReturnUrl.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Open.IdentityServer.Services;
using PribeBex.Srv.Models.Identity;

namespace BelleRex.Pages.Account
{
    /// <summary>
    /// Sign-in with user name and password (hidden when the authorization request's client has
    /// EnableLocalLogin false) or with an external provider, back to the returnUrl.
    /// </summary>
    [AllowAnonymous]
    public class LoginModel(SignInManager<ApplicationUser> signInManager, IIdentityServerInteractionService interaccion) : PageModel
    {
        [BindProperty]
        public string Usuario { get; set; }

        [BindProperty]
        public string Contrasena { get; set; }

        [BindProperty(SupportsGet = true)]
        public string ReturnUrl { get; set; }

        public bool LoginLocal { get; private set; } = true;

        public List<AuthenticationScheme> Externos { get; private set; } = [];

        public string Error { get; private set; }

        public Task OnGetAsync() => Preparar();

        public async Task<IActionResult> OnPostAsync()
        {
            await Preparar();
            // When the client disables local login, the posted credentials are ignored and the
            // page is shown again.
            if (!LoginLocal) return Page();

            // Null fields become empty strings, and the cookie is not persistent. Failed attempts
            // do not count toward lockout.
            var resultado = await signInManager.PasswordSignInAsync(Usuario ?? "", Contrasena ?? "", false, lockoutOnFailure: false);
            if (resultado.Succeeded) return LocalRedirect(Url.IsLocalUrl(ReturnUrl) ? ReturnUrl : "~/Home");

            Error = "Usuario o contraseña incorrectos.";
            return Page();
        }

        public IActionResult OnPostExterno(string proveedor)
        {
            var propiedades = signInManager.ConfigureExternalAuthenticationProperties(proveedor, Url.Page("/Account/ExternalLogin", new { returnUrl = ReturnUrl }));
            return Challenge(propiedades, proveedor);
        }

        private async Task Preparar()
        {
            var contexto = await interaccion.GetAuthorizationContextAsync(ReturnUrl);
            // A ReturnUrl that is not a known authorization request yields a null context, and
            // local login then stays allowed.
            LoginLocal = contexto?.Client?.EnableLocalLogin ?? true;
            Externos = (await signInManager.GetExternalAuthenticationSchemesAsync()).ToList();
        }
    }
}
