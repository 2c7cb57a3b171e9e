/*
 * Shows the error page for an identity-server error id. The constructor stores the interaction
 * service and the host environment, and OnGet asks the service for the error context and puts it
 * on View for the page to render.
 */
using Open.IdentityServer.Models;
using Open.IdentityServer.Services;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Open.IdentityServer.Stores;
using Microsoft.Extensions.Hosting;
using Microsoft.AspNetCore.Hosting;

namespace BelleRex.Pages.Error
{
    [AllowAnonymous]
    [ServiceFilter(typeof(SecurityHeadersAttribute))]
    public class Index : PageModel
    {
        private readonly IIdentityServerInteractionService _interaction;
        private readonly IWebHostEnvironment _environment;

        public ViewModel View { get; set; } = new ViewModel();

        public Index(IIdentityServerInteractionService interaction,
            IWebHostEnvironment environment)
        {
            _interaction = interaction;
            _environment = environment;
        }

        public async Task OnGet(string errorId)
        {
            var message = await _interaction.GetErrorContextAsync(errorId);
            if (message != null)
            {
                View.Error = message;

                // View.Error holds the same object as message, so clearing the description after
                // the assignment still hides it from the page outside development.
                if (!_environment.IsDevelopment())
                {
                    // only show in development
                    message.ErrorDescription = null;
                }
            }
        }
    }
}
