/*
 * Pairs a date and time with a value of any type.
 */
using System;

namespace PribeBex.Prime.Models;

public class TiempoValorModel<TValor>
{
    public DateTime Fecha { get; set; }

    public TValor Valor { get; set; }
}
