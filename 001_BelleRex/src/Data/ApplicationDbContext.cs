/*
 * Entity Framework Core context holding the ASP.NET Core Identity tables, with users and roles
 * keyed by Guid.
 */
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using PribeBex.Srv.Models.Identity;

namespace BelleRex.Data
{
    public class ApplicationDbContext(DbContextOptions<ApplicationDbContext> options)
        : IdentityDbContext<ApplicationUser, ApplicationRole, Guid>(options)
    {
    }
}
