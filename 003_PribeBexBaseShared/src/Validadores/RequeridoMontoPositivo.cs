/*
 * Validation attribute that accepts only a decimal above zero; unlike RequeridoMontoNoNegativo, a
 * zero amount fails here, with a message that names the field.
 */
using System.ComponentModel.DataAnnotations;

namespace PribeBex.Base.Shared.Validadores
{
    public class RequeridoMontoPositivo : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            // Non-decimal values, null included, pass; a nullable decimal with a value arrives
            // boxed as decimal and is checked.
            if (value is decimal monto)
            {
                return monto > 0;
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
                var mensajeError = string.Format(Texto.ValidacionModelosMontoPositivo, validationContext.DisplayName);
                return new ValidationResult(mensajeError);
            }
            else
                return ValidationResult.Success;
        }

    }
}
