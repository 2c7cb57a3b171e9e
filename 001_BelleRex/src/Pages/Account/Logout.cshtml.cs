using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Open.IdentityServer.Services;
using PribeBex.Srv.Models.Identity;

namespace BelleRex.Pages.Account
{
    [AllowAnonymous]
    public class LogoutModel(SignInManager<ApplicationUser> signInManager, IIdentityServerInteractionService interaction) : PageModel
    {
        /// <summary>
        /// A sign-out started by a client (logoutId) goes back to the post-logout URI it named,
        /// which IdentityServer has checked against the client's registered ones.
        /// </summary>
        public async Task<IActionResult> OnGetAsync(string logoutId)
        {
            await signInManager.SignOutAsync();
            var postLogoutRedirectUri = logoutId == null ? null : (await interaction.GetLogoutContextAsync(logoutId))?.PostLogoutRedirectUri;
            return string.IsNullOrEmpty(postLogoutRedirectUri) ? RedirectToPage("/Account/Login") : Redirect(postLogoutRedirectUri);
        }
    }
}
