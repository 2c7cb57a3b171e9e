/*
 * Composite format strings for amounts, 12-hour times and legal-document dates.
 */
namespace PribeBex.Base.Utils;

public class FormatosInvariantes
{
    public const string MONEDA = "{0:N2}";
    public const string HORA = "{0:h:mm tt}";
    public const string FECHA_DOCUMENTO_LEGAL = "{0:d \\d\\e MMMM \\d\\e yyyy}";
}
