/*
 * Turns text into a hex string and back using a random eight-character key that travels inside the
 * output. Encrypt appends a fixed marker to the text. It then shifts each character up or down by
 * a key character in turn, writes each result as two hex digits, places every key character at the
 * front or the back according to the bits of a random byte, and puts that byte in hex at the
 * start. Decrypt reads the byte, gathers the key back in order, reverses the shifts and keeps the
 * result only if it ends with the marker.
 */
using System;
using PribeBex.Base.Utils.Texto;

namespace PribeBex.Base.Utils;

/// <summary>
/// Clase para realizar el cifrado y descifrado de datos.
/// </summary>
[System.Diagnostics.DebuggerStepThrough()]
public sealed class Encriptor
{
    /// <summary>
    /// Length of the key carried in the ciphertext, the period at which the shifts cycle through
    /// it, and the number of mask bits both methods walk.
    /// </summary>
    private const int LONGITUD_ALP_KEY = 8;
    /// <summary>
    /// Marker appended before encryption; decryption returns an empty string when the decoded text
    /// does not end with it.
    /// </summary>
    private const string AGREGAR_CADENA = "Stinger";

    /// <summary>
    /// Desencripta un texto que lo recibe en formato hexadecimal.
    /// </summary>
    public static string Decrypt(string dataEncriptada)
    {
        // Collects the key characters taken from the ends of the input, rebuilt in their original
        // index order.
        string data = string.Empty;
        // Flips before each payload pair, so the first pair has the key subtracted, the second
        // added, and so on, the inverse of Encrypt, which adds first.
        bool y = false;
        string resultado = string.Empty;

        // Any exception, such as a non-hex pair or indexing past the end of a short input, ends in
        // an empty string instead of propagating.
        try
        {
            // Copia los datos originales a
            // una variable local modificable y trabajar.
            string datosEncriptados = dataEncriptada;

            if (string.IsNullOrEmpty(datosEncriptados))
                return string.Empty;

            // Obtiene los dos caracteres iniciales Hexadecimales del conjunto de caracteres.
            string binaria = EnteroACadenaBinaria(Numeros.HexStringToInt32(datosEncriptados.Left(2))).PadLeft(8, '0');

            // Retira los dos caracteres Hexadecimales del conjunto original de caracteres.
            datosEncriptados = datosEncriptados.Right(datosEncriptados.Length - 2);

            // Ordena nuestro ALP_Key.
            for (int i = (LONGITUD_ALP_KEY - 1); i >= 0; i--)
            {
                // Verifica si el valor binario actual en nuestra posición "i" es 1.
                if (binaria[i] == '1')
                {
                    // Si es 1 toma el primer valor del conjunto de caracteres
                    // y lo antepone a data.
                    data = datosEncriptados[0] + data;
                    // Walking the mask from index 7 down mirrors Encrypt, which prepended or
                    // appended key characters in index order. With mask 00000101 the payload is
                    // framed as key7 key5 … key0 key1 key2 key3 key4 key6, and this loop takes
                    // key7 from the front, key6 from the back, key5 from the front, and so on,
                    // prepending each so data ends as key0…key7.
                    datosEncriptados = datosEncriptados.Right(datosEncriptados.Length - 1); // desplaza los datosEncriptados hacia la izquierda.
                }
                else
                {
                    // Si es 0 toma el ultimo valor del conjunto de caracteres (lo toma de derecha a izquierda).
                    // de acuerdo a la posición de nuestro arreglo "alp_Key" en el cual se inicializaron 8 caracteres ó 8 bytes, y los concatena con nuestra cadena "data".
                    data = datosEncriptados.Right(1) + data;
                    datosEncriptados =
                        datosEncriptados.Left(datosEncriptados.Length - 1); // desplaza el string hacia la derecha.
                }
            }

            // Starts at -1 so the increment at the top of the loop gives key index 0 to the first
            // pair.
            int posicionCaracterActual = -1;

            while (datosEncriptados?.Length > 0)
            {
                y = !y;
                posicionCaracterActual++; // desplaza las posiciones del arreglo hasta llegar a la posición numero 7.

                // Wraps the index so pairs 0, 8, 16… all use key character 0.
                if (posicionCaracterActual == LONGITUD_ALP_KEY)
                    posicionCaracterActual = 0; // si es mayor lo reinicia

                int turbio;

                if (y)
                    turbio = Numeros.HexStringToInt32(datosEncriptados.Left(2)) - data[posicionCaracterActual];
                else
                    turbio = Numeros.HexStringToInt32(datosEncriptados.Left(2)) + data[posicionCaracterActual];

                // Undoes Encrypt's wrap by 255: a character 250 shifted up by key character 'F'
                // (70) became 320 - 255 = 65, and here 65 - 70 = -5 becomes 250 again.
                if (turbio > 255)
                    turbio -= 255;
                else if (turbio < 0)
                    turbio += 255;

                // Each hex pair yields one character of the marked plaintext.
                resultado += (char)turbio;
                //desplaza los caracteres del conjunto string "datos" dos posiciones hacia la izquierda
                datosEncriptados = datosEncriptados.Substring(2);
            }

            int limiteCadena = AGREGAR_CADENA.Len();

            // Text shorter than the marker cannot end with it, so the result is empty.
            if (resultado.Len() >= limiteCadena)
            {
                resultado =
                    resultado.Right(limiteCadena) == AGREGAR_CADENA // si es correcto termina el proceso de desencriptado.
                        ? resultado.Left(resultado.Len() - limiteCadena)
                        : string.Empty; // resetea la cadena "Resultado" en caso que no halla cadena inicial de control.
            }
            else
            {
                resultado = string.Empty;
            }

            return resultado; //fin del proceso de Desencriptación.
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Encripta un texto y SIEMPRE retorna en formato hexadecimal.
    /// Utiliza un key aleatorio lo que termina siendo en un resultado diferente cada vez que se genera un cifrado
    /// </summary>
    public static string Encrypt(string data)
    {
        // Null becomes empty, so encrypting null or empty still yields a ciphertext holding only
        // the marker, which Decrypt turns back into an empty string.
        if (string.IsNullOrEmpty(data))
            data = string.Empty;

        bool y = false;
        string cifrado = string.Empty;

        data += AGREGAR_CADENA;

        if (data.Length == 0)
            return string.Empty;

        // Genera valores aleatorios para crear la Llave de encriptación
        // Esto hace que el proceso de encriptación genere siempre un resultado diferente.
        int aleat = RandomGenerador.NextByte(); // genera un numero aleatorio entre 0 y 254.

        // Convierte el numero aleatorio obtenido a una cadena binaria de 8 caracteres.
        string binaria = EnteroACadenaBinaria(aleat).PadLeft(8, '0');

        // Genera en hexadecimal un numero aleatorio de 8 digitos.
        string cadenaKeyAleatorio = RandomGenerador.NextInt().Hex().PadLeft(8, '0');

        // Procesa data caracter a caracter
        int posCaractTablaUtilidades = -1;
        // Consumes data one character per step and writes each shifted value padded to at least
        // two hex digits.
        while (data?.Length > 0)
        {
            // The first character gets its key character added, the next subtracted, and so on;
            // Decrypt starts its own flag so that it inverts each step.
            y = !y;
            posCaractTablaUtilidades++;

            // Lleva la posición al inicio si vuelve a hacer obtener la posicion maxima
            if (posCaractTablaUtilidades == LONGITUD_ALP_KEY)
                posCaractTablaUtilidades = 0;

            // Este es el único que varía
            // La razón de flip flop se esconde ese comparador
            int turbio = y
                ? data[0] + cadenaKeyAleatorio[posCaractTablaUtilidades]
                : data[0] - cadenaKeyAleatorio[posCaractTablaUtilidades];

            // this another condition is make, because the range
            // is higher (0->255)
            if (turbio > 255)
            {
                // For 'H' (72) with key character '1' (49) the sum 121 is written as 79; a sum
                // past 255 loses 255, so 250 + 70 gives 65.
                turbio -= 255;
            }
            else if (turbio < 0)
            {
                turbio += 255;
            }

            // Convierte el valor a dos digitos hexadecimales
            cifrado += turbio.Hex().PadLeft(2, '0');

            data = data.Substring(1);
        }

        // Encripta la llave obtenida anteriormente y la concatena con el resultado encriptado.
        posCaractTablaUtilidades = 0;
        // Places the key around the payload: a '1' bit at index i puts key[i] in front, a '0'
        // appends it. So aleat = 5 (00000101) yields key7 key5, then the payload, then key0 key1
        // key2 key3 key4 key6.
        while (posCaractTablaUtilidades < LONGITUD_ALP_KEY)
        {
            //llave desencriptada concatenada a cifrado
            if (binaria[posCaractTablaUtilidades] == '1')
                cifrado = cadenaKeyAleatorio[posCaractTablaUtilidades] + cifrado;
            else
                cifrado += cadenaKeyAleatorio[posCaractTablaUtilidades];

            posCaractTablaUtilidades++;
        }

        // El resultado se antepone con el numero aleatorio en hexadecimal
        return aleat.Hex().PadLeft(2, '0') + cifrado;
    }

    /// <summary>
    /// Transforma un entero a su equivalente binario.
    /// </summary>
    /// <param name="entero">Valor Entero, Int32.</param>
    /// <returns>Retorna la cadena binario equivalente.</returns>
    private static string EnteroACadenaBinaria(int entero)
    {
        // Binary digits without leading zeros, for example 5 gives 101, which is why callers pad
        // to eight.
        return Convert.ToString(entero, 2);
    }
}
