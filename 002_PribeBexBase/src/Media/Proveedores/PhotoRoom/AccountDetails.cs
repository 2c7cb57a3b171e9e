/*
 * Account response shape; MediaFactory reads its credits to decide whether to upload.
 */
namespace PribeBex.Base.Media.Proveedores.PhotoRoom;

public class AccountDetails
{
    public Credits Credits { get; set; }
}
