/*
 * Numeric helpers for money: limiting a decimal's scale to four places, splitting it into an
 * integer and a count of decimals, writing amounts in Spanish words, banker's and step rounding,
 * approximate comparison, and parsing text with comma decimals or implied cents. The pieces chain
 * together: the currency limit uses banker's rounding, the split uses the limit, and Enletras uses
 * the recursive ToText with Apocope for forms such as VEINTIUN MIL. Encriptor reads its hex pairs
 * through HexStringToInt32.
 */
using System;
using System.Globalization;

namespace PribeBex.Base.Utils;

/// <summary>
/// Funciones relacionadas con numeros
/// </summary>
[System.Diagnostics.DebuggerStepThrough()]
public static class Numeros
{
    /// <summary>
    /// A million and 10^12, the long-scale billion used by the word conversion.
    /// </summary>
    private const int Millon = 1000000;
    private const long Billon = 1000000000000L;
    /// <summary>
    /// Máximo decimales que se utilizará en todo el sistema. Nota: Ahora si, a soportar 4 decimales!
    /// </summary>
    private const int MAXIMODECIMALESVBCURRENCY = 4;

    // Alinear estos numeros con Javascript.Base.Utils.Numeros
    public const string FORMATONUMEROCONTABILIDAD = "{0:#,##0.00;(#,##0.00);#}";
    /// <summary>
    /// Same pattern as the accounting format above: thousands and two decimals, negatives in
    /// parentheses, and the third section '#' prints zero as an empty string.
    /// </summary>
    public const string FORMATONUMEROCONTABILIDADBLANCO = "{0:#,##0.00;(#,##0.00);#}";
    /// <summary>
    /// Up to four decimals with no grouping and no trailing zeros, so 3.50 gives 3.5, with the
    /// current culture's decimal separator.
    /// </summary>
    public const string FORMATONUMEROCONCATENAR =
    "{0:0.####}"; //ACEPTA 4 DECIMALES: PARA ESTANDAR NUEVO
    /// <summary>
    /// Negatives keep a leading minus, and zero again prints empty.
    /// </summary>
    public const string FORMATONUMEROBLANCO = "{0:#,##0.00;-#,##0.00;#}";

    /// <summary>
    /// 4 decimales maximo, en algunos casos exactamente 4
    /// </summary>
    /// <param name="valor">Null</param>
    /// <returns></returns>
    public static decimal? AsegurarMontoCurrency(this decimal? valor)
    {
        // Null passes through; otherwise the same scale check as the non-nullable overload
        // applies.
        if (valor == null)
        {
            return null;
        }
        // Detecta la escala (cantidad de decimales) del valor y la obtiene del campo de escala del decimal
        if (((decimal.GetBits(valor.Value)[3] >> 16) & 0xFF) > MAXIMODECIMALESVBCURRENCY)
        {
            valor = valor.Value.RedondearBancario(MAXIMODECIMALESVBCURRENCY);
        }

        return valor;
    }

    /// <summary>
    /// 4 decimales maximo, en algunos casos exactamente 4
    /// </summary>
    /// <param name="valor">Null</param>
    /// <returns></returns>
    public static decimal AsegurarMontoCurrency(this decimal valor)
    {
        // Detecta la escala (cantidad de decimales) del valor y la obtiene del campo de escala del decimal
        if (((decimal.GetBits(valor)[3] >> 16) & 0xFF) > MAXIMODECIMALESVBCURRENCY)
        {
            // Bits 16–23 of the flags word hold the scale, which counts trailing zeros too:
            // 1.23456 (scale 5) becomes 1.2346 and 2.00000 becomes 2.0000, while 1.50 is left as
            // it is.
            valor = valor.RedondearBancario(MAXIMODECIMALESVBCURRENCY);
        }

        return valor;
    }

