/*
 * Row models for search listings. The non-generic base keeps the key as an object in a protected
 * field. The generic subclass hides that property with one typed as T that reads and writes the
 * same field, so both views always share one value. Equality and hashing go by the key, ToString
 * joins the description and the key, and the column and display attributes set the order and
 * labels of generated columns.
 */
using PribeBex.Base.Fichas.ListadosRapidos.Claves;
using PribeBex.Base.Modelos.Res;
using CommunityToolkit.Mvvm.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PribeBex.Base.Fichas.ElementosBusqueda
{
    [Serializable]
    public class ElementoBase : ObservableObject
    {
        #region CampoVariableInterno
        /// <summary>
        /// Backing store for both ClavePrincipal properties.
        /// </summary>
        protected object? clavePrincipal;

        #endregion

        [Column(Order = 0)]
        [Display(AutoGenerateField = false)]
        public int Indice { get; set; }

        [Column(Order = 1)]
        [Display(Name = nameof(Texto.FichaEtiqCodigo), ResourceType = typeof(Texto))]
        public object? ClavePrincipal { get => clavePrincipal; set => clavePrincipal = value; }

        /// <summary>
        /// Null when the element is null or its key is not a ClaveBase.
        /// </summary>
        public static ClaveBase? GetClaveBase(ElementoBase? elementoBase) => elementoBase?.ClavePrincipal as ClaveBase;
    }
    public class ElementoBase<T> : ElementoBase
    {
        [Column(Order = 1)]
        [Display(Name = nameof(Texto.FichaEtiqCodigo), ResourceType = typeof(Texto))]
        public new virtual T? ClavePrincipal { get => (T?)clavePrincipal; set => clavePrincipal = value; }
        [Column(Order = 2)]
        [Display(Name = nameof(Texto.FichaEtiqDescripcion), ResourceType = typeof(Texto))]
        public virtual string? Descripcion { get; set; }

        /// <summary>
        /// Hidden from generated columns; it repeats ToString.
        /// </summary>
        [Display(AutoGenerateField = false)]
        public string CodigoDescripcion => ToString();

        #region Interfaces
        /// <summary>
        /// Hashes the key, as Equals compares keys; without a key the reference hash is used.
        /// </summary>
        public override int GetHashCode() => ClavePrincipal is null ? base.GetHashCode() : ClavePrincipal.GetHashCode();

        /// <summary>
        /// An element with a null key is equal only to itself.
        /// </summary>
        public override bool Equals(object? other) => ReferenceEquals(this, other) || ClavePrincipal is not null && other is ElementoBase<T> otro && otro.ClavePrincipal is not null && ClavePrincipal.Equals(otro.ClavePrincipal);

        /// <summary>
        /// Example: Descripcion "Caja" with key 5 gives "Caja (5)".
        /// </summary>
        public override string ToString() => $"{Descripcion} ({ClavePrincipal})";
        #endregion
    }
    public class ElementoBaseClaveString : ElementoBase<ClaveBaseString>
    {
        public ElementoBaseClaveString() : base()
        {
        }
    }





}
