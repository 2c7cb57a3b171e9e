/*
 * Exercises the record, search-list and transaction base classes through small subclasses: a field
 * whose validity is fixed when it is built, a record that loads without a database, a list that
 * pages over five in-memory items, and a transaction whose operations all return false. Each
 * assertion shows what the base code computes for paging, parent and child load state, dirty and
 * validation state, success messages, the concurrency check, exchange rates, annotation validity
 * and toasts.
 */
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.Messaging;
using PribeBex.Base.Fichas;
using PribeBex.Base.Fichas.ElementosBusqueda;
using PribeBex.Base.Fichas.ListadosRapidos.Claves;
using PribeBex.Base.Modelos.BO.Dinero;
using PribeBex.Base.Modelos.DB;
using PribeBex.Base.Modelos.Fichas;
using PribeBex.Base.Modelos.Fichas.Campos;
using PribeBex.Base.Modelos.Transacciones;
using PribeBex.Base.MVVM;
using PribeBex.Base.MVVM.Mensajes;
using Xunit;

namespace Tests.PribeBexBase;

public class FichasTests
{
    /// <summary>
    /// Valido returns the constructor's valido flag. On failure it sets the error text to Nombre
    /// plus " requerido", which the joined validation text is later checked against.
    /// </summary>
    class Campo(string nombre, bool valido) : IFichaCampoBase
    {
        public string Nombre { get; set; } = nombre;
        public bool EstaDirty { get; set; }
        public string TextoErrorValidacion { get; set; }
        public string TituloEtiqueta { get; set; }
        public bool AplicaComoParametro { get; set; }
        public Type TipoValor => typeof(string);
        public string CategoriaListadoBusqueda { get; set; }
        public bool Ocultable { get; set; }
        public bool Oculto { get; set; }
        public object Valor;
        /// <summary>
        /// Limpiar clears both the value and the dirty flag, and SetValor sets the flag again.
        /// HayCampoDirty reads that flag.
        /// </summary>
        public void Limpiar() { Valor = null; EstaDirty = false; }
        public bool Valido() { TextoErrorValidacion = valido ? null : Nombre + " requerido"; return valido; }
        public void SetValor(object value) { Valor = value; EstaDirty = true; }
        public object GetValor() => Valor;
        public string GetValorString(bool extendido = true) => Valor?.ToString();
    }

    class Ficha : FichaBase
    {
        public override void InicializarCampos() { }
        public override bool BaseGuardarDesdeCodigo(ClaveBase claves, bool eliminar, ref Exception excepcion) => true;
        /// <summary>
        /// The assignment sets CargadoOk and also yields true as the return value. A load changes
        /// nothing else.
        /// </summary>
        public override bool BaseCargarDesdeCodigo(ClaveBase claves) => CargadoOk = true;
    }

    class Listado : ListadoBusquedaBase<ElementoBaseClaveString>
    {
        /// <summary>
        /// Five items A to E, each keyed by its letter and described as "Elemento" plus that
        /// letter, so a search for "Elemento" matches all five.
        /// </summary>
        public readonly List<ElementoBaseClaveString> Datos = [.. "ABCDE".Select(c => new ElementoBaseClaveString { ClavePrincipal = new(c.ToString()), Descripcion = "Elemento " + c })];

        protected override bool AccionRealizarBusqueda(string termino, ParametroRevisarTransaccion? filtro, DesplazamientoRegistro? desplazamiento = null, int? desde = null, int? maximo = null)
        {
            // A null term keeps every item. Otherwise the match is a case-sensitive substring test
            // on the description.
            var filtrados = Datos.Where(d => termino == null || d.Descripcion.Contains(termino)).ToList();
            // Paging defaults to offset 0 and two items per page. TotalElementos is the count
            // before paging, so it reports 5 while only two items are listed.
            Paginacion = new Paginacion { Offset = desde ?? 0, LimitePagina = maximo ?? 2, TotalElementos = filtrados.Count };
            Listado = Paginacion.Aplicar(filtrados.AsQueryable()).ToList();
            return true;
        }
    }

    class Factura : TransaccionBaseBaseBase
    {
        /// <summary>
        /// The tests use only the title, gender flag, state and concurrency members that come from
        /// the base class.
        /// </summary>
        public override ListadoBusquedaBaseBase ListadoBusquedaParaIniciarNuevo => null;
        public override ListadoBusquedaBaseBase ListadoBusquedaParaRevisar => null;
        public override void InicializarCampos() { }
        public override void Limpiar() { }
        public override bool AbrirDesdeRevisar(ElementoBase elemento) => false;
        public override bool Anular() => false;
        public override bool EliminarBorrador() => false;
        public override bool EliminarPendiente() => false;
        public override bool Guardar(EstadoTransaccion nuevoEstado) => false;
        public override bool GuardarBorrador() => false;
        public override bool GuardarPendiente() => false;
        public override bool IniciarNuevo(ElementoBase sujeto, bool esCopia) => false;
        public override bool ReAbrir() => false;
        public override bool Reversar() => false;
        public override bool Validar() => false;
    }

    public class Formulario : BaseDataFormObject
    {
        [Required] public string Nombre { get; set; }
    }

