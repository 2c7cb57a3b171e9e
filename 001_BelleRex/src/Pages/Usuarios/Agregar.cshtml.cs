/*
 * Admin-only page that creates a user account from a bound form. The constructor starts View as an
 * empty NuevoUsuarioInputModel, and on POST model binding fills it.
 * UsuariosHelper.RegistrarUsuario then registers the user, and RedirigirSegunIdentityResult from
 * the base page turns the IdentityResult into a redirect that carries the confirmation text and
 * the email. The Credenciales options decide whether a password is generated.
 */
using BelleRex.Data;
using PribeBex.Srv.Models;
using PribeBex.Srv.Models.Identity;
using PribeBex.Srv.Models.Paginas;
using PribeBex.Srv.Models.Paginas.Usuarios;
using PribeBex.Srv.Res;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Options;
using Serilog;
using System.Security.Claims;
using System.Threading.Tasks;

namespace BelleRex.Pages.Usuarios
{
    [Authorize(Roles = "admin")]
    public class Agregar : PaginaModel
    {
        private readonly UserManager<ApplicationUser> _userManager;
        private readonly SignInManager<ApplicationUser> _signInManager;
        private readonly ApplicationDbContext _applicationDbContext;
        private readonly IOptions<Credenciales> _credenciales;

        public Agregar(UserManager<ApplicationUser> userManager,
            SignInManager<ApplicationUser> signInManager,
            ApplicationDbContext applicationDbContext,
            IOptions<Credenciales> credenciales)
        {
            _userManager = userManager;
            _signInManager = signInManager;
            _applicationDbContext = applicationDbContext;
            _credenciales = credenciales;
            View = new NuevoUsuarioInputModel();
        }

        [BindProperty]
        public NuevoUsuarioInputModel View { get; set; }

        public async Task<IActionResult> OnPostNuevoUsuarioAsync()
        {

            // When View is null nothing is registered and the page reloads through GET.
            if (View != null)
            {
                // Generation is on unless TieneGmail is true: missing options (Value null) or
                // TieneGmail false both give true.
                bool generarContraseña = !(_credenciales.Value?.TieneGmail ?? false);
                var result = await UsuariosHelper.RegistrarUsuario(_userManager, View, generarContraseña);
                // The generated password reaches the admin on the page that follows.
                if (generarContraseña && result.Succeeded) TempData["ContrasenaGenerada"] = View.Contrasena;
                // This runs whether or not registration succeeded; the result decides which
                // redirect follows.
                return RedirigirSegunIdentityResult(result, View.Email, Texto.AlertInfoUsuarioCreadoOk, null, null, null, View.Email);
            }
            else
            {
                return RedirectToPage();
            }

        }
    }
}
