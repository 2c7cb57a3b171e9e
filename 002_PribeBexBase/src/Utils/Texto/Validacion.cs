using System.Text.RegularExpressions;

namespace PribeBex.Base.Utils.Texto;

/// <summary>
/// Clase para validación de valores como correo y cedula
/// </summary>
public class Validacion
{
    // El método utilizado busca la expresión en Prueba, incluyendo cualquier subcadena.

    // Usa el modificador IgnoreCase para ignorar la mayúscula y minúscula.
    public const string REGEX_VALIDACIONEMAIL = @"^[_a-z0-9-]+(\.[a-z0-9-]+)*@[a-z0-9-]+(\.[a-z0-9-]+)*(\.[a-z]{2,4})$";

    /// <summary>
    /// Null input returns false without reaching the regular expression.
    /// </summary>
    public static bool DireccionEmail(string prueba)
    {
        return prueba != null && ProbarRegex(prueba, REGEX_VALIDACIONEMAIL, RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Centraliza el manejo de expresiones regulares
    /// </summary>
    /// <param name="Prueba"></param>
    /// <param name="Patron"></param>
    /// <param name="Opcion"></param>
    /// <returns></returns>
    private static bool ProbarRegex(string Prueba, string Patron, RegexOptions Opcion = RegexOptions.None)
    {
        return Regex.Match(Prueba, Patron, Opcion).Success;
    }

    public static System.Collections.Generic.List<string> ListadoEmails(string Texto)
    {
        var emails = new System.Collections.Generic.List<string>();
        // Matches runs like name@host in the lower-cased text, so every address is returned in
        // lower case.
        var patronEmail = @"(\w[\w.-]+@)+\w[\w.-]+";
        var coincidencias = Regex.Matches(Texto.ToLowerInvariant(), patronEmail);
        foreach (Match m in coincidencias)
            emails.Add(m.Value);

        // Removes repeats, which only succeeds because the text was lower-cased before matching.
        return emails.Distinct().ToList();
    }
}
