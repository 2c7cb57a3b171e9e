using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using PribeBex.Srv.Models.Identity;

namespace BelleRex.Pages.Account
{
    [AllowAnonymous]
    public class LogoutModel(SignInManager<ApplicationUser> signInManager) : PageModel
    {
        public async Task<IActionResult> OnGetAsync()
        {
            await signInManager.SignOutAsync();
            return RedirectToPage("/Account/Login");
        }
    }
}
