using System;
using System.Collections.Generic;
using System.Linq;
using PribeBex.Base.Fichas.ListadosRapidos.Claves;
using PribeBex.Base.Interfaces;
using PribeBex.Base.Modelos.DB;
using PribeBex.Base.Modelos.Fichas.Campos;
using PribeBex.Base.Tipos;

namespace PribeBex.Base.Modelos.Fichas
{
/// <summary>
/// Base for data-entry records: fields, sub-records, permissions, concurrency token and the last
/// handled error.
/// </summary>
public abstract class FichaBase: IProporcionaExcepcionManejada,IConsumeBaseDeDatos, IManejaListadoFichaCampos
{
    #region Variables
    private PermisologiaFichas _permisos = new PermisologiaFichas();
    private List<SubFicha> _subFichas;
    private bool _cargadoOk = false;
    private Exception? _ultimoError;
    #endregion

    #region Propiedades
    public bool TieneFichaPadre => FichaPadre != null;
    public FichaBase FichaPadre { get; set; }
    public bool TieneSubFicha => (_subFichas?.Count() ?? 0) > 0;
    /// <summary>
    /// Setting the list links every sub-record back to this one as parent and passes it to
    /// EstablecerDispatcher; a null or empty list links nothing.
    /// </summary>
    public List<SubFicha> SubFichas
    {
        get => _subFichas;
        set
        {
            _subFichas = value;
            if (TieneSubFicha)
                _subFichas.ForEach(x =>
                {
                    x.Ficha.FichaPadre = this;
                    EstablecerDispatcher(x.Ficha);
                });
        }
    }
    public PermisologiaFichas Permisos
    {
        // A sub-record always reads its parent's permissions, so a value set on a child is kept
        // but never returned while it has a parent.
        get => TieneFichaPadre ? FichaPadre.Permisos : _permisos;
        set => _permisos = value;
    }
    public bool EstaEnDB { get; set; }
    public Exception? UltimoError
    {
        get => _ultimoError;
        // Each error is reported under this type's full name and then passed up the parent chain,
        // so it is reported once per level.
        set
        {
            _ultimoError = value;
            ContenedorExcepcionManejadaLogger.ReportarExcepcionManejada(value, GetType().FullName);
            if (TieneFichaPadre)
                FichaPadre.UltimoError = _ultimoError;
        }
    }
    public bool CargadoOk
    {
        // True only if this record and every sub-record loaded; with no sub-records only the own
        // flag counts.
        get => _cargadoOk == true && (TieneSubFicha == false || SubFichas.TrueForAll(x => x.Ficha.CargadoOk == true));
        set => _cargadoOk = value;
    }

    public virtual void EstablecerDispatcher(object Ficha)
    {
    }

    public SemaforoConcurrencia SemaforoConcurrencia { get; } = new SemaforoConcurrencia();
    public ListadoFichaCampos Campos { get; } = new ListadoFichaCampos();
    #endregion

    #region Métodos
    /// <summary>
    /// Inicializa la ficha y todos los campos y demás estructuras internas necesarias para su correcto funcionamiento.
    /// Este método debe ser invocado después de crear una ficha y establecer las Claves,
    /// asegurándose de que la ficha esté lista para cargar los datos o ser utilizada.
    /// No es necesario invocar este método nuevamente después de cargar una ficha, ya que el método Limpiar()
    /// se encarga de reinicializar el estado de la ficha y sus campos.
    /// </summary>
    public abstract void InicializarCampos();

    /// <summary>
    /// Resets fields, the concurrency token and the stored flag; sub-records are not cleared here.
    /// </summary>
    public virtual void Limpiar()
    {
        Campos.Limpiar();
        SemaforoConcurrencia.Limpiar();
        EstaEnDB = false;
    }

    public abstract bool BaseGuardarDesdeCodigo(ClaveBase claves, bool eliminar, ref Exception excepcion);
    public abstract bool BaseCargarDesdeCodigo(ClaveBase claves);

    public virtual bool Verificar(bool paraBorrador = false)
    {
        return true;
    }

    #endregion
}
}
