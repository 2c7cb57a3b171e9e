using System;
using System.Linq;
using PribeBex.Base.Modelos.BO.Dinero;
using PribeBex.Base.Modelos.Res;

namespace PribeBex.Base.Modelos.DB;

/// <summary>
/// Holds the concurrency value read at load time and checks it once against the value found later.
/// </summary>
public class SemaforoConcurrencia
{
    #region Variables
    private byte[] _valorActual;
    #endregion


    #region Propiedades
    public bool HuboError { get; private set; }

    public byte[] ValorActual
    {
        get => _valorActual;
        // Setting a value, even null, arms the check and clears any earlier error.
        set
        {
            _valorActual = value;
            TieneValor = true;
            HuboError = false;
        }
    }

    public bool TieneValor { get; private set; }
    #endregion

    #region Métodos
    public SemaforoConcurrencia() {}

    public SemaforoConcurrencia(byte[] valor)
    {
        ValorActual = valor;
    }

    public void EstablecerValor(byte[] Valor)
    {
        ValorActual = Valor;
    }

    /// <summary>
    /// Disarms the check; the stored bytes are kept but no longer compared.
    /// </summary>
    public void Limpiar()
    {
        TieneValor = false;
        HuboError = false;
    }
    /// <summary>
    /// Valida que el valor proporcionado sea el mismo de la carga inicial del objeto
    /// </summary>
    /// <param name="Valor"></param>
    /// <returns></returns>
    public bool Validar(byte[] Valor)
    {
        if (TieneValor)
        {
            TieneValor = false;
            if (Valor != null)
            {
                // A null stored value differs from any value read.
                if (ValorActual?.SequenceEqual(Valor) == true)
                    return true;
                else
                {
                    HuboError = true;
                    return false;
                }
            }

            return true;
        }

        return true;
    }

    /// <summary>
    /// Validar que el valor del objeto sea el igual al proporcinado el cual es obtenido de la base de datos, 
    /// proporcionando un error si el valor del objeto es diferente
    /// </summary>
    /// <param name="Valor"></param>
    /// <exception cref="Exception"></exception>
    public void TryValidar(byte[] Valor)
    {
        if (TieneValor)
        {
            TieneValor = false;
            // As in Validar, a null value read passes and a null stored value differs from others.
            if (Valor != null && ValorActual?.SequenceEqual(Valor) != true)
            {
                HuboError = true;
                throw new Exception(Texto.SemaforoConcurrenciaMensajeError);
            }
        }
    }

    /// <summary>
    /// Validar que el valor del objeto sea el igual al proporcinado el cual es obtenido de la base de datos, 
    /// proporcionando un error si el valor del objeto es diferente
    /// </summary>
    /// <param name="Valor"></param>
    /// <param name="Titulo"></param>
    /// <exception cref="Exception"></exception>
    public void TryValidar(byte[] Valor, string Titulo)
    {
        if (TieneValor)
        {
            TieneValor = false;
            if (Valor != null && ValorActual?.SequenceEqual(Valor) != true)
            {
                HuboError = true;
                throw new Exception(string.Format(Texto.SemaforoConcurrenciaMensajeErrorTitulo, Titulo));
            }
        }
    }
    #endregion
}
