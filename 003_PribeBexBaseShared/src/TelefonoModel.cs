/*
 * Phone number split into name, country code, area code and number, with a helper that wraps a
 * single plain number.
 */
using System.Collections.Generic;

namespace PribeBex.Base.Shared
{
    public class TelefonoModel
    {
        public string Nombre { get; set; }
        public string CodigoPais { get; set; }
        public string CodigoArea { get; set; }
        public string Telefono { get; set; }

        /// <summary>
        /// Blank or null input yields null rather than an empty list; otherwise it returns one
        /// entry with only Telefono set.
        /// </summary>
        public static List<TelefonoModel> GetTelefonosModel(string telefonoSimple)
        {
            if (!string.IsNullOrWhiteSpace(telefonoSimple))
            {
                return new List<TelefonoModel>()
                {
                    new TelefonoModel() { Telefono=telefonoSimple }
                };
            }
            else
                return null;
        }

        public override string ToString()
        {
            return this.Telefono;
        }
    }
}
