/*
 * Search-result keys that wrap a typed code. ClaveBase<T> compares and hashes keys by Codigo. The
 * int, long and string subclasses show that code as both their Titulo and their ToString text.
 */
namespace PribeBex.Base.Fichas.ListadosRapidos.Claves;

public class ClaveBase : PribeBex.Prime.Tipos.IResultadoBusqueda
{
	public virtual string Titulo { get; }

	public string Sugestion { get; set; }
}

public class ClaveBase<T> : ClaveBase
{
	public T Codigo { get; set; }
	
	/// <summary>
	/// Two keys are equal only when both codes are non-null and equal, so a key with a null code is
	/// unequal to everything, itself included. For int and long codes the null checks always pass,
	/// so codes 5 and 5 match.
	/// </summary>
	public override bool Equals(object other)
	{
		return Codigo != null && other is ClaveBase<T> b && b.Codigo != null && Codigo.Equals(b.Codigo);
	}

	/// <summary>
	/// Falls back to the reference hash when Codigo is null, which fits with Equals never matching
	/// such keys.
	/// </summary>
	public override int GetHashCode() => Codigo is null ? base.GetHashCode() : Codigo.GetHashCode();
}

public class ClaveBaseInt : ClaveBase<int>
{
	public ClaveBaseInt() : base() { }

	public ClaveBaseInt(int codigo) : base() { Codigo = codigo; }

	public override string Titulo => Codigo.ToString();

	public override string ToString() => Titulo;

}

public class ClaveBaseLong : ClaveBase<long>
{
    public ClaveBaseLong() : base() { }

    public ClaveBaseLong(long codigo) : base() { Codigo = codigo; }

    public override string Titulo => Codigo.ToString();

    public override string ToString() => Titulo;

}

public class ClaveBaseString : ClaveBase<string>
{
	public ClaveBaseString() : base() { }

    public ClaveBaseString(string codigo) : base() { Codigo = codigo; }

    public override string Titulo => Codigo;

    public override string ToString() => Titulo;

}
