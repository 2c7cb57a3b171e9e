/*
 * Contract for objects owning a field list they initialize, verify and clear.
 */
namespace PribeBex.Base.Modelos.Fichas.Campos;

public interface IManejaListadoFichaCampos
{
    ListadoFichaCampos Campos { get; }
    void InicializarCampos();
    bool Verificar(bool paraBorrador = false);
    void Limpiar();
}
