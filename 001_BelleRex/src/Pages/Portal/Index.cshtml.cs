/*
 * Lists clients that define a third-party-initiated login URI as portal links. ClientRepository
 * builds one query on the configuration store, narrows it by an optional filter and projects each
 * client to a link, and the page calls it without a filter on GET.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Open.IdentityServer.EntityFramework.DbContexts;
using Open.IdentityServer.EntityFramework.Entities;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.EntityFrameworkCore;

namespace BelleRex.Pages.Portal
{
    public class ThirdPartyInitiatedLoginLink
    {
        public string LinkText { get; set; }
        public string InitiateLoginUri { get; set; }
    }

    public class ClientRepository
    {
        private readonly ConfigurationDbContext _context;

        public ClientRepository(ConfigurationDbContext context)
        {
            _context = context;
        }

        public async Task<IEnumerable<ThirdPartyInitiatedLoginLink>> GetClientsWithLoginUris(string filter = null)
        {
            // Clients without an initiate-login URI are left out, as there is nothing to link to.
            var clients = _context.Clients.Where(c => c.InitiateLoginUri != null);

            // A null, empty or whitespace filter keeps every such client; otherwise a client
            // matches when the text occurs in its id or its name.
            if (!string.IsNullOrWhiteSpace(filter))
            {
                clients = clients.Where(x => x.ClientId.Contains(filter) || x.ClientName.Contains(filter));
            }

            // A blank name falls back to the client id, so a client named "  " with id "app1"
            // shows as "app1".
            var links = clients.Select(c => new ThirdPartyInitiatedLoginLink
            {
                LinkText = string.IsNullOrWhiteSpace(c.ClientName) ? c.ClientId : c.ClientName,
                InitiateLoginUri = c.InitiateLoginUri
            });
            // The query runs here, once, and the links come back as an array.
            return await links.ToArrayAsync();
        }
    }

    public class Index : PageModel
    {
        private readonly ClientRepository _repository;

        public IEnumerable<ThirdPartyInitiatedLoginLink> Clients { get; private set; }

        public Index(ClientRepository repository)
        {
            _repository = repository;
        }

        public async Task OnGetAsync()
        {
            Clients = await _repository.GetClientsWithLoginUris();
            
        }
    }
}
