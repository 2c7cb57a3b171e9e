/*
 * Conditional required check: the decorated property fails when it is null while a sibling decimal
 * property, named in the constructor, holds more than zero.
 */
using System.ComponentModel.DataAnnotations;

namespace PribeBex.Base.Shared.Validadores
{
    public class RequeridoSiTieneMontoPositivo : ValidationAttribute
    {
        private string _nombreCampoMonto;

        public RequeridoSiTieneMontoPositivo(string nombreCampoMonto) : base()
        {
            this._nombreCampoMonto = nombreCampoMonto;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
            {
                var objeto = validationContext.ObjectInstance;
                var tipoObjeto = objeto.GetType();

                // The name must match a public property of the validated object; a nullable
                // decimal with a value boxes as decimal and is checked too.
                var valorCampo = tipoObjeto.GetProperty(this._nombreCampoMonto).GetValue(validationContext.ObjectInstance);
                
                if (valorCampo is decimal monto)
                {
                    if (monto > 0)
                    {
                        return new ValidationResult(this.ErrorMessageString);
                    }
                }
            }

            return ValidationResult.Success;
        }
    }
}
