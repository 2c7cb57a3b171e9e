/*
 * Country model with no members beyond those inherited from ModelBaseNombre.
 */
using PribeBex.Prime.Models;

namespace PribeBex.Base.Shared
{
    public class PaisModel : ModelBaseNombre
    {
    }
}
