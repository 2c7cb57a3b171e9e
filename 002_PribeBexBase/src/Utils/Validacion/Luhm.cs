namespace PribeBex.Base.Utils.Validacion;

public static class Luhm
{
    /// <summary>
    /// Prueba de Luhn en la base dada (10 para cédulas, 16 para MEID): el último dígito es el
    /// verificador; desde la derecha se duplica uno de cada dos y se suman sus cifras en esa base.
    /// </summary>
    public static bool LuhmOK(string valor, int @base)
    {
        if (string.IsNullOrEmpty(valor)) return false;

        var suma = 0;
        var duplicar = false;
        for (var i = valor.Length - 1; i >= 0; i--)
        {
            if (!Uri.IsHexDigit(valor[i])) return false;
            var digito = Convert.ToInt32(valor[i].ToString(), 16);
            if (digito >= @base) return false;
            if (duplicar)
            {
                digito *= 2;
                if (digito >= @base) digito -= @base - 1;
            }
            suma += digito;
            duplicar = !duplicar;
        }

        return suma % @base == 0;
    }
}
