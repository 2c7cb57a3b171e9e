/*
 * Credit counts from the account response; MediaFactory reads Available.
 */
namespace PribeBex.Base.Media.Proveedores.PhotoRoom;

public class Credits
{
    public int Available { get; set; }
    public int Subscription { get; set; }
}
