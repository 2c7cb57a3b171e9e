/*
 * Classifies CDMA serials by length and character set, then converts them between decimal and
 * hexadecimal form. SerialEsMEID decides the kind: 11 decimal digits is an ESN, 18 decimal digits
 * an MEID, 14 or 15 hex characters an MEID (15 must pass a base-16 Luhn check), and 8 hex
 * characters an ESN. ASerialCDMADec and ASerialCDMAHex call it first and return null for anything
 * it rejects. Both then split the serial into a leading and a trailing part, convert each part
 * separately and zero-pad it. DecimalHexConverter does the raw base conversions.
 */
namespace PribeBex.Base.Utils.Imei
{
    using System;
    using System.Text.RegularExpressions; 
    using PribeBex.Base.Utils.Texto;
    using PribeBex.Base.Utils.Validacion;

    /// <summary>Proporciona funciones para chequear una entrada MEID/ESN</summary>
    public class Meid
    {
        private static bool vMatch(string Entrada, string Patron)
        {
            return Regex.Match(Entrada, Patron).Success;
        }

        private static bool ChequearMEIDHex(string Entrada)
        {
            bool retorno = false;

            // Null becomes empty so Regex.Match gets a string, and uppercasing lets lowercase hex
            // pass the patterns.
            Entrada = (Entrada ?? "").ToUpperInvariant();

            if (vMatch(Entrada, "^([0-9A-F]){14}$"))
            {
                // CERO-ACTIVACION HASH.
                retorno = true;
            }

            // A 15-character hex serial must pass the Luhn check in base 16.
            if (!retorno && vMatch(Entrada, "^([0-9A-F]){15}$"))
            {
                // VERDADERO-ACTIVACION HASH.
                if (Luhm.LuhmOK(Entrada, 16))
                {
                    Entrada = Entrada.Left(14);

                    retorno = true;
                }
                else
                {
                    Console.Write("No Valida Lumh");
                }
            }

            return retorno;
        }

        /// <summary>Comprueba si una entrada es MEID</summary>
        public static bool SerialEsMEID(string Entrada, ref TipoMEID TipoMEID, ref bool EsHexadecimal)
        {
            // The outputs are reset first, so a rejected serial always leaves Invalido and false.
            TipoMEID = TipoMEID.Invalido;
            EsHexadecimal = false;
            bool SerialExitoso = false;

            // EXISTENCIA.
            if (!string.IsNullOrWhiteSpace(Entrada))
            {
                // CALCULAR LA LONGITUD.
                long Longitud = Entrada.Len();

                // Only lengths 8, 11, 14, 15 and 18 have a case; any other length, or input with
                // surrounding spaces, returns false.
                switch (Longitud)
                {
                    // DECIMAL - ESN ***********************************************************************************************
                    case 11:

                        if (vMatch(Entrada, "^([0-9]){11}$"))
                        {
                            TipoMEID = TipoMEID.ESN_DEC;
                            SerialExitoso = true;
                        }

                        break;

                    // DECIMAL - MEID ************************************************************************************************
                    case 18:

                        if (vMatch(Entrada, "^([0-9]){18}$"))
                        {
                            TipoMEID = TipoMEID.MEID_DEC;
                            SerialExitoso = true;
                        }

                        break;

                    // HEX - MEID ************************************************************************************************
                    case 14:
                    // Entrada is a by-value parameter, so the conversion below only serves as a
                    // check and changes no caller value. A 15-character hex MEID always fits in
                    // UInt64.
                    case 15:

                        // COMPROBAR MEID HEXADECIMAL.
                        bool esMEID = ChequearMEIDHex(Entrada);
                        Entrada = Entrada.UCase();

                        if (esMEID)
                        {
                            // CONVERTIR A DECIMAL.
                            Entrada = DecimalHexConverter.ConvertHexToDecimal(Entrada);

                            // ESTABLECER VALORES.
                            if (!string.IsNullOrWhiteSpace(Entrada))
                            {
                                TipoMEID = TipoMEID.MEID_HEX;
                                EsHexadecimal = true;
                                SerialExitoso = true;
                            }
                        }

                        break;

                    // Se agrega caso SOLO ESN 
                    case 8:

                        // The case-8 section reuses esMEID, declared in the 14/15 section, because
                        // switch sections share one scope; it is assigned here before use.
                        esMEID = true;

                        Entrada = Entrada.UCase();

                        if (!vMatch(Entrada, "^([0-9A-F]){8}$"))
                        {
                            esMEID = false;
                        }

                        // COMPROBAR MEID HEXADECIMAL.
                        if (esMEID)
                        {
                            // CONVERTIR A DECIMAL.
                            Entrada = DecimalHexConverter.ConvertHexToDecimal(Entrada);

                            // ESTABLECER VALORES.
                            if (!string.IsNullOrWhiteSpace(Entrada))
                            {
                                TipoMEID = TipoMEID.ESN_HEX;
                                EsHexadecimal = true;
                                SerialExitoso = true;
                            }
                        }

                        break;
                }
            }

            return SerialExitoso;
        }

