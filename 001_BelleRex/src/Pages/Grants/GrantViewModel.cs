namespace BelleRex.Pages.Grants
{
    /// <summary>One grant of the grants page (no page lists grants yet).</summary>
    public class GrantViewModel
    {
    }
}
