/*
 * Provides generic id-and-name base models. The string-id ModelBaseNombre adds value equality by
 * Id, and the int, nullable-int and bool? variants only fix the id type.
 */
using System;

namespace PribeBex.Prime.Models
{
    public class ModelBase<TId>
    {
        public TId Id { get; set; }

        /// <summary>
        /// Una sugerencia.
        /// </summary>
        public virtual String Sugestion { get; set; }

        /// <summary>
        /// Establece si el objeto cuenta con código válido.
        /// </summary>
        public bool CodigoValido => Id != null;
    }

    public class ModelBaseNombre<TId> : ModelBase<TId>
    {
        public string Nombre { get; set; }

        public override string ToString()
        {
            // With no name, shows just the id, e.g. "7"; otherwise it shows "7: Caja".
            return Nombre == null ? $"{Id}" : $"{Id}: {Nombre}";
        }
    }

    public class ModelBase
        : ModelBase<String>
    {
    }

    public class ModelBaseNombre
        : ModelBaseNombre<String>, IEquatable<ModelBaseNombre>
    {
        /// <summary>
        /// Instances with the same Id are equal whatever their Nombre. Because string == compares
        /// by value, two null Ids also count as equal.
        /// </summary>
        public bool Equals(ModelBaseNombre other)
        {
            if (other == null)
            {
                return false;
            }
            else if (this == other)
            {
                return true;
            }
            else
            {
                return this.Id == other.Id;
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ModelBaseNombre);
        }

        public override int GetHashCode()
        {
            // Hashes only Id, so instances that Equals matches share a hash.
            return HashCode.Combine(Id);
        }

		public ModelBaseNombre() : base() { }

		/// <summary>
		/// Sets Id and Nombre directly, the same fields that Equals and ToString read.
		/// </summary>
		public ModelBaseNombre(string id, string nombre) : base()
		{
			Id = id;
			Nombre = nombre;
        }
    }

    public class ModelBaseNombreInt
        : ModelBaseNombre<int>
    {
    }

    public class ModelBaseNombreIntNullable
       : ModelBaseNombre<int?>
    {
    }

    public class ModelBaseTriState
        : ModelBaseNombre<bool?>
    {
    }

    public class ModelBaseInt
        : ModelBase<int>
    {
    }
}