    /// <summary>
    /// reference: https://stackoverflow.com/questions/4480011/c-sharp-decimal-type-separate-integer-and-decimal-parts-no-rounding-double
    /// </summary>
    public static (long entero, int decimales) ConvertirAEnteroYDecimalesCurrency(this decimal valor)
    {
        // Applies the four-decimal limit first, so the scale read below is at most 4.
        valor = valor.AsegurarMontoCurrency();
        int[] decimalBits = decimal.GetBits(valor);

        // Extrae la escala (decimales) desde los bits
        int escala = ((decimalBits[3] >> 16) & 0x7F);

        // The sign is the top bit of the flags word; the magnitude is scaled on its own and the
        // sign is put back at the end.
        bool esNegativo = (decimalBits[3] & 0x80000000) != 0;

        decimal valorAbsoluto = Math.Abs(valor);

        // Calcula el factor según la escala (número de decimales) del valor
        decimal factor = decimal.One;
        for (int i = 0; i < escala; i++)
        {
            factor *= 10;
        }

        decimal valorEscalado = valorAbsoluto * factor;

        // The scaled magnitude is already whole, so the '0' format yields only its digits; a
        // magnitude beyond long range makes Parse throw.
        long valorEntero = long.Parse(valorEscalado.ToString("0", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

        int maxDecimales = escala;

        // Drops trailing zeros down to two decimals, then pads up to two: 12.3400 gives 123400 and
        // then (1234, 2), 5 gives (500, 2), and -1.2345 gives (-12345, 4).
        while (maxDecimales > 2 && valorEntero % 10 == 0)
        {
            valorEntero /= 10;
            maxDecimales--;
        }

        while (maxDecimales < 2)
        {
            valorEntero *= 10;
            maxDecimales++;
        }

        if (esNegativo)
        {
            valorEntero = -valorEntero;
        }

        return (valorEntero, maxDecimales);
    }

    public static decimal AsegurarPositivo(this decimal monto)
    {
        return (monto < 0) ? -monto : monto;
    }

    /// <summary>
    /// Esta Función permite convertir un valor numérico en letras
    /// </summary>
    public static string Enletras(this decimal num)
    {
        // Un monto negativo se dice con "MENOS" delante de su valor absoluto
        if (num < 0) return "MENOS " + Enletras(-num);

        // PARTE SIN LOS DECIMALES
        long numentero = Convert.ToInt64(Math.Truncate(num));

        // PARTE DECIMAL
        int numdecimales = Convert.ToInt32(Math.Round((num - new decimal(numentero)) * 100, 2));

        // AGREGAR LOS DECIMALES EN LETRAS
        string decimales;
        // Cents are the fraction times 100, rounded to an integer by Convert.ToInt32 with ties to
        // even, so 12.345 gives 34, and 1234.5 reads MIL DOSCIENTOS TREINTA Y CUATRO CON 50/100.
        if (numdecimales > 0)
        {
            decimales = " CON " + numdecimales.ToString("00") + "/100";
        }
        else
        {
            // Whole amounts still carry an explicit zero-cents suffix.
            decimales = " CON 00/100";
        }

        // AGREGAMOS TODO AL RESULTADO Y SE RETORNA A LA FUNCIÓN RESPECTIVA
        return ToText(numentero) + decimales; //resultado final
    }

    /// <summary>
    /// Null gives an empty string, so callers can concatenate without a null check.
    /// </summary>
    public static string ATextoConcat(this decimal? num)
    {
        if (num != null)
        {
            return string.Format(FORMATONUMEROCONCATENAR, num.Value);
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Recursive: each branch returns a fixed word or splits the value into a leading part and a
    /// remainder and converts both; fractions are dropped first.
    /// </summary>
    private static string ToText(decimal value)
    {
        // Esta parte de la función se encarga de tomar la parte entera del número
        // a convertir, dependiendo de la cantidad de dígitos que tenga el
        // número se toman decisiones 

        value = Math.Truncate(value);

        string Num2Text;

        if (value == decimal.Zero)
        {
            Num2Text = "CERO";
        }
        else if (value == decimal.One)
        {
            Num2Text = "UNO";
        }
        else if (value == new decimal(2))
        {
            Num2Text = "DOS";
        }
        else if (value == new decimal(3))
        {
            Num2Text = "TRES";
        }
        else if (value == new decimal(4))
        {
            Num2Text = "CUATRO";
        }
        else if (value == new decimal(5))
        {
            Num2Text = "CINCO";
        }
        else if (value == new decimal(6))
        {
            Num2Text = "SEIS";
        }
        else if (value == new decimal(7))
        {
            Num2Text = "SIETE";
        }
        else if (value == new decimal(8))
        {
            Num2Text = "OCHO";
        }
        else if (value == new decimal(9))
        {
            Num2Text = "NUEVE";
        }
        else if (value == new decimal(10))
        {
            Num2Text = "DIEZ";
        }
        else if (value == new decimal(11))
        {
            Num2Text = "ONCE";
        }
        else if (value == new decimal(12))
        {
            Num2Text = "DOCE";
        }
        else if (value == new decimal(13))
        {
            Num2Text = "TRECE";
        }
        else if (value == new decimal(14))
        {
            Num2Text = "CATORCE";
        }
        else if (value == new decimal(15))
        {
            Num2Text = "QUINCE";
        }
        else if (value < new decimal(20))
        {
            // 16–19 join DIECI with the units, so 17 gives DIECISIETE.
            Num2Text = "DIECI" + ToText(value - new decimal(10));
        }
        else if (value == new decimal(20))
        {
            Num2Text = "VEINTE";
        }
        else if (value < new decimal(30))
        {
            // 21–29 join VEINTI with the units, so 23 gives VEINTITRES.
            Num2Text = "VEINTI" + ToText(value - new decimal(20));
        }
        else if (value == new decimal(30))
        {
            Num2Text = "TREINTA";
        }
        else if (value == new decimal(40))
        {
            Num2Text = "CUARENTA";
        }
        else if (value == new decimal(50))
        {
            Num2Text = "CINCUENTA";
        }
        else if (value == new decimal(60))
        {
            Num2Text = "SESENTA";
        }
        else if (value == new decimal(70))
        {
            Num2Text = "SETENTA";
        }
        else if (value == new decimal(80))
        {
            Num2Text = "OCHENTA";
        }
        else if (value == new decimal(90))
        {
            Num2Text = "NOVENTA";
        }
        else if (value < new decimal(100))
        {
            // Other values from 31 to 99 read tens, Y, units: 45 gives CUARENTA Y CINCO.
            Num2Text = ToText(Math.Truncate(value / new decimal(10)) * new decimal(10)) + " Y " + ToText(value % new decimal(10));
        }
        else if (value == new decimal(100))
        {
            Num2Text = "CIEN";
        }
        else if (value < new decimal(200))
        {
            // 101–199, so 150 gives CIENTO CINCUENTA.
            Num2Text = "CIENTO " + ToText(value - new decimal(100));
        }
        else if (value == new decimal(200) || value == new decimal(300) || value == new decimal(400) || value == new decimal(600) || value == new decimal(800))
        {
            // These hundreds follow the regular form: 300 gives TRES + CIENTOS = TRESCIENTOS; 500,
            // 700 and 900 have their own words next.
            Num2Text = ToText(Math.Truncate(value / new decimal(100))) + "CIENTOS";
        }
        else if (value == new decimal(500))
        {
            Num2Text = "QUINIENTOS";
        }
        else if (value == new decimal(700))
        {
            Num2Text = "SETECIENTOS";
        }
        else if (value == new decimal(900))
        {
            Num2Text = "NOVECIENTOS";
        }
        else if (value < new decimal(1000))
        {
            // Other hundreds join the hundreds word and the remainder: 345 gives TRESCIENTOS
            // CUARENTA Y CINCO.
            Num2Text = ToText(Math.Truncate(value / new decimal(100)) * new decimal(100)) + " " + ToText(value % new decimal(100));
        }
        else if (value == new decimal(1000))
        {
            Num2Text = "MIL";
        }
        else if (value < new decimal(2000))
        {
            // 1001–1999 say MIL without UNO, so 1500 gives MIL QUINIENTOS.
            Num2Text = "MIL " + ToText(value % new decimal(1000));
        }
        else if (value < new decimal(Millon))
        {
            // The count of thousands is converted recursively and shortened by Apocope, so 21000
            // gives VEINTIUN MIL; a zero remainder adds nothing.
            Num2Text = Apocope(ToText(Math.Truncate(value / new decimal(1000)))) + " MIL";
            if (value % new decimal(1000) > decimal.Zero)
            {
                Num2Text = Num2Text + " " + ToText(value % new decimal(1000));
            }
        }
        else if (value == new decimal(Millon))
        {
            Num2Text = "UN MILLON";
        }
        else if (value < new decimal(2000000))
        {
            // Same pattern one level up, so 1000001 gives UN MILLON UNO.
            Num2Text = "UN MILLON " + ToText(value % new decimal(Millon));
        }
        else if (value < new decimal(Billon))
        {
            // Millions up to 10^12 - 1, with the remainder found by subtraction: 31000500 gives
            // TREINTA Y UN MILLONES QUINIENTOS.
            Num2Text = Apocope(ToText(Math.Truncate(value / new decimal(Millon)))) + " MILLONES";
            if ((value - Math.Truncate(value / new decimal(Millon)) * new decimal(Millon)) > decimal.Zero)
            {
                Num2Text = Num2Text + " " + ToText(value - Math.Truncate(value / new decimal(Millon)) * new decimal(Millon));
            }
        }
        else if (value == new decimal(Billon))
        {
            Num2Text = "UN BILLON";
        }
        else if (value < new decimal(2000000000000L))
        {
            Num2Text = "UN BILLON " + ToText(value - Math.Truncate(value / new decimal(Billon)) * new decimal(Billon));
        }
        else
        {
            // From 2×10^12 the value reads as a count of BILLONES followed by any remainder.
            Num2Text = Apocope(ToText(Math.Truncate(value / new decimal(Billon)))) + " BILLONES";
            if ((value - Math.Truncate(value / new decimal(Billon)) * new decimal(Billon)) > decimal.Zero)
            {
                Num2Text = Num2Text + " " + ToText(value - Math.Truncate(value / new decimal(Billon)) * new decimal(Billon));
            }
        }

        return Num2Text;
    }

    // "UNO" delante de MIL, MILLONES y BILLONES se dice "UN": VEINTIUN MIL, TREINTA Y UN MILLONES
    private static string Apocope(string texto) => texto.EndsWith("UNO") ? texto[..^1] : texto;

    /// <summary>
    /// True maps to 1, false to 0.
    /// </summary>
    public static byte Numero10(this bool Valor)
    {
        if (Valor == true)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Retorna verdadero si dos montos son aproximadamente lo mismo, por defecto acepta diferencias de hasta 0.05
    /// </summary>
    /// <param name="Monto1"></param>
    /// <param name="Monto2"></param>
    /// <returns></returns>
    public static bool MontoRelativamenteIgual(this decimal Monto1, decimal Monto2, decimal Umbral = .05M)
    {
        // The absolute difference is compared inclusively: with the default 0.05, 10.00 and 10.05
        // match but 10.00 and 10.06 do not; a negative threshold leaves only exact equality.
        if (Monto1 == Monto2)
        {
            return true;
        }
        else
        {
            decimal diferencia = Monto1 - Monto2;

            if (diferencia < decimal.Zero)
            {
                diferencia = -diferencia;
            }

            return (diferencia <= Umbral); //con "<=" fallaria con -Umbral, depende que desea hacer
        }
    }

    /// <summary>
    /// Fiscalmente un monto del 35.005 se redondea a 35.01 sin embargo matematicamente el resultado es 35.00
    /// https://stackoverflow.com/questions/1565119/round-to-nearest-even-in-c-sharp/50021119
    /// </summary>
    /// <param name="valor"></param>
    public static decimal RedondearBancario(this decimal valor, int decimales = 2)
    {
        // Ties go to the even last digit: 35.005 gives 35.00, 35.015 gives 35.02, and 2.5 with 0
        // decimals gives 2.
        return Math.Round(valor, decimales, MidpointRounding.ToEven);
    }

    /// <summary>
    /// The sign of redondearA chooses the direction: positive rounds up to the next multiple of its
    /// size, negative rounds down. A size below 1 leaves the value unrounded, and zero is returned
    /// unchanged.
    /// </summary>
    public static decimal RedondearMonto(this decimal valor, decimal redondearA, decimal restarLuego = 0M)
    {
        // ELIMINA DECIMALES POSITIVOS O PONE UN MINIMO
        // DE 1.00 UNO, (PARA ELEGIR ENTRE LOS NEGATIVOS)

        if (valor != decimal.Zero)
        {
            bool soloDecimalesPositivos;
            decimal monto;
            if (redondearA < decimal.Zero)
            {
                soloDecimalesPositivos = false;
                monto = -redondearA;
            }
            else
            {
                soloDecimalesPositivos = true;
                monto = redondearA;
            }

            if (monto >= 1)
            {
                decimal redondeo;
                if (soloDecimalesPositivos == true)
                {
                    // debe de ser exactamente "1" si no asi redondea igual => no es valido
                    if (monto == decimal.One)
                    {
                        // A step of 1 upward acts as a ceiling for any fractional part: 12.3 gives
                        // 13, while 12.0 stays.
                        if (valor - Math.Truncate(valor) != decimal.Zero)
                        {
                            valor = Math.Truncate(valor) + decimal.One;
                        }
                    }
                    else
                    {
                        // Larger steps first round to a whole number with ties to even, then go up
                        // to the next multiple: 1234.5 with 100 gives 1234, remainder 34, so 1300.
                        // Negative values have a non-positive remainder and stay at the rounded
                        // whole number; values beyond Int32 range make the conversion throw.
                        valor = Convert.ToInt32(valor);
                        redondeo = valor % monto;
                        if (redondeo > decimal.Zero)
                        {
                            valor = valor - redondeo + monto;
                        }
                    }
                }
                else
                {
                    // debe de ser exactamente "1" si no asi redondea igual => no es valido
                    if (monto == decimal.One)
                    {
                        // A step of 1 downward truncates toward zero, so 12.7 gives 12.
                        valor = Math.Truncate(valor);
                    }
                    else
                    {
                        // Rounds to a whole number, then drops the remainder: 1238 with -10 gives
                        // 1230.
                        valor = Convert.ToInt32(valor);
                        redondeo = valor % monto;
                        if (redondeo > decimal.Zero)
                        {
                            valor -= redondeo;
                        }
                    }
                }
            }

            // The final subtraction applies only when it is positive, smaller than the step and
            // smaller than the value: 1300 with restarLuego 1 gives 1299.
            if (restarLuego > decimal.Zero && restarLuego < monto)
            {
                if (valor > restarLuego)
                {
                    valor -= restarLuego;
                }
            }
        }

        return valor;
    }

    /// <summary>
    /// Parsea un decimal desde un string que usa coma como separador decimal,
    /// soporta +, -, (), espacios e ignora puntos y apóstrofos como separadores de miles.
    /// </summary>
    public static bool TryParseDecimalComa(this string texto, out decimal valor)
    {
        valor = default;

        if (string.IsNullOrWhiteSpace(texto))
            return false;

        // Every period is later removed as grouping, so "1.5" yields 15 and "1.234,56" yields
        // 1234.56.
        var s = texto.Trim();

        // Negativo tipo contable: (1.234,56)
        bool negativoParentesis = false;
        // Only a pair of enclosing parentheses marks a negative; a minus already inside is kept as
        // the only sign.
        if (s.StartsWith("(") && s.EndsWith(")"))
        {
            negativoParentesis = true;
            s = s.Substring(1, s.Length - 2);
        }

        // Quita espacios normales y non-breaking space
        // 1 234,56 -> 1234,56
        s = s.Replace(" ", string.Empty).Replace("\u00A0", string.Empty);

        // Elimina separadores de miles comunes
        // 1.234,56 -> 1234,56
        s = s.Replace(".", string.Empty).Replace("'", string.Empty);

        // Estándar europeo: coma decimal -> pasa a punto invariant
        // 1234,56 -> 1234.56
        s = s.Replace(",", ".");

        // Signo negativo
        if (negativoParentesis && !s.StartsWith("-"))
            s = "-" + s;

        // Soporta + y - por parse normal
        return decimal.TryParse(
            s,
            NumberStyles.Number,
            CultureInfo.InvariantCulture,
            out valor);
    }

    /// <summary>
    /// Null when the text does not parse.
    /// </summary>
    public static decimal? ParseDecimalComaOrNull(this string texto)
        => TryParseDecimalComa(texto, out var v) ? v : null;

    /// <summary>
    /// True when the value's text parses as a double or, as a last resort, as a boolean. Strings
    /// starting with $ parse under en-US with NumberStyles.Any, so "$1,234.50" counts; other
    /// strings use the invariant culture, and non-strings go through ToString and the current
    /// culture.
    /// </summary>
    public static bool IsNumeric(object expression)
    {
        double retNum;
        bool isNum;

        if (expression == null)
        {
            return false;
        }
        if (expression is string)
        {
            CultureInfo culture;
            if (((string)expression).StartsWith("$"))
            {
                // Known to support both styles...
                culture = new CultureInfo("en-US");
            }
            else
            {
                culture = CultureInfo.InvariantCulture;
            }

            isNum = double.TryParse((string)expression, NumberStyles.Any, culture, out retNum);
            if (isNum == true)
            {
                return true;
            }
        }
        else
        {
            isNum = double.TryParse(expression.ToString(), out retNum);
            if (isNum == true)
            {
                return true;
            }
        }

        // como ultimo caso tambien analiza true or false
        isNum = bool.TryParse(expression.ToString(), out bool terminalCaso);
        if (isNum == true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Convierte una cadena en hexadecimal a su valor entero.
    /// ej.: A en hexadecimal = 10 en decimal
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    public static int HexStringToInt32(string hex)
    {
        // Parses hex digits without a prefix; eight digits with the top bit set give a negative
        // value, so FFFFFFFF gives -1, and non-hex text throws.
        return Int32.Parse(hex, NumberStyles.HexNumber);
    }

    /// <summary>
    /// Reads a digit string as a value with two implied decimals: "35" gives 0.35, "5" gives 0.05,
    /// "007" gives 0.07 and "-1234" gives -12.34. One leading sign is allowed; any other non-digit
    /// fails.
    /// </summary>
    public static bool TryParseFixed2(this string texto, out decimal valor)
    {
        valor = default;

        if (string.IsNullOrWhiteSpace(texto))
            return false;

        string s = texto.Trim();

        bool negativo = false;
        if (s.StartsWith("+") || s.StartsWith("-"))
        {
            negativo = (s[0] == '-');
            s = s.Substring(1);
        }

        // A lone sign has no digits and fails.
        if (s.Length == 0)
            return false;

        // Solo dígitos
        for (int i = 0; i < s.Length; i++)
            if (!char.IsDigit(s[i]))
                return false;

        // Transformación
        // "35" -> "0.35"
        // "5"  -> "0.05"
        // "350"-> "3.50"

        if (s.Length == 1)
            s = "0" + s; // asegura 2 dígitos

        string canon;
        // Inputs of one or two digits are all cents; longer ones split before the last two digits.
        if (s.Length <= 2)
        {
            canon = "0." + s.PadLeft(2, '0');
        }
        else
        {
            string entero = s.Substring(0, s.Length - 2);
            string cent = s.Substring(s.Length - 2);
            canon = entero + "." + cent;
        }

        if (negativo)
            canon = "-" + canon;

        return decimal.TryParse(
            canon,
            NumberStyles.Number,
            CultureInfo.InvariantCulture,
            out valor);
    }

    /// <summary>
    /// Null when the text is not a valid implied-cents number.
    /// </summary>
    public static decimal? ParseFixed2OrNull(this string texto)
       => TryParseFixed2(texto, out var v) ? v : null;
}
