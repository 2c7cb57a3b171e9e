using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace BelleRex.Pages.Account
{
    /// <summary>
    /// Where a signed-in user without the role a page asks for is sent.
    /// </summary>
    [AllowAnonymous]
    public class AccessDeniedModel : PageModel
    {
    }
}
