namespace PribeBex.Base.Interfaces;

/// <summary>
/// CargadoOk tells whether the data load from the database succeeded.
/// </summary>
public interface IConsumeBaseDeDatos
{
    // ReSharper disable once PropertyNameIsVerb
    bool CargadoOk { get; set; }
}
