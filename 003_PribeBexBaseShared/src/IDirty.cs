/*
 * Contract for models that carry a nullable dirty flag, such as ListadoPaginadoModel.
 */
namespace PribeBex.Base.Shared
{
    public interface IDirty
    {
        public bool? Dirty { get; set; }
    }
}
