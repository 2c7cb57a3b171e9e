/*
 * Creates and maintains Identity users and roles: it seeds the fixed roles and the first admin,
 * registers users with name claims and roles, and edits names, passwords and roles. The editing
 * methods find the user by user name, taken from the model's Id. They report problems as a failed
 * IdentityResult instead of throwing. In multi-step methods each step runs only after the previous
 * one succeeded, and the first failure is returned while earlier steps stay in place.
 */
using System.Security.Claims;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Identity;
using PribeBex.Base.Shared;
using PribeBex.Srv.Models.Paginas.Usuarios;
using Serilog;

namespace PribeBex.Srv.Models.Identity
{
    public static class UsuariosHelper
    {
        /// <summary>
        /// CrearRoles makes sure these role names exist. It must run before RegistrarUsuarioAdmin,
        /// whose AddToRoleAsync needs the admin role.
        /// </summary>
        public static readonly string[] Roles = [Constantes.ROLE_ADMIN, Constantes.ROLE_DIST, Constantes.ROLE_TECNICO];

        /// <summary>Creates the roles that are missing; it completes before returning.</summary>
        public static void CrearRoles(RoleManager<ApplicationRole> roleManager)
        {
            // Existing roles are skipped, so repeated runs create nothing new. Each async call is
            // blocked on.
            foreach (var rol in Roles)
                if (!roleManager.RoleExistsAsync(rol).GetAwaiter().GetResult())
                    roleManager.CreateAsync(new ApplicationRole(rol)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Registers the admin once (user name = e-mail) in role admin, with a generated password
        /// written once to the log for the operator.
        /// </summary>
        public static async Task RegistrarUsuarioAdmin(UserManager<ApplicationUser> userManager, string email)
        {
            // An existing user with that name ends the method, so a password is generated and
            // logged only on the first run.
            if (await userManager.FindByNameAsync(email) != null) return;

            var contrasena = GenerarContrasena();
            var admin = new ApplicationUser { UserName = email, Email = email, EmailConfirmed = true };
            var resultado = await userManager.CreateAsync(admin, contrasena);
            if (resultado.Succeeded)
            {
                await userManager.AddToRoleAsync(admin, Constantes.ROLE_ADMIN);
                Log.Warning("Usuario administrador {Usuario} creado con la contraseña {Contrasena}: cámbiela al entrar.", email, contrasena);
            }
            else
            {
                // On failure the Identity error descriptions are joined with semicolons into one
                // log entry, and no role is added.
                Log.Error("No se pudo crear el usuario administrador {Usuario}: {Errores}", email, string.Join("; ", resultado.Errors.Select(e => e.Description)));
            }
        }

        /// <summary>
        /// Creates the user with its names and roles; with generarContraseña the password is
        /// generated and left in the model's Contrasena for the admin to hand on.
        /// </summary>
        public static async Task<IdentityResult> RegistrarUsuario(UserManager<ApplicationUser> userManager, NuevoUsuarioInputModel modelo, bool generarContraseña)
        {
            // Roles are checked before anything is created, so a duplicate role list leaves no
            // user behind. An empty list is allowed here.
            var roles = RolesIndicados(modelo.Roles);
            var error = ErrorRoles(roles, permitirVacios: true);
            if (error != null) return error;

            // A generated password is written back into the model so the caller can show it. A
            // null password is passed on as an empty string to the password validators.
            if (generarContraseña) modelo.Contrasena = GenerarContrasena();
            var usuario = new ApplicationUser { UserName = modelo.Email, Email = modelo.Email };
            var resultado = await userManager.CreateAsync(usuario, modelo.Contrasena ?? "");
            if (!resultado.Succeeded) return resultado;

            resultado = await userManager.AddClaimsAsync(usuario, Nombres(modelo.Nombre, modelo.Apellido));
            // Roles are added only when the claims succeeded and at least one role was given;
            // otherwise the claims result is returned.
            return resultado.Succeeded && roles.Count > 0 ? await userManager.AddToRolesAsync(usuario, roles) : resultado;
        }

        /// <summary>Replaces the user's name, given_name and family_name claims.</summary>
        public static async Task<IdentityResult> EditarDatosPersonalesAsync(UserManager<ApplicationUser> userManager, UsuarioInputModel modelo)
        {
            var usuario = await userManager.FindByNameAsync(modelo.Id ?? "");
            if (usuario == null) return UsuarioNoEncontrado();

            // Only the name, given_name and family_name claims are replaced, and other claims
            // stay. If both new names are blank, the old claims are removed and none are added.
            var anteriores = (await userManager.GetClaimsAsync(usuario)).Where(c => c.Type is "name" or "given_name" or "family_name").ToList();
            var resultado = await userManager.RemoveClaimsAsync(usuario, anteriores);
            return resultado.Succeeded ? await userManager.AddClaimsAsync(usuario, Nombres(modelo.Nombre, modelo.Apellido)) : resultado;
        }

        /// <summary>Sets a new password: the typed one, or a generated one left in the model's Contrasena.</summary>
        public static async Task<IdentityResult> RestablecerContrasenaUsuarioAsync(UserManager<ApplicationUser> userManager, UsuarioInputModel modelo, bool generarContraseña)
        {
            var usuario = await userManager.FindByNameAsync(modelo.Id ?? "");
            if (usuario == null) return UsuarioNoEncontrado();

            if (generarContraseña) modelo.Contrasena = GenerarContrasena();
            // A reset token is generated and used at once, so the current password is not needed.
            // The new password still goes through the validators.
            var token = await userManager.GeneratePasswordResetTokenAsync(usuario);
            return await userManager.ResetPasswordAsync(usuario, token, modelo.Contrasena ?? "");
        }

        /// <summary>Sets exactly the roles of the model; duplicate or empty roles are refused.</summary>
        public static async Task<IdentityResult> EditarRolesAsync(UserManager<ApplicationUser> userManager, UsuarioInputModel modelo)
        {
            var roles = RolesIndicados(modelo.Roles);
            var error = ErrorRoles(roles, permitirVacios: false);
            if (error != null) return error;

            var usuario = await userManager.FindByNameAsync(modelo.Id ?? "");
            if (usuario == null) return UsuarioNoEncontrado();

            var actuales = await userManager.GetRolesAsync(usuario);
            // Only the difference is applied. Example: current roles A and B with requested B and
            // C remove A, add C and leave B untouched.
            var resultado = await userManager.RemoveFromRolesAsync(usuario, actuales.Except(roles));
            return resultado.Succeeded ? await userManager.AddToRolesAsync(usuario, roles.Except(actuales)) : resultado;
        }

        private static List<string> RolesIndicados(List<string> roles) => (roles ?? []).Where(r => !string.IsNullOrWhiteSpace(r)).ToList();

        private static IdentityResult ErrorRoles(List<string> roles, bool permitirVacios)
        {
            // Duplicates are found by comparing counts with case-sensitive string equality. For
            // example, ["x", "x"] gives 2 against 1 distinct and fails.
            if (roles.Count != roles.Distinct().Count())
                return IdentityResult.Failed(new IdentityError { Description = PribeBex.Base.Shared.Texto.ValidacionModelosRolesDuplicados });
            if (!permitirVacios && roles.Count == 0)
                return IdentityResult.Failed(new IdentityError { Description = PribeBex.Base.Shared.Texto.ValidacionModelosRolesVacios });
            return null;
        }

        private static IdentityResult UsuarioNoEncontrado() =>
            IdentityResult.Failed(new IdentityError { Description = PribeBex.Base.Shared.Texto.ValidacionModelosUsuarioRequerido });

        private static IEnumerable<Claim> Nombres(string nombre, string apellido)
        {
            // Example: nombre " Ana" and apellido null give " Ana ", trimmed to "Ana", so only the
            // name and given_name claims are produced. If both are blank, no claims are produced.
            var completo = $"{nombre} {apellido}".Trim();
            if (!string.IsNullOrWhiteSpace(completo)) yield return new Claim("name", completo);
            if (!string.IsNullOrWhiteSpace(nombre)) yield return new Claim("given_name", nombre.Trim());
            if (!string.IsNullOrWhiteSpace(apellido)) yield return new Claim("family_name", apellido.Trim());
        }

        /// <summary>
        /// RandomNumberGenerator picks each of twelve characters uniformly from letters and digits,
        /// leaving out l, o, I, O, 0 and 1.
        /// </summary>
        private static string GenerarContrasena() => RandomNumberGenerator.GetString("abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789", 12);
    }
}