        /// <summary>Retorna un SERIAL CDMA en DECIMAL a partir de cualquier de sus cuatro presentaciones</summary>
        public static string ASerialCDMADec(string SerialEntrada)
        {
            // Stays null when SerialEsMEID rejects the input.
            string SerialSalida = null;
            TipoMEID TipoMeidReal = TipoMEID.Invalido;
            bool EsHex = false;

            if (SerialEsMEID(SerialEntrada, ref TipoMeidReal, ref EsHex))
            {
                if (!EsHex)
                {
                    SerialSalida = SerialEntrada;
                }
                else if (TipoMeidReal == TipoMEID.MEID_HEX)
                {
                    // Left(14) drops the 15th check character. For example, A0000000002329 becomes
                    // 268435456000009001.
                    SerialSalida = HaciaDecMEID(SerialEntrada.Left(14));
                }
                else if (TipoMeidReal == TipoMEID.ESN_HEX)
                {
                    // For example, 80ABCDEF gives 128 and 11259375, so the result is 12811259375.
                    SerialSalida = HaciaDecESN(SerialEntrada);
                }
            }

            // RETORNA
            return SerialSalida;
        }

        /// <summary>
        /// A 14-character MEID becomes 10 decimal digits from the first 8 hex digits plus 8 from
        /// the last 6. For any other length Parte1 stays null, so only the last 8 digits come back.
        /// </summary>
        private static string HaciaDecMEID(string texto)
        {
            // PARA TECNOLOGIA MEID
            string Parte1 = null;
            string Parte2 = null;

            // COMPROBACIÓN DE LONGITUD DE DIGITOS.
            if (texto.Len() == 14)
            {
                // For example, with A0000000002329 the prefix A0000000 gives 2684354560 and the
                // suffix 002329 gives 9001, padded to 00009001, so the result is
                // 268435456000009001.
                Parte1 = ("0000000000" + DecimalHexConverter.ConvertHexToDecimal(texto.Left(8))).Right(10);
            }

            // COMPROBACIÓN DE LONGITUD DE DIGITOS.
            Parte2 = ("00000000" + DecimalHexConverter.ConvertHexToDecimal(texto.Right(6))).Right(8);

            // RETORNAR RESULTADO.
            return Parte1 + Parte2;
        }

        private static string HaciaHexESN(string texto)
        {
            // PARA TECNOLOGIA ESN.
            string Ret = null;
            // The input is 11 decimal digits after SerialEsMEID. The last 8 fit in int and
            // Right(6) keeps their low six hex digits, while the first 3 become two hex digits.
            // For example, 12811259375 splits into 11259375 (ABCDEF) and 128 (80), giving
            // 80ABCDEF.
            int TmpInt = int.Parse(texto.Right(8));

            // COMPROBACIÓN DE LONGITUD DE DIGITOS.
            Ret = ("000000" + Extensiones.Trim(Extensiones.Hex(TmpInt))).Right(6) ?? "";
            TmpInt = int.Parse(texto.Left(3));

            // COMPROBACIÓN DE LONGITUD DE DIGITOS.
            Ret = ("00" + Extensiones.Trim(Extensiones.Hex(TmpInt))).Right(2) + Ret;

            // RETORNAR RESULTADO.
            return Ret;
        }

