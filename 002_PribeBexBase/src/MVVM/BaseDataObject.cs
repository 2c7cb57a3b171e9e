/*
 * Persistable data objects. The generic base holds the key, creation and update times, a version
 * string, a read-only flag reached through a get/set method pair, and a Dirty flag that is hidden
 * from generated forms and from JSON. The string-keyed subclass gives every new instance a fresh
 * GUID as its Id.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PribeBex.Base.MVVM;

public class BaseDataObject : BaseDataObject<string>
{
    public BaseDataObject()
    {
        this.Id = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Because the constructor assigns a GUID, this is true unless Id is later set to null, empty
    /// or whitespace.
    /// </summary>
    public override bool EstaEnDB() => !string.IsNullOrWhiteSpace(this.Id);
}

public class BaseDataObject<TClave> : ObservableValidator
{
    private bool _esSoloLectura = false;
    public virtual bool EstaEnDB() => this.Id is not null;

    public TClave Id { get; set; }
    public DateTimeOffset CreatedAt { get; set; }

    public DateTimeOffset UpdatedAt { get; set; }

    public string AzureVersion { get; set; }

    public virtual string Titulo() => string.Empty;

    public void SetEsSoloLectura(bool value)
    {
        _esSoloLectura = value;
    }

    public bool GetEsSoloLectura()
    {
        return _esSoloLectura;
    }

    [Display(AutoGenerateField = false)]
    [JsonIgnore]
    public bool Dirty { get; set; } = true;
}
