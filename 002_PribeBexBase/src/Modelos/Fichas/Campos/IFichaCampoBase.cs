/*
 * Contract for one form field: its name, label, dirty and validation state, visibility, and an
 * untyped value. TipoValor reports the runtime type behind SetValor and GetValor.
 */
using System;

namespace PribeBex.Base.Modelos.Fichas.Campos;

public interface IFichaCampoBase
{
    String Nombre { get; set; }
    bool EstaDirty { get; set; }
    String TextoErrorValidacion { get; set; }
    String TituloEtiqueta { get; set; }
    bool AplicaComoParametro { get; set; }
    Type TipoValor { get; }
    String CategoriaListadoBusqueda { get; set; }
    bool Ocultable { get; set; }
    bool Oculto { get; set; }

    void Limpiar();
    bool Valido();
    void SetValor(object value);
    object GetValor();
    /// <summary>
    /// Extendido selects a longer text form of the value, and defaults to true.
    /// </summary>
    string GetValorString(bool extendido = true);
}
