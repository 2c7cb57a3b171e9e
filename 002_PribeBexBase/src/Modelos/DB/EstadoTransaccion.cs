/*
 * States of a transaction's lifecycle. The trailing comments give each state's stored number.
 */
namespace PribeBex.Base.Modelos.DB;

public enum EstadoTransaccion
{
    EnBlanco,     //0
    Nueva,        //1
    Borrador,     //2
    Pendiente,    //3
    Valida,       //4
    Reversada,    //5
    Anulada       //6
}
