/*
 * Read-only view of a signed-in user's identity, group, role flags and assigned salesperson,
 * customer or supplier. The ODef variants are separate members alongside the plain ones.
 */
namespace PribeBex.Base.Modelos.Usuarios;

public interface IUsuarioStg
{
    bool Autenticado { get; }
    bool EsDirector { get; }
    bool EsDirectorODEF { get; }
    string Grupo { get; }
    string Login { get; }
    string NombreCompleto { get; }
    bool TieneRestriccionCompanias { get; }
    string VendedorAsignado { get; }
    string VendedorAsignadoODef { get; }

    string ClienteAsignado { get; }
    string ClienteAsignadoODef { get; }
    string ProveedorAsignado { get; }

    bool EsCliente { get; }
    bool EsProveedor { get; }
}