        private static string HaciaDecESN(string texto)
        {
            // PARA TECNOLOGIA ESN.
            string Parte1 = null;
            string Parte2 = null;

            // COMPROBACIÓN DE LONGITUD DE DIGITOS.
            if (texto.Len() == 8)
            {
                // The first two hex characters become three decimal digits and the last six become
                // eight. For example, 80ABCDEF gives 128 and 11259375.
                Parte1 = ("000" + DecimalHexConverter.ConvertHexToDecimal(texto.Left(2))).Right(3);
            }

            // COMPROBACIÓN DE LONGITUD DE DIGITOS.
            Parte2 = ("00000000" + DecimalHexConverter.ConvertHexToDecimal(texto.Right(6))).Right(8);

            // RETORNAR RESULTADO.
            return Parte1 + Parte2;
        }

        /// <summary>Retorna un SERIAL CDMA en HEXADECIMAL a partir de cualquier de sus cuatro presentaciones</summary>
        public static string ASerialCDMAHex(string SerialEntrada)
        {
            string SerialSalida = null;
            TipoMEID TipoMeidReal = TipoMEID.Invalido;
            bool EsHex = false;

            if (SerialEsMEID(SerialEntrada, ref TipoMeidReal, ref EsHex))
            {
                if (EsHex)
                {
                    SerialSalida = SerialEntrada;
                }
                else if (TipoMeidReal == TipoMEID.MEID_DEC)
                {
                    // This reverses HaciaDecMEID. For 268435456000009001, the tail 00009001 is
                    // 9001, which is hex 2329, padded to 002329. The head 2684354560 is hex
                    // A0000000, padded to 8, so the result is A0000000002329.
                    int TmpInt = int.Parse(SerialEntrada.Right(8));
                    SerialSalida = ("00000000" + Extensiones.Trim(Extensiones.Hex(TmpInt))).Right(6) ?? "";
                    SerialSalida = ("000000" + Extensiones.Trim(DecimalHexConverter.ConvertDecimalToHex(SerialEntrada.Left(10)))).Right(8) + SerialSalida;
                }
                else if (TipoMeidReal == TipoMEID.ESN_DEC)
                {
                    SerialSalida = HaciaHexESN(SerialEntrada);
                }
            }

            return SerialSalida;
        }
    }

    public class DecimalHexConverter
    {
        private const int HexA = 10;
        private const int HexB = 11;
        private const int HexC = 12;
        private const int HexD = 13;
        private const int HexE = 14;
        private const int HexF = 15;

        /// <summary>Convierte un String (hex) a numérico</summary>
        public static string ConvertHexToDecimal(string HexValue)
        {
            // Convert.ToUInt64 with base 16 throws on empty or non-hex text, and on values past 16
            // hex digits.
            return Convert.ToUInt64(HexValue, 16).ToString();
        }

        /// <summary>Convierte un Decimal to Hex</summary>
        public static string ConvertDecimalToHex(object DecimalIn2)
        {
            string Binario = null;

            string HexString = null;
            int i;
            string TmpStr;
            long NumToConvert;
            // This builds the binary digits from least to most significant by repeated halving; 10
            // gives "1010".
            for (NumToConvert = Convert.ToInt64(Convert.ToDecimal(DecimalIn2)); NumToConvert != 0; NumToConvert /= 2)
            {
                TmpStr = Extensiones.Trim((NumToConvert % 2).ToString());
                Binario = TmpStr + Binario;
            }

            // Left-pads to a multiple of four bits; six bits get two zeros.
            Binario = new string('0', (4 - (Binario.Len() % 4)) % 4) + Binario;
            for (i = 1; i <= Binario.Len() - 3; i += 4)
            {
                // Each four-bit pattern sits five characters apart in the lookup string, so (4 +
                // match position) / 5 turns the match into the index of its hex digit in
                // "0123456789ABCDEF". For example, "1010" gives A.
                HexString += "0123456789ABCDEF".Mid((4 + "*0000*0001*0010*0011*0100*0101*0110*0111*1000*1001*1010*1011*1100*1101*1110*1111*".InStr("*" + Binario.Mid(i, 4) + "*")) / 5, 1);
            }

            return HexString;
        }
    }
}
