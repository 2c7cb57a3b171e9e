/*
 * Holds a database instance id, a description, company, site and inventory codes, and an optional
 * linked client. Two flags report whether the code groups are filled in, and equality compares
 * only the three codes, ignoring case.
 */
namespace PribeBex.Base.Tipos.Companias;

public class InfoCompaniaSedeInv : IEquatable<InfoCompaniaSedeInv>
{
	public Guid InstanciaDB { get; set; }
	public string? Descripcion { get; set; }
	public string? Inv { get; set; }
	public string? Sede { get; set; }
	public string? Compania { get; set; }
	/// <summary>
	/// The non-short-circuit | runs all three checks; the result is true only when no code is null,
	/// empty or whitespace.
	/// </summary>
	public bool InformacionCompleta => !(string.IsNullOrWhiteSpace(Compania) |
										 string.IsNullOrWhiteSpace(Sede) |
										 string.IsNullOrWhiteSpace(Inv));
	public string? CodigoClienteVinculado { get; set; }
	public string? CodigoClienteSedeVinculado { get; set; }
	public bool TieneClienteVinculado => !(string.IsNullOrWhiteSpace(CodigoClienteVinculado) |
										   string.IsNullOrWhiteSpace(CodigoClienteSedeVinculado));

	/// <summary>
	/// InstanciaDB, Descripcion and the linked-client codes are ignored here; two null codes
	/// compare as equal.
	/// </summary>
	public bool Equals(InfoCompaniaSedeInv? other)
		=> other is not null
		  && string.Compare(this.Compania, other.Compania, true) == 0
		  && string.Compare(this.Sede, other.Sede, true) == 0
		  && string.Compare(this.Inv, other.Inv, true) == 0;
}
