/*
 * Lets a response report whether it carries an error, and turn it into an exception.
 */
using System;

namespace PribeBex.Base.WebApi.Objetos;

public interface IObjetoConError
{
    bool ObjetoErrorTieneError();
    Exception ObjetoErrorExcepcion();
}
