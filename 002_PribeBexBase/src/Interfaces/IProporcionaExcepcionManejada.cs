/*
 * Exposes the last exception caught, so callers can read it after a failed call.
 */
using System;

namespace PribeBex.Base.Interfaces;

public interface IProporcionaExcepcionManejada
{
    Exception UltimoError { get; set; }
}
