/*
 * Shared small types and helpers: value holders for concept/amount and location data, and
 * reflection checks that treat nullable forms like their base types. It also builds SQL time-field
 * values on the earliest SqlDateTime date, appends to a status history while skipping repeats, and
 * checks country codes case-insensitively. It holds the permission model for transactions and
 * record cards, and a price that formats itself with its tax. In PerfilTransaccion a subclass sets
 * capability flags and the constructor supplies user permissions. Each Habilitado method needs
 * both, while each Visible method looks only at the capability.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeBex.Base.Tipos
{
    public class ConceptoMonto
    {
        public string Concepto { get; set; }
        public decimal Monto { get; set; }
    }

    public class EdoMunicipioParroquiaCiudad
    {
        public string Pais { get; set; }
        public string Estado { get; set; }
        public string Municipio { get; set; }
        public string Parroquia { get; set; }
        public string Ciudad { get; set; }
        /// <summary>
        /// True when Parroquia has any non-whitespace text; null, empty or blank all mean no
        /// parish.
        /// </summary>
        public bool TieneParroquia => !string.IsNullOrWhiteSpace(Parroquia);
    }

    /// <summary>
    /// Tags any element with the code of the company it belongs to.
    /// </summary>
    public class ElementoCompania<T>
    {
        public string CodigoCompania { get; set; }
        public T Elemento { get; set; }
    }
    public static class TiposExtensiones
    {
        /// <summary>
        /// Types counted as numeric; char, bool, nint and nuint are absent, so they return false.
        /// </summary>
        private static readonly HashSet<Type> tiposNumericos = new()
        {
            typeof(byte), typeof(sbyte),
            typeof(ushort), typeof(uint), typeof(ulong),
            typeof(short), typeof(int), typeof(long),
            typeof(decimal), typeof(double), typeof(float)
        };

        private static readonly HashSet<Type> tiposFecha = new()
            {
            typeof(DateTime), typeof(DateTimeOffset)
        };

        /// <summary>
        /// Checks the type itself, then its Nullable underlying type, so typeof(int?) resolves to
        /// int and returns true; for a non-nullable type GetUnderlyingType gives null, which the
        /// set never contains.
        /// </summary>
        public static bool TipoEsNumerico(this Type type)
        {
            return tiposNumericos.Contains(type) || tiposNumericos.Contains(Nullable.GetUnderlyingType(type));
        }
        /// <summary>
        /// Same two-step check as TipoEsNumerico, so DateTimeOffset? counts as a date; DateOnly and
        /// TimeOnly are not in the set.
        /// </summary>
        public static bool TipoEsFecha(this Type type)
        {
            return tiposFecha.Contains(type) || tiposFecha.Contains(Nullable.GetUnderlyingType(type));
        }

    }
    public class FechasSql
    {
        /// <summary>
        /// Places a time of day on the earliest SqlDateTime date: 1 h 30 min adds 90 minutes to
        /// that midnight; seconds survive as fractional minutes, and spans of 24 hours or more roll
        /// into the following days.
        /// </summary>
        public static DateTime ValorCampoHoraSQL(TimeSpan HoraEntrada)
        {
            var fechaMinima = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            fechaMinima = fechaMinima.Date;
            return fechaMinima.AddMinutes(HoraEntrada.TotalMinutes);
        }
        /// <summary>
        /// Keeps only hour and minute, so 14:45:30 becomes 14:45:00 on the earliest SqlDateTime
        /// date; the input's own date and seconds are dropped.
        /// </summary>
        public static DateTime ValorCampoHoraSQL(DateTime HoraEntrada)
        {
            var fechaMinima = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            fechaMinima = fechaMinima.Date.AddHours(HoraEntrada.Hour);
            return fechaMinima.AddMinutes(HoraEntrada.Minute);
        }
    }
    public static class HistorialStatusExtensions
    {
        /// <summary>
        /// Appends a status record unless it repeats the latest one: with history [A, B], adding B
        /// is skipped unless forzarSiEstaRepetido is true, while adding A is kept. A null history
        /// is first replaced by an empty one, so the first call always records.
        /// </summary>
        public static void AgregarStatus<T>(this IHistorialStatus<T> historialStatus, T NuevoStatus, string por = null, string comentarios = null, bool forzarSiEstaRepetido = false) where T : struct, IConvertible
        {
            var nuevoRegistroStatus = new Status<T>()
            {
                StatusActual = NuevoStatus,
                StatusPor = por,
                Comentarios = comentarios,
            };
            historialStatus.Historial ??= [];

            var AgregarNuevoRegistroStatus = true;
            // Only the last entry is compared, so returning to an earlier status is still
            // recorded.
            if (historialStatus.Historial.Any() && historialStatus.Historial.Last().StatusActual.Equals(NuevoStatus))
            {
                AgregarNuevoRegistroStatus = forzarSiEstaRepetido;
            }

            if (AgregarNuevoRegistroStatus)
                historialStatus.Historial.Add(nuevoRegistroStatus);
        }
    }
    public static class Paises
    {
        public static string Venezuela => "VE";
        public static string RepublicaDominicana => "DO";
        public static string Peru => "PE";
        public static string Ecuador => "EC";
        public static string Colombia => "CO";
        public static string Mexico => "MX";
        public static string Panama => "PA";
        /// <summary>
        /// Compares ignoring case, so "pa" matches; a null code compares unequal and yields false.
        /// </summary>
        public static bool EsPanama(string Codigo)
        {
            return string.Compare(Codigo, Panama, true) == 0;
        }
        public static bool EsVenezolano(string Codigo)
        {
            return string.Compare(Codigo, Venezuela, true) == 0;
        }
        public static bool EsColombia(string Codigo)
        {
            return string.Compare(Codigo, Colombia, true) == 0;
        }
        /// <summary>
        /// Colombia gets the department wording and every other country the state wording;
        /// CodigoPais must not be null because ToUpper is called on it.
        /// </summary>
        public static string DenominacionEstados(string CodigoPais)
        {
            if (CodigoPais.ToUpper() == Colombia)
            {
                return Res.Texto.DenominacionEstadoDepartamento;
            }
            return Res.Texto.DenominacionEstadoEstado;
        }
    }
    public class PerfilTransaccion
    {
        public PerfilTransaccion(PermisologiasTransaccion Permisos)
        {
            this.Permisos = Permisos;
        }

        public bool RequiereSujetoParaIniciar { get; protected set; }

        public bool PuedeGuardarBorrador { get; protected set; }
        public bool PuedeGuardarDefinitivo { get; protected set; }
        public bool PuedeEliminarBorrador { get; protected set; }
        public bool PuedeEliminarDefinitivo { get; protected set; }
        public bool EsRevisable { get; protected set; }
        public bool EsHojeable { get; protected set; }
        public bool EsClonable { get; protected set; }

        public PermisologiasTransaccion Permisos { get; protected set; }
        /// <summary>
        /// A null Permisos makes the == true comparison false, so every Habilitado method then
        /// returns false.
        /// </summary>
        public bool HabilitadoRevisarVarios()
        {
            return EsRevisable ? Permisos?.Revisar == true : false;
        }
        public bool HabilitadoHojear()
        {
            return EsHojeable ? Permisos?.Hojear == true : false;
        }
        public bool HabilitadoGuardarBorrador()
        {
            return PuedeGuardarBorrador ? Permisos?.GuardarBorrador == true : false;
        }
        public bool HabilitadoEliminarBorrador()
        {
            return PuedeEliminarBorrador ? Permisos?.EliminarBorrador == true : false;
        }
        /// <summary>
        /// Saving the final document is gated by the GuardarPendiente permission, and deleting it
        /// below by EliminarPendiente.
        /// </summary>
        public bool HabilitadoGuardar()
        {
            return PuedeGuardarDefinitivo ? Permisos?.GuardarPendiente == true : false;
        }
        public bool HabilitadoEliminar()
        {
            return PuedeEliminarDefinitivo ? Permisos?.EliminarPendiente == true : false;
        }
        public bool HabilitadoValidar()
        {
            return EsValidable ? Permisos?.ValidarTransaccion == true : false;
        }
        public bool HabilitadoAnular()
        {
            // Either annulment flag is enough on the capability side; the period-bound and always
            // variants are not told apart here.
            return (TransaccionValidaEsAnulableEnSuPeriodo | TransaccionValidaEsAnulableSiempre) ? Permisos?.AnularTransaccionValida == true : false;
        }

        public bool HabilitadoReversarValido()
        {
            return (TransaccionValidaEsReversableEnSuPeriodo | TransaccionValidaEsReversableSiempre) ? Permisos?.ReversarTransaccionValida == true : false;
        }
        public bool EsValidable { get; protected set; }
        public bool TransaccionValidaEsAnulableSiempre { get; protected set; }
        public bool TransaccionValidaEsAnulableEnSuPeriodo { get; protected set; }
        public bool TransaccionValidaEsReversableSiempre { get; protected set; }
        public bool TransaccionValidaEsReversableEnSuPeriodo { get; protected set; }

        public bool TransaccionReversableRequiereTransaccionOriginal { get; protected set; }

        /// <summary>
        /// Visible methods ignore Permisos, so an action can be shown yet disabled when the user
        /// lacks the permission.
        /// </summary>
        public bool VisibleGuardar()
        {
            return PuedeGuardarDefinitivo;
        }
        public bool VisibleEliminar()
        {
            return PuedeEliminarDefinitivo;
        }
        public bool VisibleBorrador()
        {
            return PuedeGuardarBorrador | PuedeEliminarBorrador;
        }
        public bool VisibleClonar()
        {
            return EsClonable;
        }
    }
    /// <summary>
    /// Every flag starts true; the constructors narrow them, deriving CrearNuevo and Eliminar from
    /// Editar unless passed explicitly. RevisarVarios is set by none of them.
    /// </summary>
    public sealed class PermisologiaFichas
    {
        public bool Ver { get; private set; } = true;
        public bool CrearNuevo { get; private set; } = true;
        public bool Eliminar { get; private set; } = true;
        public bool Editar { get; set; } = true;
        public bool RevisarVarios { get; private set; } = true;

        public bool CrearOEditar => CrearNuevo | Editar;

        /// <summary>
        /// One flag drives all four: false denies viewing, creating, editing and deleting alike.
        /// </summary>
        public PermisologiaFichas(bool VerYEditar)
        {
            Ver = VerYEditar;
            Editar = VerYEditar;
            CrearNuevo = VerYEditar;
            Eliminar = VerYEditar;
        }
        public PermisologiaFichas(bool Ver, bool Editar)
        {
            this.Ver = Ver;
            this.Editar = Editar;
            CrearNuevo = Editar;
            Eliminar = Editar;
        }
        public PermisologiaFichas(bool Ver, bool Editar, bool Eliminar)
        {
            this.Ver = Ver;
            this.Editar = Editar;
            CrearNuevo = Editar;
            this.Eliminar = Eliminar;
        }
        public PermisologiaFichas(bool Ver, bool Editar, bool Eliminar, bool CrearNuevo)
        {
            this.Ver = Ver;
            this.Editar = Editar;
            this.CrearNuevo = CrearNuevo;
            this.Eliminar = Eliminar;
        }
        public PermisologiaFichas()
        {
        }
    }
    /// <summary>
    /// Every permission defaults to false, so anything not set explicitly is denied.
    /// </summary>
    public sealed class PermisologiasTransaccion
    {
        public bool CrearNueva { get; set; } = false;
        public bool GuardarBorrador { get; set; } = false;
        public bool EliminarBorrador { get; set; } = false;
        public bool EliminarPendiente { get; set; } = false;
        public bool GuardarPendiente { get; set; } = false;
        public bool DegradarPendienteABorrador { get; set; } = false;
        public bool ValidarTransaccion { get; set; } = false;
        public bool ReversarTransaccionValida { get; set; } = false;
        public bool AnularTransaccionValida { get; set; } = false;
        public bool Revisar { get; set; } = false;
        public bool Hojear { get; set; } = false;
    }
    /// <summary>
    /// SiglasIVA is read from InfoFiscal once at construction, so InfoFiscal must not be null and
    /// later changes to it are not seen.
    /// </summary>
    public class PrecioPvp(decimal Monto, decimal AlicuotaIVA, string Moneda, PribeBex.Base.Utils.Fiscal.InfoFiscal InfoFiscal)
    {
        public string Moneda { get; set; } = Moneda;
        public decimal Precio { get; set; } = Monto;
        public decimal AlicuotaIVA { get; set; } = AlicuotaIVA;
        public string SiglasIVA { get; set; } = InfoFiscal.SiglasIVA;
        /// <summary>
        /// AlicuotaIVA is a fraction: Precio 100 with AlicuotaIVA 0.16 gives 116.
        /// </summary>
        public decimal PrecioTotal => Precio * (AlicuotaIVA + 1);

        /// <summary>
        /// With zero tax only the total is shown; otherwise the net price, tax acronym and total,
        /// each with two decimals in the current culture's number format.
        /// </summary>
        public override string ToString()
        {
            if (AlicuotaIVA == 0)
                return string.Format("{0} {1:N2}", Moneda, PrecioTotal);
            return string.Format("{0} {1:N2} mas {2}, Total {0} {3:N2}", Moneda, Precio, SiglasIVA, PrecioTotal);
        }
    }
}
