/*
 * A list of form fields that applies clearing, validation and dirty checks to every entry. An
 * empty list counts as valid and not dirty. TextoValidacion joins the non-blank error texts, one
 * per line, and returns an empty string when there are none.
 */
using System.Text;

namespace PribeBex.Base.Modelos.Fichas.Campos;

public class ListadoFichaCampos : List<IFichaCampoBase>
{
    #region Variables
    #endregion

    #region Propiedades
    #endregion

    #region Métodos
    public void Limpiar()
    {
        ForEach(X => { X.Limpiar(); });
    }

    public bool Valido()
    {
        return FindAll(X => !X.Valido()).Count == 0;
    }

    public bool HayCampoDirty()
    {
        // True as soon as any field reports EstaDirty.
        return TrueForAll(X => X.EstaDirty == false) == false;
    }

    public string TextoValidacion()
    {
        StringBuilder builder = new StringBuilder();
        foreach (IFichaCampoBase campo in this)
        {
            if (String.IsNullOrWhiteSpace(campo.TextoErrorValidacion) == false)
            {
                builder.AppendLine(campo.TextoErrorValidacion);
            }
        }

        return builder.ToString();
    }
    #endregion
}
