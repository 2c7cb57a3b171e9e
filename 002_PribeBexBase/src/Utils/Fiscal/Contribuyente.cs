/*
 * Taxpayer classifications: residency, taxpayer status and natural or legal person, each stored as
 * 0 or 1.
 */
using PribeBex.Base.Tipos;

namespace PribeBex.Base.Utils.Fiscal
{
    public enum CondicionResidente
    {
        Residente = 0,
        NoResidente = 1
    }

    public enum TipoContribuyente
    {
        NoContribuyente = 0,
        Contribuyente = 1
    }

    public enum TipoPersona
    {
        Natural = 0,
        Juridica = 1
    }
}
