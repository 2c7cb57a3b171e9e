/*
 * Checks the page arithmetic and labels of Paginacion, and that the ClaveBase keys compare by
 * their code.
 */
using PribeBex.Base.Fichas.ElementosBusqueda;
using PribeBex.Base.Fichas.ListadosRapidos.Claves;
using Xunit;

namespace Tests.PribeBex;

public class PaginacionTests
{
    [Fact]
    public void UltimaPaginaSinSiguienteYConAnterior()
    {
        // An offset of 20 out of 25 is the last page: there is no next page, the previous offset
        // is 20 − 10 = 10, and 5 elements remain.
        var p = new Paginacion { Offset = 20, LimitePagina = 10, TotalElementos = 25 };
        Assert.False(p.TieneSiguienteOffset);
        Assert.Equal(10, p.AnteriorOffset);
        Assert.Equal("Últimos 5 elementos", p.ToString());
    }

    [Fact]
    public void AplicarTomaLaPaginaYEtiquetaLosPrimerosYMedios()
    {
        var p = new Paginacion { Offset = 10, LimitePagina = 10, TotalElementos = 35 };
        // Aplicar skips Offset items and takes LimitePagina, so 0..34 yields 10..19, which is
        // labelled 11 to 20 when counted from one.
        Assert.Equal(Enumerable.Range(10, 10), p.Aplicar(Enumerable.Range(0, 35).AsQueryable()));
        Assert.Equal("Elementos del 11 al 20", p.ToString());
        p.Offset = 0;
        Assert.Equal("Primeros 10 elementos", p.ToString());
        p.TotalElementos = 5;
        // When all 5 elements fit on one page, there is no label.
        Assert.Null(p.ToString());
    }

    [Fact]
    public void ClavesSeComparanPorCodigo()
    {
        Assert.Equal(new ClaveBaseInt(5), new ClaveBaseInt(5));
        Assert.NotEqual(new ClaveBaseLong(5), new ClaveBaseLong(6));
        Assert.Equal(new ClaveBaseString("A").GetHashCode(), new ClaveBaseString("A").GetHashCode());
        // Two keys with null codes are not equal.
        Assert.NotEqual(new ClaveBaseString(null), new ClaveBaseString(null));
        Assert.Equal("7", new ClaveBaseInt(7).Titulo);
    }
}
