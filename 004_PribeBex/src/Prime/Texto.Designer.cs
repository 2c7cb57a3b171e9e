namespace PribeBex.Prime {
    /// A strongly-typed resource class, for looking up localized strings, etc.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Texto {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Texto() {
        }
        
        /// Returns the cached ResourceManager instance used by this class.
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PribeBex.Prime.Texto", typeof(Texto).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// Looks up a localized string similar to El texto de la prueba antispam es requerido..
        public static string CaptchaChallengeModelCaptchaTextRequired {
            get {
                return ResourceManager.GetString("CaptchaChallengeModelCaptchaTextRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to {0} bases de datos activas...
        public static string DashBoardCardBaseDeDatosActivaPlural {
            get {
                return ResourceManager.GetString("DashBoardCardBaseDeDatosActivaPlural", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Base de datos activa....
        public static string DashBoardCardBaseDeDatosActivaSingular {
            get {
                return ResourceManager.GetString("DashBoardCardBaseDeDatosActivaSingular", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to {0} bases de datos creadas en total...
        public static string DashBoardCardBaseDeDatosCreadaPlural {
            get {
                return ResourceManager.GetString("DashBoardCardBaseDeDatosCreadaPlural", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to 1 base de datos creada en total...
        public static string DashBoardCardBaseDeDatosCreadaSingular {
            get {
                return ResourceManager.GetString("DashBoardCardBaseDeDatosCreadaSingular", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to 1 pc con esta licencia....
        public static string DescripcionUnComputador {
            get {
                return ResourceManager.GetString("DescripcionUnComputador", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to {0} pcs con esta licencia....
        public static string DescripcionVariosComputadores {
            get {
                return ResourceManager.GetString("DescripcionVariosComputadores", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to El nombre es requerido para licencias nuevas con más de un local permitidos.
        public static string LicenciaModelNombreRequired {
            get {
                return ResourceManager.GetString("LicenciaModelNombreRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to El representante es requerido para licencias nuevas con más de un local permitidos.
        public static string LicenciaModelRepresentanteRequired {
            get {
                return ResourceManager.GetString("LicenciaModelRepresentanteRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to El termino de búsqueda es opcional, pero si se provee, debe tener al menos 3 caracteres.
        public static string LicenciaTerminoDeBusquedaRequired {
            get {
                return ResourceManager.GetString("LicenciaTerminoDeBusquedaRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to La dirección es requerida para locales nuevos.
        public static string LocalModelDomicilioRequired {
            get {
                return ResourceManager.GetString("LocalModelDomicilioRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to El representante es requerido para locales nuevos.
        public static string LocalModelRepresentanteRequired {
            get {
                return ResourceManager.GetString("LocalModelRepresentanteRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Local de almacén.
        public static string LocalModelTipoLocalAlmacen {
            get {
                return ResourceManager.GetString("LocalModelTipoLocalAlmacen", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Local para eventos.
        public static string LocalModelTipoLocalEventos {
            get {
                return ResourceManager.GetString("LocalModelTipoLocalEventos", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Local de franquicia.
        public static string LocalModelTipoLocalFranquicia {
            get {
                return ResourceManager.GetString("LocalModelTipoLocalFranquicia", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Local de oficina.
        public static string LocalModelTipoLocalOficina {
            get {
                return ResourceManager.GetString("LocalModelTipoLocalOficina", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Local convertido en despacho personal del representante.
        public static string LocalModelTipoLocalPersonal {
            get {
                return ResourceManager.GetString("LocalModelTipoLocalPersonal", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Local de sucursal.
        public static string LocalModelTipoLocalSucursal {
            get {
                return ResourceManager.GetString("LocalModelTipoLocalSucursal", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Local de tienda.
        public static string LocalModelTipoLocalTienda {
            get {
                return ResourceManager.GetString("LocalModelTipoLocalTienda", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to El título es requerido para locales nuevos.
        public static string LocalModelTituloRequired {
            get {
                return ResourceManager.GetString("LocalModelTituloRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Anual.
        public static string ModeloSubscripcionAnual {
            get {
                return ResourceManager.GetString("ModeloSubscripcionAnual", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Bianual.
        public static string ModeloSubscripcionBianual {
            get {
                return ResourceManager.GetString("ModeloSubscripcionBianual", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Cuatrimestral.
        public static string ModeloSubscripcionCuatrimestral {
            get {
                return ResourceManager.GetString("ModeloSubscripcionCuatrimestral", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Mensual.
        public static string ModeloSubscripcionMensual {
            get {
                return ResourceManager.GetString("ModeloSubscripcionMensual", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Permanente - Partes en Solidum.
        public static string ModeloSubscripcionPermanente {
            get {
                return ResourceManager.GetString("ModeloSubscripcionPermanente", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Semestral.
        public static string ModeloSubscripcionSemestral {
            get {
                return ResourceManager.GetString("ModeloSubscripcionSemestral", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Trimestral.
        public static string ModeloSubscripcionTrimestral {
            get {
                return ResourceManager.GetString("ModeloSubscripcionTrimestral", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Bitcoin.
        public static string MonedaBtcTitulo {
            get {
                return ResourceManager.GetString("MonedaBtcTitulo", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Yuan renminbi.
        public static string MonedaCnyTitulo {
            get {
                return ResourceManager.GetString("MonedaCnyTitulo", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Peso colombiano.
        public static string MonedaCopTitulo {
            get {
                return ResourceManager.GetString("MonedaCopTitulo", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Peso Dominicano.
        public static string MonedaDopTitulo {
            get {
                return ResourceManager.GetString("MonedaDopTitulo", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Euro.
        public static string MonedaEurTitulo {
            get {
                return ResourceManager.GetString("MonedaEurTitulo", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Peso mexicano.
        public static string MonedaMxnTitulo {
            get {
                return ResourceManager.GetString("MonedaMxnTitulo", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Balboa.
        public static string MonedaPabTitulo {
            get {
                return ResourceManager.GetString("MonedaPabTitulo", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Nuevo Sol.
        public static string MonedaPenTitulo {
            get {
                return ResourceManager.GetString("MonedaPenTitulo", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Petro.
        public static string MonedaPtrTitulo {
            get {
                return ResourceManager.GetString("MonedaPtrTitulo", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Dólar Estadounidense.
        public static string MonedaUsdTitulo {
            get {
                return ResourceManager.GetString("MonedaUsdTitulo", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Bolívar Soberano.
        public static string MonedaVesTitulo {
            get {
                return ResourceManager.GetString("MonedaVesTitulo", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to La clave A es requerida..
        public static string NuevaInstalacionModelClavesARequired {
            get {
                return ResourceManager.GetString("NuevaInstalacionModelClavesARequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to La modalidad es requerida.
        public static string NuevaInstalacionModelModalidadRequired {
            get {
                return ResourceManager.GetString("NuevaInstalacionModelModalidadRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to La moneda para la clave A tiene que estar entre los utilizados..
        public static string NuevaInstalacionModelMonedaARequired {
            get {
                return ResourceManager.GetString("NuevaInstalacionModelMonedaARequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to El producto es requerido.
        public static string NuevaInstalacionModelProductoRequired {
            get {
                return ResourceManager.GetString("NuevaInstalacionModelProductoRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to El código de instalación es requerido..
        public static string NuevaSolicitudClavesModelCodigoInstalaciónRequired {
            get {
                return ResourceManager.GetString("NuevaSolicitudClavesModelCodigoInstalaciónRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to La cantidad de claves es requerida..
        public static string NuevaSolicitudClavesModelSolicitadasRequired {
            get {
                return ResourceManager.GetString("NuevaSolicitudClavesModelSolicitadasRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Página.
        public static string PaginacionMedios {
            get {
                return ResourceManager.GetString("PaginacionMedios", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Primera.
        public static string PaginacionPrimeros {
            get {
                return ResourceManager.GetString("PaginacionPrimeros", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Última.
        public static string PaginacionUltimos {
            get {
                return ResourceManager.GetString("PaginacionUltimos", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to {0} entradas...
        public static string PlantillaDescripcionNumeroPlural {
            get {
                return ResourceManager.GetString("PlantillaDescripcionNumeroPlural", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to {0} entrada...
        public static string PlantillaDescripcionNumeroSingular {
            get {
                return ResourceManager.GetString("PlantillaDescripcionNumeroSingular", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Cantidad.
        public static string RenglonServicioCantLabel {
            get {
                return ResourceManager.GetString("RenglonServicioCantLabel", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Cant.
        public static string RenglonServicioCantShortLabel {
            get {
                return ResourceManager.GetString("RenglonServicioCantShortLabel", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to IVA.
        public static string RenglonServicioIVALabel {
            get {
                return ResourceManager.GetString("RenglonServicioIVALabel", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to IVA.
        public static string RenglonServicioIVAShortLabel {
            get {
                return ResourceManager.GetString("RenglonServicioIVAShortLabel", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Monto .
        public static string RenglonServicioMontoUnitarioLabel {
            get {
                return ResourceManager.GetString("RenglonServicioMontoUnitarioLabel", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Monto.
        public static string RenglonServicioMontoUnitarioShortLabel {
            get {
                return ResourceManager.GetString("RenglonServicioMontoUnitarioShortLabel", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to El código es requerido..
        public static string RequestNuevaLicenciaModelCandidatoRequired {
            get {
                return ResourceManager.GetString("RequestNuevaLicenciaModelCandidatoRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to La fecha de corte es requerido..
        public static string RequestNuevaLicenciaModelFechaCorteRequired {
            get {
                return ResourceManager.GetString("RequestNuevaLicenciaModelFechaCorteRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to El País de las claves es requerido..
        public static string RequestNuevaLicenciaModelPaisRequired {
            get {
                return ResourceManager.GetString("RequestNuevaLicenciaModelPaisRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Consultor.
        public static string SubscripcionParticipacionRolConsultor {
            get {
                return ResourceManager.GetString("SubscripcionParticipacionRolConsultor", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Mayorista.
        public static string SubscripcionParticipacionRolDistribuidor {
            get {
                return ResourceManager.GetString("SubscripcionParticipacionRolDistribuidor", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Manufacturero.
        public static string SubscripcionParticipacionRolFabricante {
            get {
                return ResourceManager.GetString("SubscripcionParticipacionRolFabricante", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Instalador.
        public static string SubscripcionParticipacionRolInstalador {
            get {
                return ResourceManager.GetString("SubscripcionParticipacionRolInstalador", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Instructor.
        public static string SubscripcionParticipacionRolInstructor {
            get {
                return ResourceManager.GetString("SubscripcionParticipacionRolInstructor", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Monto fijo de comisión.
        public static string SubscripcionParticipacionRolMonto {
            get {
                return ResourceManager.GetString("SubscripcionParticipacionRolMonto", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Referido.
        public static string SubscripcionParticipacionRolReferido {
            get {
                return ResourceManager.GetString("SubscripcionParticipacionRolReferido", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Vendedor.
        public static string SubscripcionParticipacionRolVendedor {
            get {
                return ResourceManager.GetString("SubscripcionParticipacionRolVendedor", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to El monto debe ser positivo.
        public static string ValidacionModelosMontoPositivo {
            get {
                return ResourceManager.GetString("ValidacionModelosMontoPositivo", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to No se pueden repetir roles..
        public static string ValidacionModelosRolesDuplicados {
            get {
                return ResourceManager.GetString("ValidacionModelosRolesDuplicados", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Se debe proveer roles..
        public static string ValidacionModelosRolesVacios {
            get {
                return ResourceManager.GetString("ValidacionModelosRolesVacios", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Se debe indicar el usuario..
        public static string ValidacionModelosUsuarioRequerido {
            get {
                return ResourceManager.GetString("ValidacionModelosUsuarioRequerido", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to El monto no puede ser negativo.
        public static string ValidacionMontoNoNegativoRequerido {
            get {
                return ResourceManager.GetString("ValidacionMontoNoNegativoRequerido", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to El monto es requerido y debe ser positivo.
        public static string ValidacionMontoPositivoRequerido {
            get {
                return ResourceManager.GetString("ValidacionMontoPositivoRequerido", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Al menos uno de los candidatos parecen duplicados de otros de la lista o entre sí. Si se desea continuar y crear ambos registros, desmarcar la opción "Evitar candidatos parecidos.".
        public static string ValidacionParticipacionesDuplicadas {
            get {
                return ResourceManager.GetString("ValidacionParticipacionesDuplicadas", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Se debe indicar el concepto.
        public static string ValidacionRenglonServicioConceptoRequired {
            get {
                return ResourceManager.GetString("ValidacionRenglonServicioConceptoRequired", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Se han ingresado dos conceptos idénticos, recibo.
        public static string ValidacionServicioModelConceptosDuplicados {
            get {
                return ResourceManager.GetString("ValidacionServicioModelConceptosDuplicados", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Moneda F es requerida.
        public static string ValidacionServicioModelMonedaFRequerida {
            get {
                return ResourceManager.GetString("ValidacionServicioModelMonedaFRequerida", resourceCulture);
            }
        }
        
        /// Looks up a localized string similar to Se requiere: Monto más alto que cero y cantidad más alta que cero.
        public static string ValidacionServicioRenglonMontoPositivo {
            get {
                return ResourceManager.GetString("ValidacionServicioRenglonMontoPositivo", resourceCulture);
            }
        }
    }
}
