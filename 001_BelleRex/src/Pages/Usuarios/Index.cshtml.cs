/*
 * Admin-only user list with per-user edit forms. OnGet builds a filtered, optionally paged list of
 * users with their roles and full name. When the search parameters carry an id, it also builds a
 * selected user and copies it into the bound UsuarioSeleccionado, so the edit forms post it back.
 * Each POST handler passes that bound user to a UsuariosHelper method for personal data, password
 * reset or roles, and RedirigirSegunIdentityResult picks the redirect from the IdentityResult. A
 * missing bound user just reloads the page.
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
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace BelleRex.Pages.Usuarios
{
    [Authorize(Roles = "admin")]
    public class Index : PaginaListadoModelString
    {
        private readonly UserManager<ApplicationUser> _userManager;

        public Index(UserManager<ApplicationUser> userManager)
        {
            _userManager = userManager;
        }

        [BindProperty]
        public UsuarioInputModel UsuarioSeleccionado { get; set; }

        public ListadoUsuariosModel View { get; set; }


        public async Task OnGet()
        {
            // This block only logs whether the database still places the current user in the admin
            // role. It changes nothing, and any failure is logged as a warning so the list is
            // still built.
            try
            {
                var currentUser = await _userManager.GetUserAsync(User);
                if (currentUser != null)
                {
                    var inRoleDb = await _userManager.IsInRoleAsync(currentUser, "admin");
                    Log.Information("OnGet Usuarios/Index - UserManager.IsInRoleAsync(db) for {UserId} = {InRoleDb}", currentUser.Id, inRoleDb);
                }
                else
                {
                    Log.Warning("OnGet Usuarios/Index - currentUser not found in DB for principal {Name}", User.Identity?.Name);
                }
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "OnGet Usuarios/Index - error checking role via UserManager: {Message}", ex.Message);
            }

            View = await BuildListadoUsuariosModel(GetParametrosBusquedaListado());
            // Copying the selection into the bound property pre-fills the edit forms; it stays
            // null when no id was requested.
            UsuarioSeleccionado = View.ElementoSeleccionado;
        }

        public async Task<IActionResult> OnPostEditarDatosPersonalesAsync()
        {
            if (UsuarioSeleccionado != null)
            {
                var result = await UsuariosHelper.EditarDatosPersonalesAsync(_userManager, UsuarioSeleccionado);
                return RedirigirSegunIdentityResult(result, UsuarioSeleccionado.Email, Texto.AlertInfoDatosPersonalesCambiadosOk, null, null, null,UsuarioSeleccionado.Email);
            }
            else
            {
                return RedirectToPage();
            }
        }

        public async Task<IActionResult> OnPostRestablecerContrasenaAsync()
        {
            if (UsuarioSeleccionado != null)
            {
                var result = await UsuariosHelper.RestablecerContrasenaUsuarioAsync(_userManager, UsuarioSeleccionado, false);
                return RedirigirSegunIdentityResult(result, UsuarioSeleccionado.Email, Texto.AlertInfoContrasenaCambiadaOk, null, null, null, UsuarioSeleccionado.Email);
            }
            else
            {
                return RedirectToPage();
            }
        }

        public async Task<IActionResult> OnPostEditarRolesAsync()
        {
            if (UsuarioSeleccionado != null)
            {
                var result = await UsuariosHelper.EditarRolesAsync(_userManager, UsuarioSeleccionado);
                return RedirigirSegunIdentityResult(result, UsuarioSeleccionado.Email, Texto.AlertInfoRolesCambiadosOk, null, null, null, UsuarioSeleccionado.Email);
            }
            else
            {
                return RedirectToPage();
            }
        }

        /// <summary>
        /// Builds the list from UserManager.Users by narrowing the query step by step before
        /// running it once.
        /// </summary>
        private async Task<ListadoUsuariosModel> BuildListadoUsuariosModel(ParametrosBusquedaListado parametros)
        {
            var usuariosModel = new ListadoUsuariosModel { ParametrosBusquedaListado = parametros };
            var query = _userManager.Users;

            if (usuariosModel.ParametrosBusquedaListado.TieneComienzaPor)
            {
                query = query.Where(u => u.UserName.StartsWith(usuariosModel.ParametrosBusquedaListado.ComienzaPor));
            }

            // Both filters act on UserName and combine with AND: with ComienzaPor "an" and
            // PalabraClave "dr", "andrea" matches but "diego" does not.
            if (usuariosModel.ParametrosBusquedaListado.TienePalabraClave)
            {
                query = query.Where(u => u.UserName.Contains(usuariosModel.ParametrosBusquedaListado.PalabraClave));
            }

            // Paging is applied last, so it pages the already filtered set, and
            // PaginacionHabilitada sees the filtered query.
            if (usuariosModel.ParametrosBusquedaListado.PaginacionHabilitada(query))
            {
                query = usuariosModel.ParametrosBusquedaListado.Paginacion.Aplicar(query);
            }

            usuariosModel.Elementos = new List<UsuariosRenglon>();

            // ToList runs the query once, and each listed user then costs two more UserManager
            // calls, for roles and claims, so a page of 20 users makes 40.
            foreach (var usuario in query.ToList())
            {
                var roles = await _userManager.GetRolesAsync(usuario);
                var nuevoUsuario = new UsuariosRenglon
                {
                    UserName = usuario.UserName,
                    EmailVerificado = usuario.EmailConfirmed,
                    Roles = roles.ToList()
                };

                var claims = await _userManager.GetClaimsAsync(usuario);
                // The full name is the first claim of type "name"; a user with no such claim gets
                // null.
                nuevoUsuario.NombreCompleto = claims.FirstOrDefault(c => c.Type == "name")?.Value;

                usuariosModel.Elementos.Add(nuevoUsuario);
            }

            if (parametros.TieneId) // Cuando se selecciona un usuario
            {
                // The selection is built from the id and UserManager, apart from the listed rows,
                // so it does not have to be on the current page.
                usuariosModel.ElementoSeleccionado = new UsuarioInputModel(parametros.Id, _userManager);
            }

            return usuariosModel;
        }
    }
}
