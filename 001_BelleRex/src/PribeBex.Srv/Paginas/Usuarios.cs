/*
 * View models for the user administration pages. They cover a listing with its search parameters
 * and rows, the selected user loaded from Identity, and the input for creating a user.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Identity;
using PribeBex.Srv.Models.Identity;

namespace PribeBex.Srv.Models.Paginas.Usuarios
{
    public class ListadoUsuariosModel
    {
        public ParametrosBusquedaListado ParametrosBusquedaListado { get; set; }
        public List<UsuariosRenglon> Elementos { get; set; }
        public UsuarioInputModel ElementoSeleccionado { get; set; }
    }

    public class UsuariosRenglon
    {
        public string UserName { get; set; }
        public bool EmailVerificado { get; set; }
        public List<string> Roles { get; set; }
        public string NombreCompleto { get; set; }
    }

    /// <summary>The selected user, identified by its user name.</summary>
    public class UsuarioInputModel
    {
        public UsuarioInputModel() { }

        /// <summary>
        /// Loads the user by user name, blocking on each Identity call. When no user matches, every
        /// property keeps its default and Roles stays an empty list.
        /// </summary>
        public UsuarioInputModel(string id, UserManager<ApplicationUser> userManager)
        {
            var usuario = userManager.FindByNameAsync(id).GetAwaiter().GetResult();
            if (usuario == null) return;
            var claims = userManager.GetClaimsAsync(usuario).GetAwaiter().GetResult();
            // Id holds the user name, not the Guid key, matching how UsuariosHelper finds users
            // with FindByNameAsync.
            Id = usuario.UserName;
            Email = usuario.Email;
            // The names are read back from the given_name and family_name claims that
            // UsuariosHelper writes; a missing claim leaves the property null.
            Nombre = claims.FirstOrDefault(c => c.Type == "given_name")?.Value;
            Apellido = claims.FirstOrDefault(c => c.Type == "family_name")?.Value;
            Roles = userManager.GetRolesAsync(usuario).GetAwaiter().GetResult().ToList();
        }

        public string Id { get; set; }
        public string Email { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string Contrasena { get; set; }
        public List<string> Roles { get; set; } = [];
    }

    public class NuevoUsuarioInputModel
    {
        [Required, EmailAddress]
        public string Email { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string Contrasena { get; set; }
        public List<string> Roles { get; set; } = [];
    }
}
