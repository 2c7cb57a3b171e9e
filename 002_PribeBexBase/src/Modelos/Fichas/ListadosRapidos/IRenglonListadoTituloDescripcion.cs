/*
 * Row shape with a title and a description for quick lists.
 */
namespace PribeBex.Base.Modelos.Fichas.ListadosRapidos
{
    public interface IRenglonListadoTituloDescripcion
    {
        string Titulo { get; set; }
        string Descripcion { get; set; }
    }
}
