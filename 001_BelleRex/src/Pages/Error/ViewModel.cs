/*
 * Holds the error the error page renders; the string constructor wraps a bare code in a new
 * ErrorMessage.
 */
using Open.IdentityServer.Models;

namespace BelleRex.Pages.Error
{
    public class ViewModel
    {
        public ViewModel()
        {
        }

        public ViewModel(string error)
        {
            Error = new ErrorMessage { Error = error };
        }

        public ErrorMessage Error { get; set; }
    }
}
