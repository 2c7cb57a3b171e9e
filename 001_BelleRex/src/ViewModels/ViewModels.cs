/*
 * Data holders for views: client details, identity and API scopes with their resources, a redirect
 * URL, and an error. The collections default to empty sequences, so a view can enumerate them
 * without null checks. ErrorViewModel wraps an error string in the IdentityServer ErrorMessage
 * type.
 */
using System.Collections.Generic;
using System.Linq;

using Open.IdentityServer;
using Open.IdentityServer.Models;

namespace BelleRex.ViewModels;

public class ViewModel
{
    public string? ClientName { get; set; }
    public string? ClientUrl { get; set; }
    public string? ClientLogoUrl { get; set; }
    public bool AllowRememberConsent { get; set; }

    public string? BindingMessage { get; set; }
    public IEnumerable<ScopeViewModel> IdentityScopes { get; set; } = Enumerable.Empty<ScopeViewModel>();
    public IEnumerable<ScopeViewModel> ApiScopes { get; set; } = Enumerable.Empty<ScopeViewModel>();
}

public class ScopeViewModel
{
    public string? Name { get; set; }
    public string? Value { get; set; }

    public string? DisplayName { get; set; }
    public string? Description { get; set; }
    public bool Emphasize { get; set; }
    public bool Required { get; set; }
    public bool Checked { get; set; }
    public IEnumerable<ResourceViewModel> Resources { get; set; } = Enumerable.Empty<ResourceViewModel>();
}

public class ResourceViewModel
{
    public string? Name { get; set; }
    public string? DisplayName { get; set; }
}

public class RedirectViewModel
{
    public string? RedirectUrl { get; set; }
}

public class ErrorViewModel
{
    public ErrorViewModel()
    {
    }

    public ErrorViewModel(string error)
    {
        // Only ErrorMessage.Error is filled from the string. The parameterless constructor leaves
        // Error null.
        Error = new ErrorMessage { Error = error };
    }

    public ErrorMessage? Error { get; set; }
}
