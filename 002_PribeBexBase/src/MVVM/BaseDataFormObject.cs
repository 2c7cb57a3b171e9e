/*
 * Base for form-bound data objects. EsValido runs every DataAnnotations attribute against a
 * context that is built once. ActualizarCampo is the setter helper: when a value really changes,
 * it also raises a change notice for EsValido so that bindings re-read it. PrepararAntesDeValidar
 * is an overridable hook that approves by default.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PribeBex.Base.MVVM;

public partial class BaseDataFormObject : BaseDataObject
{
    public const string GrupoAvanzado = "Avanzado";
    public const string GrupoGeneral = "General";

    /// <summary>
    /// Checks every validation attribute of every property (ranges and lengths too). Without a
    /// results list, the individual errors are discarded.
    /// </summary>
    [Display]
    public virtual bool EsValido => Validator.TryValidateObject(this, this.ContextoValidacion, null, true);

    [ObservableProperty]
    private string subTituloDataForm;

    [ObservableProperty]
    private string tituloDataForm;

    private ValidationContext contexto;

    /// <summary>
    /// Created on first read and then reused, so every EsValido call validates against the same
    /// context object.
    /// </summary>
    private ValidationContext ContextoValidacion =>
        contexto ??= new ValidationContext(this);

    protected bool ActualizarCampo<T>(ref T field, T newValue, [CallerMemberName] string? propertyName = null)
    {
        var changed = this.SetProperty(ref field, newValue, propertyName);

        if (changed)
        {
            // Raised only when SetProperty reports a real change, so setting an equal value leaves
            // EsValido's notice silent.
            this.OnPropertyChanged("EsValido");
        }

        return changed;
    }

    public virtual bool PrepararAntesDeValidar() => true;
}
