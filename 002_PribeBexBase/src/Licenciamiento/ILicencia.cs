using System.Threading.Tasks;

namespace PribeBex.Base.Licenciamiento;

/// <summary>
/// ClaveA is entered by the user, ClaveB is derived from registration data, and ClaveC is used only
/// for manual activation.
/// </summary>
public interface ILicencia
{
    string ClaveA { get; set; }

    /// <summary>
    /// Esta property identifica la calve B de la licencia. Que se calcula con los datos de Registro del Sistema. Esta property esta redundada con el campo ClavB en el Registro de licencia
    /// por factores de seguridad se recomienda no utilizar el campo Registro.ClaveB sino esta otra property.
    /// </summary>
    string ClaveB { get; }

    string RutaClaveB { get; }

    ResultadoActivacion ActivarInternet();
    Task<ResultadoActivacion> ActivarInternetAsync();
    bool ActivarManual(string ClaveC);
    /// <summary>
    /// Implementations decide how this differs from LicenciaOk.
    /// </summary>
    bool VerificarLicenciaOk();
    bool ClaveAOk(string ClaveA);
    void Guardar();
    bool LicenciaOk();
}
