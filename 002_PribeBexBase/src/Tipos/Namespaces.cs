/*
 * Holds the claim type URI for the database code claim.
 */
namespace PribeBex.Base.Tipos;

public static class Namespaces
{
    public const string NS_BELLEREX_CLAIMS_CODIGODB = "http://schemas.vendor.example/2018/identity/CodigoDB";
}
