/*
 * Detail row contract: read-only toggle and key values by column name.
 */
using System;
using System.Collections.Generic;

namespace PribeBex.Base.Modelos.Fichas.Renglones;

public interface IRenglonDetalle
{
    void SetEsSoloLectura(bool value);
    bool GetEsSoloLectura();
    Dictionary<String, Object> GetClaves();
}
