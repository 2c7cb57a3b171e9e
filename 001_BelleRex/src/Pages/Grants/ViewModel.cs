/*
 * Holds the grants to list; it starts empty, so views can enumerate it without a null check.
 */
namespace BelleRex.Pages.Grants
{
    using System.Collections.Generic;
    using System.Linq;

    public class ViewModel
    {
        public IEnumerable<GrantViewModel> Grants { get; set; } = Enumerable.Empty<GrantViewModel>();
    }
}