    [Fact]
    public void ListadoDeBusquedaPaginado()
    {
        var listado = new Listado();
        // Showing the list runs the search with the defaults above, which gives the first page, A
        // and B. ToString puts the description first and the code in brackets.
        Assert.True(listado.AccionMostrarListado());
        Assert.Equal(["Elemento A (A)", "Elemento B (B)"], listado.Listado.Select(e => e.ToString()));
        Assert.True(listado.RealizarBusqueda("Elemento", null, null, null, 2));
        // After a first page of two, SiguienteOffset is 2, so this page holds C and D. "ignorado"
        // matches no description, so the test expects a later page to keep the earlier search
        // term.
        Assert.True(listado.RealizarBusqueda("ignorado", null, null, listado.Paginacion.SiguienteOffset, 2));
        Assert.Equal(["C", "D"], listado.Listado.Select(e => e.ClavePrincipal.Codigo));
        Assert.Equal(5, listado.TotalElementos);
    }

    [Fact]
    public void FichaConSubFichasYCampos()
    {
        var ficha = new Ficha();
        var hija = new Ficha();
        // Assigning SubFichas links each child back to the parent through FichaPadre.
        ficha.SubFichas = [new SubFicha(hija)];
        Assert.Same(ficha, hija.FichaPadre);
        ficha.BaseCargarDesdeCodigo(null);
        // The parent has loaded but its child has not. The test expects CargadoOk to stay false
        // until every sub-record has also loaded.
        Assert.False(ficha.CargadoOk);
        hija.BaseCargarDesdeCodigo(null);
        Assert.True(ficha.CargadoOk);

        var nombre = new Campo("Nombre", true);
        ficha.Campos.Add(nombre);
        nombre.SetValor("Ana");
        Assert.True(ficha.Campos.HayCampoDirty() && ficha.Campos.Valido());
        ficha.Limpiar();
        Assert.False(ficha.Campos.HayCampoDirty());
        ficha.Campos.Add(new Campo("Codigo", false));
        ficha.Campos.Add(new Campo("Fecha", false));
        Assert.False(ficha.Campos.Valido());
        // The messages come back in the order the fields were added, one per line. Trim removes
        // the surrounding line breaks before the split.
        Assert.Equal(["Codigo requerido", "Fecha requerido"], ficha.Campos.TextoValidacion().Trim().Split(Environment.NewLine));
    }

    [Fact]
    public void MensajeDeTransaccion()
    {
        var factura = new Factura { TituloSingular = "Factura", EstadoActual = EstadoTransaccion.Anulada };
        // With the default gender the state word is feminine. The expected text has two spaces
        // between the title and that word.
        Assert.Equal("Factura  anulada", TransaccionBaseBaseBase.MensajeExitoAccionTransaccion(factura));
        Assert.True(factura.ConcurrenciaOK());
        // Setting one value and then validating against a different one is a mismatch. After it,
        // the transaction no longer reports its concurrency as OK.
        factura.SemaforoConcurrencia.EstablecerValor([1]);
        factura.SemaforoConcurrencia.Validar([2]);
        Assert.False(factura.ConcurrenciaOK());
        factura.Femenino = false;
        factura.EstadoActual = EstadoTransaccion.Valida;
        Assert.EndsWith(" validado", TransaccionBaseBaseBase.MensajeExitoAccionTransaccion(factura));
    }

    [Fact]
    public void SemaforoDeConcurrencia()
    {
        // The semaphore was created with [1, 2], so [1, 3] fails and HuboError is set.
        var semaforo = new SemaforoConcurrencia([1, 2]);
        Assert.False(semaforo.Validar([1, 3]));
        Assert.True(semaforo.HuboError);
        semaforo.EstablecerValor([1, 2]);
        Assert.True(semaforo.Validar([1, 2]));
        semaforo.EstablecerValor([1, 2]);
        // On a mismatch TryValidar throws instead of returning false, and the message names the
        // record it was given.
        Assert.Equal("Pedido fue modificado por otro usuario; vuelva a cargarlo antes de guardar",
            Assert.Throws<Exception>(() => semaforo.TryValidar([9], "Pedido")).Message);
    }

    [Fact]
    public void TasasDeCambio()
    {
        Assert.True(Monedas.TieneTasaDeCambioOk(TasaDeCambio.NuevaTasaDeCambio(36.5m, Monedas.MONEDA_VES)));
        Assert.False(Monedas.TieneTasaDeCambioOk(TasaDeCambio.NuevaTasaDeCambio(0, Monedas.MONEDA_VES)));
        Assert.False(TasaDeCambio.NuevaTasaDeCambio(1, null).Valido);
        // The formatted amount is the symbol, a space, comma thousands separators and two
        // decimals.
        Assert.Equal("$ 1,234.50", new Divisa { Simbolo = "$", CodigoMoneda = "USD" }.MontoFormateado(1234.5m));
    }

    [Fact]
    public void FormularioValidoYToasts()
    {
        Assert.False(new Formulario().EsValido);
        Assert.True(new Formulario { Nombre = "Ana" }.EsValido);

        // A private messenger keeps toasts sent elsewhere out of this list. The list is itself the
        // recipient, and the local variable keeps it alive for the weak reference.
        var mensajero = new WeakReferenceMessenger();
        var recibidos = new List<MensajeToast>();
        mensajero.Register<NuevoToastMessage>(recibidos, (r, m) => ((List<MensajeToast>)r).Add(m.Value));
        mensajero.ToastError("falló");
        // Assert.Equal compares the received MensajeToast with a new one by value, so both the
        // type and the text must match.
        Assert.Equal([new MensajeToast(TipoMensajeToast.Error, "falló")], recibidos);
    }
}
