/*
 * Contract for reporting progress through an event. The handler delegate is nested inside the
 * interface, and the enum lists the states an operation can report.
 */
namespace PribeBex.Base.Interfaces;

public interface IProveedorEstadoProgreso
{
    event ProgresoOperacionEventHandler ProgresoOperacion;
        
    public delegate void ProgresoOperacionEventHandler(object sender, EstadoProgresoEventArgs e);
}

public enum TipoEstadoProgreso
{
    NoIniciado,
    EnCurso,
    Pausado,
    Indefinido,
    TerminadoOK,
    TerminadoError
}
