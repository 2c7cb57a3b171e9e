namespace PribeBex.Base.Res {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Texto {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Texto() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PribeBex.Base.Res.Texto", typeof(Texto).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AccionTransaccionAnuladaFemenino {
            get {
                return ResourceManager.GetString("AccionTransaccionAnuladaFemenino", resourceCulture);
            }
        }
        
        public static string AccionTransaccionAnuladaMasculino {
            get {
                return ResourceManager.GetString("AccionTransaccionAnuladaMasculino", resourceCulture);
            }
        }
        
        public static string AccionTransaccionBorradorFemenino {
            get {
                return ResourceManager.GetString("AccionTransaccionBorradorFemenino", resourceCulture);
            }
        }
        
        public static string AccionTransaccionBorradorMasculino {
            get {
                return ResourceManager.GetString("AccionTransaccionBorradorMasculino", resourceCulture);
            }
        }
        
        public static string AccionTransaccionFemenino {
            get {
                return ResourceManager.GetString("AccionTransaccionFemenino", resourceCulture);
            }
        }
        
        public static string AccionTransaccionGuardadaFemenino {
            get {
                return ResourceManager.GetString("AccionTransaccionGuardadaFemenino", resourceCulture);
            }
        }
        
        public static string AccionTransaccionGuardadaMasculino {
            get {
                return ResourceManager.GetString("AccionTransaccionGuardadaMasculino", resourceCulture);
            }
        }
        
        public static string AccionTransaccionMasculino {
            get {
                return ResourceManager.GetString("AccionTransaccionMasculino", resourceCulture);
            }
        }
        
        public static string AccionTransaccionReversadaFemenino {
            get {
                return ResourceManager.GetString("AccionTransaccionReversadaFemenino", resourceCulture);
            }
        }
        
        public static string AccionTransaccionReversadaMasculino {
            get {
                return ResourceManager.GetString("AccionTransaccionReversadaMasculino", resourceCulture);
            }
        }
        
        public static string AccionTransaccionValidaFemenino {
            get {
                return ResourceManager.GetString("AccionTransaccionValidaFemenino", resourceCulture);
            }
        }
        
        public static string AccionTransaccionValidaMasculino {
            get {
                return ResourceManager.GetString("AccionTransaccionValidaMasculino", resourceCulture);
            }
        }
        
        public static string PribeBex {
            get {
                return ResourceManager.GetString("PribeBex", resourceCulture);
            }
        }
        
        public static string BuenasNoches {
            get {
                return ResourceManager.GetString("BuenasNoches", resourceCulture);
            }
        }
        
        public static string BuenasTardes {
            get {
                return ResourceManager.GetString("BuenasTardes", resourceCulture);
            }
        }
        
        public static string BuenDia {
            get {
                return ResourceManager.GetString("BuenDia", resourceCulture);
            }
        }
        
        public static string BuenosDias {
            get {
                return ResourceManager.GetString("BuenosDias", resourceCulture);
            }
        }
        
        public static string CorTituloFactura {
            get {
                return ResourceManager.GetString("CorTituloFactura", resourceCulture);
            }
        }
        
        public static string CorTituloFacturaRed {
            get {
                return ResourceManager.GetString("CorTituloFacturaRed", resourceCulture);
            }
        }
        
        public static string CorTituloNControl {
            get {
                return ResourceManager.GetString("CorTituloNControl", resourceCulture);
            }
        }
        
        public static string CorTituloNControlRed {
            get {
                return ResourceManager.GetString("CorTituloNControlRed", resourceCulture);
            }
        }
        
        public static string CorTituloNCre {
            get {
                return ResourceManager.GetString("CorTituloNCre", resourceCulture);
            }
        }
        
        public static string CorTituloNCreC {
            get {
                return ResourceManager.GetString("CorTituloNCreC", resourceCulture);
            }
        }
        
        public static string CorTituloNCreCRed {
            get {
                return ResourceManager.GetString("CorTituloNCreCRed", resourceCulture);
            }
        }
        
        public static string CorTituloNCreRed {
            get {
                return ResourceManager.GetString("CorTituloNCreRed", resourceCulture);
            }
        }
        
        public static string CorTituloNDeb {
            get {
                return ResourceManager.GetString("CorTituloNDeb", resourceCulture);
            }
        }
        
        public static string CorTituloNDebC {
            get {
                return ResourceManager.GetString("CorTituloNDebC", resourceCulture);
            }
        }
        
        public static string CorTituloNDebCRed {
            get {
                return ResourceManager.GetString("CorTituloNDebCRed", resourceCulture);
            }
        }
        
        public static string CorTituloNDebRed {
            get {
                return ResourceManager.GetString("CorTituloNDebRed", resourceCulture);
            }
        }
        
        public static string CorTituloNe {
            get {
                return ResourceManager.GetString("CorTituloNe", resourceCulture);
            }
        }
        
        public static string CorTituloNeRed {
            get {
                return ResourceManager.GetString("CorTituloNeRed", resourceCulture);
            }
        }
        
        public static string CorTituloPres {
            get {
                return ResourceManager.GetString("CorTituloPres", resourceCulture);
            }
        }
        
        public static string CorTituloPresRed {
            get {
                return ResourceManager.GetString("CorTituloPresRed", resourceCulture);
            }
        }
        
        public static string CotTituloDevolucion {
            get {
                return ResourceManager.GetString("CotTituloDevolucion", resourceCulture);
            }
        }
        
        public static string CotTituloDevolucionRed {
            get {
                return ResourceManager.GetString("CotTituloDevolucionRed", resourceCulture);
            }
        }
        
        public static string CotTituloPedido {
            get {
                return ResourceManager.GetString("CotTituloPedido", resourceCulture);
            }
        }
        
        public static string CotTituloPedidoRed {
            get {
                return ResourceManager.GetString("CotTituloPedidoRed", resourceCulture);
            }
        }
        
        public static string DenominacionContribuyente {
            get {
                return ResourceManager.GetString("DenominacionContribuyente", resourceCulture);
            }
        }
        
        public static string DenominacionEstadoDepartamento {
            get {
                return ResourceManager.GetString("DenominacionEstadoDepartamento", resourceCulture);
            }
        }
        
        public static string DenominacionEstadoEstado {
            get {
                return ResourceManager.GetString("DenominacionEstadoEstado", resourceCulture);
            }
        }
        
        public static string DenominacionNoContribuyente {
            get {
                return ResourceManager.GetString("DenominacionNoContribuyente", resourceCulture);
            }
        }
        
        public static string DenominacionNoValido {
            get {
                return ResourceManager.GetString("DenominacionNoValido", resourceCulture);
            }
        }
        
        public static string DenominacionPersonaJuridica {
            get {
                return ResourceManager.GetString("DenominacionPersonaJuridica", resourceCulture);
            }
        }
        
        public static string DenominacionPersonaNatural {
            get {
                return ResourceManager.GetString("DenominacionPersonaNatural", resourceCulture);
            }
        }
        
        public static string DialogoGuardarArchivoRespuestaErrorPrompt {
            get {
                return ResourceManager.GetString("DialogoGuardarArchivoRespuestaErrorPrompt", resourceCulture);
            }
        }
        
        public static string DialogoGuardarArchivoRespuestaErrorTitulo {
            get {
                return ResourceManager.GetString("DialogoGuardarArchivoRespuestaErrorTitulo", resourceCulture);
            }
        }
        
        public static string DialogoGuardarArchivoRespuestaOKPrompt {
            get {
                return ResourceManager.GetString("DialogoGuardarArchivoRespuestaOKPrompt", resourceCulture);
            }
        }
        
        public static string DialogoGuardarArchivoRespuestaOKTitulo {
            get {
                return ResourceManager.GetString("DialogoGuardarArchivoRespuestaOKTitulo", resourceCulture);
            }
        }
        
        public static string DialogoVentanaGuardarTitulo {
            get {
                return ResourceManager.GetString("DialogoVentanaGuardarTitulo", resourceCulture);
            }
        }
        
        public static string DialogoVentanaTitulo {
            get {
                return ResourceManager.GetString("DialogoVentanaTitulo", resourceCulture);
            }
        }
        
        public static string DiaSemanaDomingo {
            get {
                return ResourceManager.GetString("DiaSemanaDomingo", resourceCulture);
            }
        }
        
        public static string DiaSemanaJueves {
            get {
                return ResourceManager.GetString("DiaSemanaJueves", resourceCulture);
            }
        }
        
        public static string DiaSemanaLunes {
            get {
                return ResourceManager.GetString("DiaSemanaLunes", resourceCulture);
            }
        }
        
        public static string DiaSemanaMartes {
            get {
                return ResourceManager.GetString("DiaSemanaMartes", resourceCulture);
            }
        }
        
        public static string DiaSemanaMiercoles {
            get {
                return ResourceManager.GetString("DiaSemanaMiercoles", resourceCulture);
            }
        }
        
        public static string DiaSemanaSabado {
            get {
                return ResourceManager.GetString("DiaSemanaSabado", resourceCulture);
            }
        }
        
        public static string DiaSemanaViernes {
            get {
                return ResourceManager.GetString("DiaSemanaViernes", resourceCulture);
            }
        }
        
        public static string Dummy {
            get {
                return ResourceManager.GetString("Dummy", resourceCulture);
            }
        }
        
        public static string EmailCredencialesNoConfiguradasException {
            get {
                return ResourceManager.GetString("EmailCredencialesNoConfiguradasException", resourceCulture);
            }
        }
        
        public static string EmailEmailNoEnviadoException {
            get {
                return ResourceManager.GetString("EmailEmailNoEnviadoException", resourceCulture);
            }
        }
        
        public static string ErrorNoEspecificado {
            get {
                return ResourceManager.GetString("ErrorNoEspecificado", resourceCulture);
            }
        }
        
        public static string EtiquetaIdentificacionFiscalCO {
            get {
                return ResourceManager.GetString("EtiquetaIdentificacionFiscalCO", resourceCulture);
            }
        }
        
        public static string EtiquetaIdentificacionFiscalDefecto {
            get {
                return ResourceManager.GetString("EtiquetaIdentificacionFiscalDefecto", resourceCulture);
            }
        }
        
        public static string EtiquetaIdentificacionFiscalDO {
            get {
                return ResourceManager.GetString("EtiquetaIdentificacionFiscalDO", resourceCulture);
            }
        }
        
        public static string EtiquetaIdentificacionFiscalMX {
            get {
                return ResourceManager.GetString("EtiquetaIdentificacionFiscalMX", resourceCulture);
            }
        }
        
        public static string EtiquetaIdentificacionFiscalPE {
            get {
                return ResourceManager.GetString("EtiquetaIdentificacionFiscalPE", resourceCulture);
            }
        }
        
        public static string EtiquetaIdentificacionFiscalVE {
            get {
                return ResourceManager.GetString("EtiquetaIdentificacionFiscalVE", resourceCulture);
            }
        }
        
        public static string ExportarArbolError {
            get {
                return ResourceManager.GetString("ExportarArbolError", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempo {
            get {
                return ResourceManager.GetString("FechaHaceTiempo", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempo1Anno {
            get {
                return ResourceManager.GetString("FechaHaceTiempo1Anno", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempo1Dia {
            get {
                return ResourceManager.GetString("FechaHaceTiempo1Dia", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempo1Hora {
            get {
                return ResourceManager.GetString("FechaHaceTiempo1Hora", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempo1Mes {
            get {
                return ResourceManager.GetString("FechaHaceTiempo1Mes", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempo1Minuto {
            get {
                return ResourceManager.GetString("FechaHaceTiempo1Minuto", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempo1Segundo {
            get {
                return ResourceManager.GetString("FechaHaceTiempo1Segundo", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempoAnnos {
            get {
                return ResourceManager.GetString("FechaHaceTiempoAnnos", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempoDias {
            get {
                return ResourceManager.GetString("FechaHaceTiempoDias", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempoHoras {
            get {
                return ResourceManager.GetString("FechaHaceTiempoHoras", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempoMeses {
            get {
                return ResourceManager.GetString("FechaHaceTiempoMeses", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempoMinutos {
            get {
                return ResourceManager.GetString("FechaHaceTiempoMinutos", resourceCulture);
            }
        }
        
        public static string FechaHaceTiempoSegundos {
            get {
                return ResourceManager.GetString("FechaHaceTiempoSegundos", resourceCulture);
            }
        }
        
        public static string FiltroPredeterminadoAperturaArchivo {
            get {
                return ResourceManager.GetString("FiltroPredeterminadoAperturaArchivo", resourceCulture);
            }
        }
        
        public static string FiltroPredeterminadoArchivosImagenes {
            get {
                return ResourceManager.GetString("FiltroPredeterminadoArchivosImagenes", resourceCulture);
            }
        }
        
        public static string FiltroPredeterminadoArchivosXML {
            get {
                return ResourceManager.GetString("FiltroPredeterminadoArchivosXML", resourceCulture);
            }
        }
        
        public static string FiltroPredeterminadoArchivosZIP {
            get {
                return ResourceManager.GetString("FiltroPredeterminadoArchivosZIP", resourceCulture);
            }
        }
        
        public static string FiltroPredeterminadoExcel {
            get {
                return ResourceManager.GetString("FiltroPredeterminadoExcel", resourceCulture);
            }
        }
        
        public static string GMCID {
            get {
                return ResourceManager.GetString("GMCID", resourceCulture);
            }
        }
        
        public static string GMCS {
            get {
                return ResourceManager.GetString("GMCS", resourceCulture);
            }
        }
        
        public static string HeaderCodigo {
            get {
                return ResourceManager.GetString("HeaderCodigo", resourceCulture);
            }
        }
        
        public static string HeaderDescripcion {
            get {
                return ResourceManager.GetString("HeaderDescripcion", resourceCulture);
            }
        }
        
        public static string ImportarArbolError {
            get {
                return ResourceManager.GetString("ImportarArbolError", resourceCulture);
            }
        }
        
        public static string ImportarArbolProgresoItemGuardarDB {
            get {
                return ResourceManager.GetString("ImportarArbolProgresoItemGuardarDB", resourceCulture);
            }
        }
        
        public static string ImportarArbolProgresoItemLeerArchivo {
            get {
                return ResourceManager.GetString("ImportarArbolProgresoItemLeerArchivo", resourceCulture);
            }
        }
        
        public static string ImportarArbolProgresoTitulo {
            get {
                return ResourceManager.GetString("ImportarArbolProgresoTitulo", resourceCulture);
            }
        }
        
        public static string IntervaloAnterior {
            get {
                return ResourceManager.GetString("IntervaloAnterior", resourceCulture);
            }
        }
        
        public static string IntervaloFechaAnno {
            get {
                return ResourceManager.GetString("IntervaloFechaAnno", resourceCulture);
            }
        }
        
        public static string IntervaloFechaDia {
            get {
                return ResourceManager.GetString("IntervaloFechaDia", resourceCulture);
            }
        }
        
        public static string IntervaloFechaMes {
            get {
                return ResourceManager.GetString("IntervaloFechaMes", resourceCulture);
            }
        }
        
        public static string IntervaloFechaSemana {
            get {
                return ResourceManager.GetString("IntervaloFechaSemana", resourceCulture);
            }
        }
        
        public static string IntervaloHastaHoy {
            get {
                return ResourceManager.GetString("IntervaloHastaHoy", resourceCulture);
            }
        }
        
        public static string MensajeErrorApiConexion {
            get {
                return ResourceManager.GetString("MensajeErrorApiConexion", resourceCulture);
            }
        }
        
        public static string MensajeErrorApiCredencialesInvalidasException {
            get {
                return ResourceManager.GetString("MensajeErrorApiCredencialesInvalidasException", resourceCulture);
            }
        }
        
        public static string MensajeErrorApiObjeto {
            get {
                return ResourceManager.GetString("MensajeErrorApiObjeto", resourceCulture);
            }
        }
        
        public static string MensajeErrorApiServerBusyConexion {
            get {
                return ResourceManager.GetString("MensajeErrorApiServerBusyConexion", resourceCulture);
            }
        }
        
        public static string MensajeErrorDescargar {
            get {
                return ResourceManager.GetString("MensajeErrorDescargar", resourceCulture);
            }
        }
        
        public static string MensajeErrorExtraer {
            get {
                return ResourceManager.GetString("MensajeErrorExtraer", resourceCulture);
            }
        }
        
        public static string MensajeErrorExtraerNoHayArchivo {
            get {
                return ResourceManager.GetString("MensajeErrorExtraerNoHayArchivo", resourceCulture);
            }
        }
        
        public static string MensajeErrorGmailConexion {
            get {
                return ResourceManager.GetString("MensajeErrorGmailConexion", resourceCulture);
            }
        }
        
        public static string MensajeErrorGmailEstandar {
            get {
                return ResourceManager.GetString("MensajeErrorGmailEstandar", resourceCulture);
            }
        }
        
        public static string MensajeErrorSeRequierePrivilegiosAdmin {
            get {
                return ResourceManager.GetString("MensajeErrorSeRequierePrivilegiosAdmin", resourceCulture);
            }
        }
        
        public static string MensajeExcepcionTitulo1 {
            get {
                return ResourceManager.GetString("MensajeExcepcionTitulo1", resourceCulture);
            }
        }
        
        public static string MensajeExcepcionTitulo2 {
            get {
                return ResourceManager.GetString("MensajeExcepcionTitulo2", resourceCulture);
            }
        }
        
        public static string MensajeRIFInvalido {
            get {
                return ResourceManager.GetString("MensajeRIFInvalido", resourceCulture);
            }
        }
        
        public static string NombreCodigo {
            get {
                return ResourceManager.GetString("NombreCodigo", resourceCulture);
            }
        }
        
        public static string PaginacionMedios {
            get {
                return ResourceManager.GetString("PaginacionMedios", resourceCulture);
            }
        }
        
        public static string PaginacionPrimeros {
            get {
                return ResourceManager.GetString("PaginacionPrimeros", resourceCulture);
            }
        }
        
        public static string PaginacionUltimos {
            get {
                return ResourceManager.GetString("PaginacionUltimos", resourceCulture);
            }
        }
        
        public static string PeriodoRangoFecha {
            get {
                return ResourceManager.GetString("PeriodoRangoFecha", resourceCulture);
            }
        }
        
        public static string PeriodoRangoFechaAnno {
            get {
                return ResourceManager.GetString("PeriodoRangoFechaAnno", resourceCulture);
            }
        }
        
        public static string PeriodoRangoFechaDia {
            get {
                return ResourceManager.GetString("PeriodoRangoFechaDia", resourceCulture);
            }
        }
        
        public static string PeriodoRangoFechaMes {
            get {
                return ResourceManager.GetString("PeriodoRangoFechaMes", resourceCulture);
            }
        }
        
        public static string PeriodoSemana {
            get {
                return ResourceManager.GetString("PeriodoSemana", resourceCulture);
            }
        }
        
        public static string ProgresoDescarga {
            get {
                return ResourceManager.GetString("ProgresoDescarga", resourceCulture);
            }
        }
        
        public static string Quincena1 {
            get {
                return ResourceManager.GetString("Quincena1", resourceCulture);
            }
        }
        
        public static string Quincena2 {
            get {
                return ResourceManager.GetString("Quincena2", resourceCulture);
            }
        }
        
        public static string TituloAlmacen {
            get {
                return ResourceManager.GetString("TituloAlmacen", resourceCulture);
            }
        }
        
        public static string TituloMercanciaCosto {
            get {
                return ResourceManager.GetString("TituloMercanciaCosto", resourceCulture);
            }
        }
        
        public static string TituloMercanciaExistencia {
            get {
                return ResourceManager.GetString("TituloMercanciaExistencia", resourceCulture);
            }
        }
        
        public static string TituloMercanciaMoneda {
            get {
                return ResourceManager.GetString("TituloMercanciaMoneda", resourceCulture);
            }
        }
        
        public static string TituloMercanciaPrecio {
            get {
                return ResourceManager.GetString("TituloMercanciaPrecio", resourceCulture);
            }
        }
        
        public static string TituloMercanciaPresentacion {
            get {
                return ResourceManager.GetString("TituloMercanciaPresentacion", resourceCulture);
            }
        }
        
        public static string WebApiMotivoEnviarEmail {
            get {
                return ResourceManager.GetString("WebApiMotivoEnviarEmail", resourceCulture);
            }
        }
    }
}
