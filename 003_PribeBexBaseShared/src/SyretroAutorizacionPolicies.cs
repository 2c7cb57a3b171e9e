/*
 * Authorization policy names as string constants; the value of Admin is SoloAdmin, not the field's
 * own name.
 */
namespace PribeBex.Base.Shared
{
    public class SyretroAutorizacionPolicies
    {
        public const string PageInvitado = "PageInvitado";
        public const string Usuario = "Usuario";
        public const string Admin = "SoloAdmin";
        public const string Dist = "Dist";
        public const string Tecnico = "Tecnico";
    }
}
