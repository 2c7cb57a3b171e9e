/*
 * Describes a currency with its symbol, decimal precision and display order, and formats amounts
 * in it. Setting EsCripto picks 8 or 2 decimals and recomputes the input step, and both
 * constructors go through that setter so the step is never left unset. A lazily built static list
 * holds the known currencies, and GetMonedaModel looks one up by code, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PribeBex.Prime.Models
{
    public class MonedaModel
        : ModelBaseNombre
    {
        public MonedaModel() : base()
        {
            EsCripto = false;
        }

        /// <summary>
        /// Takes only the symbol and the crypto flag; Id, Nombre, Prefijo and Importancia come from
        /// object initializers, as in ListaMonedas.
        /// </summary>
        public MonedaModel(bool esCripto, string simbolo) : base()
        {
            Simbolo = simbolo;
            EsCripto = esCripto;
        }

        public String Simbolo { get; set; }

        public bool Prefijo { get; set; }

        private bool _esCripto;

        /// <summary>
        /// The setter keeps _stepMonto in step with the precision; it is the only place the step is
        /// assigned.
        /// </summary>
        public bool EsCripto
        {
            get { return _esCripto; }
            set
            {
                _esCripto = value;
                _stepMonto = Step();
            }
        }

        public int Importancia { get; set; }

        public int DigitosDecimales
        {
            get
            { return EsCripto ? 8 : 2; }
        }

        /// <summary>
        /// Builds a composite format string, where doubled braces become literal braces. With the
        /// symbol it gives "USD $ {0:N2}", or "BTC {0:N8}" when the symbol equals Id. Without the
        /// symbol it gives just "{0:N2}".
        /// </summary>
        private string FormatoMonto(bool conSimbolo)
        {
            string simboloDelantero = conSimbolo ? (Simbolo == Id ? Id : Id + " " + Simbolo) : null;
            return conSimbolo ? $"{simboloDelantero} {{0:N{DigitosDecimales}}}" : $"{{0:N{DigitosDecimales}}}";
        }

        /// <summary>
        /// Joins "0.", DigitosDecimales minus one zeros and "1": 2 decimals give 0.01 and 8 give
        /// 0.00000001. Invariant culture keeps the dot as the separator whatever the current
        /// culture.
        /// </summary>
        private decimal Step()
        {
            string ceros = new String('0', DigitosDecimales - 1);
            return decimal.Parse("0." + ceros + "1", CultureInfo.InvariantCulture);
        }

        private decimal? _stepMonto;

        /// <summary>
        /// Respecto al monto ingresado por el usuario, este cambio se debe mostarr cuando el usuario sube el monto.
        /// </summary>
        public decimal? StepMonto => _stepMonto;

        /// <summary>
        /// Formatea el monto en la moneda que lo contiene, mostrando la cantidad con diviosores y decimales como corresponda.
        /// </summary>
        /// <param name="valor">Monto a formatear.</param>
        /// <param name="conSimbolo">Indica si se antepone el código y el símbolo de la moneda.</param>
        public string MontoFormateado(decimal? valor, bool conSimbolo) => valor == null ? null : string.Format(FormatoMonto(conSimbolo), valor);
		/// <summary>
		/// Stays null until the first ListaMonedas call. After that the same list instance is
		/// returned every time, so changes a caller makes to it are seen by all later callers.
		/// </summary>
		private static List<MonedaModel> _listaMonedas;

		/// <summary>
		/// Importancia rises from 19 to 110 in list order. Each Nombre is read from Texto once,
		/// when the list is first built.
		/// </summary>
		public static List<MonedaModel> ListaMonedas() => _listaMonedas ??= 
													[
													new(false, "$")
														{
															Importancia = 19,
															Id = "USD",
															Nombre = Texto.MonedaUsdTitulo,
															Prefijo = true
														},
													new(false, "€")
														 {
															Importancia = 20,
															Id = "EUR",
															Nombre = Texto.MonedaEurTitulo,
															Prefijo = true
														 },
													new(true, "BTC")
														{
															Importancia = 30,
															Id = "BTC",
															Nombre = Texto.MonedaBtcTitulo,
															Prefijo = true
														},
													new(false, "¥")
														{
															Importancia = 40,
															Id = "CNY",
															Nombre = Texto.MonedaCnyTitulo,
															Prefijo = true
														},
													new(false, "$")
														{
															Importancia = 50,
															Id = "COP",
															Nombre = Texto.MonedaCopTitulo,
															Prefijo = true
														},
													new(false, "S/")
														{
															Importancia = 60,
															Id = "PEN",
															Nombre = Texto.MonedaPenTitulo,
															Prefijo = true
														},
													new(false, "B/.") 
														{
															Importancia = 70,
															Id = "PAB",
															Nombre = Texto.MonedaPabTitulo,
															Prefijo = true
														},
													new(false, "RD$")
														{
															Importancia = 80,
															Id = "DOP",
															Nombre = Texto.MonedaDopTitulo,
															Prefijo = true
														},
													new(false, "$")
														{
															Importancia = 90,
															Id = "MXN",
															Nombre = Texto.MonedaMxnTitulo,
															Prefijo = true
														},
													new(true, "PTR")
														{
															Importancia = 100,
															Id = "PTR" ,
															Nombre = Texto.MonedaPtrTitulo,
															Prefijo = true
														},
													new(false, "Bs")
														{
															Importancia = 110,
															Id = "VES",
															Nombre = Texto.MonedaVesTitulo,
															Prefijo = true
														}
													];

		/// <summary>
		/// Returns null when no code matches, which includes a null id. Matching ignores case, so
		/// "usd" finds USD.
		/// </summary>
		public static MonedaModel GetMonedaModel(string id) => ListaMonedas().FirstOrDefault(m => string.Equals(m.Id, id, StringComparison.InvariantCultureIgnoreCase));
	}

}
