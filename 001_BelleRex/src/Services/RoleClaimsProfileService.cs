using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using PribeBex.Srv.Models.Identity;
using Microsoft.AspNetCore.Identity;
using Open.IdentityServer.Models;
using Open.IdentityServer.Services;

namespace BelleRex.Services;

public class RoleClaimsProfileService : IProfileService
{
    private readonly RoleManager<ApplicationRole> roleManager;
    private readonly UserManager<ApplicationUser> userManager;

    public RoleClaimsProfileService(UserManager<ApplicationUser> userMgr, RoleManager<ApplicationRole> roleMgr)
    {
        roleManager = roleMgr;
        userManager = userMgr;
    }

    /// <summary>
    /// Adds the user's roles under both the long ClaimTypes.Role type and the short "role" type,
    /// skipping any type and value pair that is already issued.
    /// </summary>
    public async Task GetProfileDataAsync(ProfileDataRequestContext context)
    {
        try
        {
            // Intentar obtener roles desde el UserManager y añadirlos tanto con el claim estándar
            // como con el claim corto 'role' (usado por los resource handlers cuando buscan 'role').
            var subjectId = context.Subject?.FindFirst("sub")?.Value;
            // Subjects without a subject id get no role claims. Roles are looked up by the subject
            // id (the user's id), not by the display name in the "name" claim.
            if (!string.IsNullOrEmpty(subjectId))
            {
                var user = await userManager.FindByIdAsync(subjectId);
                if (user is not null)
                {
                    var roles = await userManager.GetRolesAsync(user);
                    if (roles is not null)
                    {
                        foreach (var r in roles)
                        {
                            if (!context.IssuedClaims.Any(c => c.Type == ClaimTypes.Role && c.Value == r))
                            {
                                context.IssuedClaims.Add(new Claim(ClaimTypes.Role, r));
                            }

                            if (!context.IssuedClaims.Any(c => c.Type == "role" && c.Value == r))
                            {
                                context.IssuedClaims.Add(new Claim("role", r));
                            }
                        }
                    }
                }
            }
        }
        catch
        {
            // best-effort
        }

        // Mantener el comportamiento previo para peticiones explícitas de claim types
        var requestedClaimTypes = context.RequestedClaimTypes?.ToList();
        // Every requested claim type present on the subject is copied. This runs even when the
        // role lookup failed.
        if (requestedClaimTypes is not null && requestedClaimTypes.Any())
        {
            foreach (var type in requestedClaimTypes)
            {
                var claims = context.Subject?.FindAll(type)?.ToList();
                if (claims is not null && claims.Any())
                {
                    context.IssuedClaims.AddRange(claims);
                }
            }
        }
    }

    /// <summary>
    /// Leaves context.IsActive unchanged, so no user is marked inactive here.
    /// </summary>
    public Task IsActiveAsync(IsActiveContext context)
    {
        return Task.CompletedTask;
    }
}
