using System.Globalization;
using System.Runtime.CompilerServices;

namespace Tests;

// Formatted numbers and dates are compared as the invariant culture writes them.
static class Cultura
{
    [ModuleInitializer]
    internal static void Fijar()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
    }
}
