/*
 * Checks date helpers, Spanish number words, e-mail validation, salted MD5, tax-ID labels, MEID
 * conversion, raw-print emulation and templates, the print queue, selectable rows, key-based
 * hashing and form validation, using small local test doubles.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;
using PribeBex.Base.Fichas.ElementosBusqueda;
using PribeBex.Base.Fichas.ListadosRapidos.Claves;
using PribeBex.Base.Modelos.Fichas.Renglones;
using PribeBex.Base.MVVM;
using PribeBex.Base.Tipos;
using PribeBex.Base.Tipos.Semanas;
using PribeBex.Base.UI.Controles.Models;
using PribeBex.Base.Utils;
using PribeBex.Base.Utils.Cifrado;
using PribeBex.Base.Utils.Fiscal;
using PribeBex.Base.Utils.Imei;
using PribeBex.Base.Utils.RawPrint;
using PribeBex.Base.Utils.RawPrint.ConvertidoresCampos;
using PribeBex.Base.Utils.Texto;
using Xunit;

namespace Tests.PribeBexBase;

// Each group checks a rule whose wrong result was mended.
public class CorreccionesTests
{
    [Fact]
    public void Fechas_DomingoMesesYPrimeraSemanaDelAnno()
    {
        Assert.Equal("Domingo", Fechas.NombreDiaSemana(DayOfWeek.Sunday));
        // Forty-five days is described as one month.
        Assert.Equal("un mes", Fechas.DescripcionLapso(TimeSpan.FromDays(45)));
        // 1 Jan 2023, a Sunday, belongs to the week starting Monday 26 Dec 2022; 1 Jan 2025, a
        // Wednesday, belongs to the week starting Monday 30 Dec 2024.
        Assert.Equal(new DateTime(2022, 12, 26), Fechas.PrimeraFechaDeSemana(new DateTime(2023, 1, 1)));
        Assert.Equal(new DateTime(2024, 12, 30), Fechas.PrimeraFechaDeSemana(new DateTime(2025, 1, 1)));
        Assert.EndsWith("08:00:00 a 14:30:00", new RangoFechas(new DateTime(2024, 5, 2, 8, 0, 0), new DateTime(2024, 5, 2, 14, 30, 0)).DescripcionHoras);
        var finDeSemana = new DiasSeleccionadosSemana();
        finDeSemana.Sabado.Seleccionado = finDeSemana.Domingo.Seleccionado = true;
        Assert.Equal(2, finDeSemana.NumeroDiasSeleccionados);
    }

    [Fact]
    public void Numeros_MillonesSinDobleEspacio()
    {
        // Millions and thousands join with single spaces, and cents are written as a two-digit
        // fraction over 100.
        Assert.Equal("DOS MILLONES QUINIENTOS MIL CON 00/100", 2500000m.Enletras());
        Assert.Equal("CIEN CON 05/100", 100.05m.Enletras());
        // Before MIL, 21 is shortened to VEINTIUN; standing alone it stays VEINTIUNO.
        Assert.Equal("VEINTIUN MIL QUINIENTOS CON 00/100", 21500m.Enletras());
        Assert.Equal("TREINTA Y UN MILLONES CON 00/100", 31000000m.Enletras());
        Assert.Equal("CIENTO UN MIL CON 00/100", 101000m.Enletras());
        Assert.Equal("VEINTIUNO CON 00/100", 21m.Enletras());
    }

    [Fact]
    public void Validacion_DireccionesDeCorreoComunes()
    {
        Assert.True(Validacion.DireccionEmail("ab@example.com"));
        Assert.True(Validacion.DireccionEmail("a.b.c@example.com"));
        Assert.False(Validacion.DireccionEmail("a@b"));
    }

    [Fact]
    public void MD5_VerificaLosBytesRecibidos()
    {
        var bytes = Encoding.UTF8.GetBytes("abc");
        // Expected layout: the MD5 of text plus salt, with SALT inserted at index 10 and then "10"
        // at index 3; Verify must take it apart for both byte and string input.
        var hash = new MD5().Encrypt("abcSALT").Insert(10, "SALT").Insert(3, "10");
        Assert.True(new MD5().Verify(ref bytes, hash));
        Assert.True(new MD5().Verify("abc", hash));
    }

    [Fact]
    public void InfoFiscalPE_DigitoTruncado()
    {
        // An 11-digit number for country pe is labelled RUC.
        Assert.Equal("RUC", InfoFiscal.ObtenerInfoFiscalPaisID("20131312955", "pe").EtiquetaInfoFiscal);
    }

    [Fact]
    public void Meid_ConversionesCompletas()
    {
        Assert.Equal("3", DecimalHexConverter.ConvertDecimalToHex(3));
        Assert.Equal("FF", DecimalHexConverter.ConvertDecimalToHex(255));
        // The 18 decimal digits split into 10 and 8: 2684354560 is A0000000 and 00009001 is
        // 002329; in the reverse call, the 15th character does not change the result.
        Assert.Equal("A0000000002329", Meid.ASerialCDMAHex("268435456000009001"));
        Assert.Equal("268435456000009001", Meid.ASerialCDMADec("A00000000023299"));
    }

    [Fact]
    public void Impresion_EmulacionesCamposColaPlantillasYCierres()
    {
        // Under ESC/P, <q>x</q> becomes the text followed by a line feed.
        Assert.Equal("x\n", Encoding.ASCII.GetString(new EmulacionImpresionEscP().Sustituir("<q>x</q>")));

        var convertidor = new ConvertidorCampoTexto();
        var tag = new Tag("<ct Monto>", "Monto", 0);
        // Decimals print without trailing zeros: 10.00 gives 10 and 12.50 gives 12.5.
        Assert.Equal(["100", "10", "12.5"], new object[] { 100m, 10.00m, 12.50m }.Select(v => convertidor.Convertir(tag, v)));

        var plantilla = new ImpresionTextoPlantilla("<enc_i>Hola</enc_i><detalle>x</detalle>", [new { A = 1 }]);
        plantilla.Procesar();
        Assert.True(plantilla.Valido);
        Assert.Empty(plantilla.LipPie);

        var ticket = new TextoPlano(10);
        ticket.Lineas.Add(new TextoPlanoLinea("Hola", "centrar"));
        // Centering on 10 columns gives ESC a 1, then Hola padded with 6 spaces to 10 columns,
        // then a line feed.
        Assert.Equal([0x1B, 0x61, 0x01, (byte)'H', (byte)'o', (byte)'l', (byte)'a', .. Enumerable.Repeat((byte)' ', 6), 0x0A],
            new EmulacionImpresionEscPos().Sustituir(ticket.TotalLineas().Single()));

        var bienvenida = new TextoPlano(30);
        bienvenida.Lineas.Add(new TextoPlanoLinea("BIENVENIDOS A LA TIENDA LA ESQUINA", AlineacionTexto.Centro, false, null));
        // The 34 characters wrap at a word boundary and each piece is centred: the 26-character
        // piece gets 2 spaces on each side, and ESQUINA gets 11 before and 12 after.
        Assert.Equal(["  BIENVENIDOS A LA TIENDA LA  ", "           ESQUINA            "], bienvenida.TotalLineas());
    }

    class Impresora : IRawPrinter
    {
        /// <summary>
        /// Raised on each print call, so the test can count how many times the queue printed.
        /// </summary>
        public int Impresiones;
        public string RutaImpresora { get; set; } = "memoria";
        public DocumentoTextoRaw Documento { get; set; } = new(new EmulacionImpresionEscPos(), new());
        public Task<bool> Impresion(string printerAddress, DocumentoTextoRaw documento) => Impresion();
        public Task<bool> Impresion() => Task.FromResult(++Impresiones > 0);
    }

    [Fact]
    public async Task ColaRawPrinter_NoImprimeDosVeces()
    {
        var impresora = new Impresora();
        var cola = new ColaRawPrinter();
        cola.Agregar(impresora);
        await cola.Procesar();
        // A second Procesar on the same queue must not print the job again.
        await cola.Procesar();
        Assert.Equal(1, impresora.Impresiones);
    }

    class Renglones : ListadoRenglonesSeleccionable<RenglonSeleccionable>
    {
        public Renglones(int n)
        {
            // Each row's marking callback is set to the list's own handler, which is how selection
            // changes reach ListadoSeleccionado.
            _listado = [.. Enumerable.Range(0, n).Select(_ => new RenglonSeleccionable())];
            _listado.ForEach(r => r.AccionElementoMarcado = AccionElementoMarcado);
        }
    }

    [Fact]
    public void ListadoRenglonesSeleccionable_DeseleccionaEnMultiseleccion()
    {
        var renglones = new Renglones(2);
        var (a, b) = (renglones.Listado[0], renglones.Listado[1]);
        a.Seleccionado = true;
        b.Seleccionado = true;
        a.Seleccionado = false;
        // Unselecting a in multi-selection removes it and leaves only b.
        Assert.Equal([b], renglones.ListadoSeleccionado);
        renglones.Limpiar();
        Assert.Empty(renglones.ListadoSeleccionado);

        renglones = new Renglones(3);
        renglones.Listado[2].Seleccionado = true;
        renglones.Listado.ForEach(r => r.Seleccionado = true);
        // The order follows selection: row 2 comes first, then 0 and 1, and selecting row 2 again
        // adds no duplicate.
        Assert.Equal([renglones.Listado[2], renglones.Listado[0], renglones.Listado[1]], renglones.ListadoSeleccionado);
    }

    [Fact]
    public void ElementoBase_HashPorClave()
    {
        var conjunto = new HashSet<ElementoBaseClaveString>
        {
            new() { ClavePrincipal = new ClaveBaseString("X") },
            new() { ClavePrincipal = new ClaveBaseString("X") }
        };
        // Two elements with equal keys hash and compare alike, so the set keeps one;
        // SelectorOpcion also matches by number, ignoring its text.
        Assert.Single(conjunto);
        Assert.Contains(new SelectorOpcion(3, "Otra"), new HashSet<SelectorOpcion> { new(3, "Tres") });
    }

    public class Rango : BaseDataFormObject
    {
        private decimal monto;
        [Range(1, 10)] public int Valor { get; set; }
        /// <summary>
        /// Setting the value through ActualizarCampo raises change notice for Monto and then for
        /// EsValido.
        /// </summary>
        public decimal Monto { get => monto; set => ActualizarCampo(ref monto, value); }
    }

    [Fact]
    public void BaseDataFormObject_ValidaTodosLosAtributos()
    {
        // 50 lies outside the Range(1, 10) on Valor, so validation fails.
        Assert.False(new Rango { Valor = 50 }.EsValido);
        Assert.True(new Rango { Valor = 5 }.EsValido);

        var cambios = new List<string>();
        var rango = new Rango();
        rango.PropertyChanged += (_, e) => cambios.Add(e.PropertyName);
        rango.Monto = 3;
        Assert.Equal(["Monto", "EsValido"], cambios);
    }
}
