/*
 * Validation attribute that accepts a decimal of zero or more and reports a failure with a message
 * that names the field.
 */
using System.ComponentModel.DataAnnotations;

namespace PribeBex.Base.Shared.Validadores
{
    public class RequeridoMontoNoNegativo : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            // Anything that is not a decimal, null included, passes, so only the sign of a decimal
            // is checked.
            if (value is decimal monto)
            {
                return monto >= 0;
            }
            else
            {
                return true;
            }
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var esValido = this.IsValid(value);

            if (!esValido)
            {
                var mensajeError = string.Format(Texto.ValidacionMontoNoNegativoRequerido, validationContext.DisplayName);
                return new ValidationResult(mensajeError);
            }
            else
                return ValidationResult.Success;
        }
    }
}
