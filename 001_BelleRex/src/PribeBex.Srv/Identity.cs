using System.Security.Claims;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Options;

namespace PribeBex.Srv.Models.Identity
{
    public class ApplicationUser : IdentityUser<Guid>
    {
    }

    public class ApplicationRole : IdentityRole<Guid>
    {
        public ApplicationRole() { }

        public ApplicationRole(string roleName) : base(roleName) { }
    }

    /// <summary>
    /// The signed-in principal: the user's id and name, its roles (so [Authorize(Roles)] and
    /// IsInRole hold) and its stored claims (name, given_name, family_name, email...).
    /// </summary>
    public class AppClaimsPrincipalFactory(UserManager<ApplicationUser> userManager, IOptions<IdentityOptions> options)
        : UserClaimsPrincipalFactory<ApplicationUser>(userManager, options)
    {
        protected override async Task<ClaimsIdentity> GenerateClaimsAsync(ApplicationUser user)
        {
            var identidad = await base.GenerateClaimsAsync(user);
            foreach (var rol in await UserManager.GetRolesAsync(user))
                identidad.AddClaim(new Claim(Options.ClaimsIdentity.RoleClaimType, rol));
            if (!string.IsNullOrEmpty(user.Email) && !identidad.HasClaim(c => c.Type == "email"))
                identidad.AddClaim(new Claim("email", user.Email));
            return identidad;
        }
    }
}
