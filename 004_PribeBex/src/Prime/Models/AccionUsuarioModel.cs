/*
 * Records a user action: who did it, when, why, any comments, and whether it counts as active.
 */
using System;

namespace PribeBex.Prime.Models;

public class AccionUsuarioModel
{
    public ModelBaseNombre Por { get; set; }

    public DateTime? Fecha { get; set; }

    public string Motivo { get; set; }

    public string Comentarios { get; set; }

    public bool Activo { get; set; } = true;
	
	public AccionUsuarioModel() : base() { }

	/// <summary>
	/// Por stays null when codigo is null. Activo is true only when a date was given, which
	/// overrides the default of true.
	/// </summary>
	public AccionUsuarioModel(DateTime? fecha, string codigo, string nombre) : base()
	{
		if (codigo != null)
		{
            Por = new ModelBaseNombre(){ Id = codigo, Nombre = nombre};
        }
        Fecha = fecha;
        Activo = fecha != null;
	}
}
