/*
 * Describes the signed-in user from a ClaimsPrincipal: role flags, given name, surname, and a user
 * id chosen from several claims. Assigning the principal through its private setter recomputes the
 * role flags. The second constructor builds a user from plain values without any principal.
 */
using PribeBex.Prime.Models;
using System.Security.Claims;

namespace PribeBex.Base.Shared.Models
{
    public class UsuarioAutenticadoModel
    {
        protected const string ROLE_ADMIN = "admin"; 
        protected const string ROLE_DIST = "dist";
        protected const string ROLE_TECNICO = "tecnico";
        protected const string ROLE_USUARIO = "usuario"; 
        protected const string ROLE_CLIENTE = "cliente"; 

        private ClaimsPrincipal _claimsPrincipal;

        protected ClaimsPrincipal ClaimsPrincipal
        {
            get => _claimsPrincipal;
            private set
            {
                _claimsPrincipal = value;

                // Keeps the role flags in step with the principal on every assignment; a null
                // principal sets all three flags to false.
                ExtraerRoles();
            }
        }

        public ClaimsPrincipal GetClaimsPrincipal()
        {
            return _claimsPrincipal;
        }

        /// <summary>
        /// Being virtual, it can be overridden by a subclass to read other roles; here only admin,
        /// dist and tecnico are checked.
        /// </summary>
        protected virtual void ExtraerRoles()
        {
            this.EsAdmin = _claimsPrincipal?.IsInRole(ROLE_ADMIN) ?? false;
            this.EsDist = _claimsPrincipal?.IsInRole(ROLE_DIST) ?? false;
            this.EsTecnico = _claimsPrincipal?.IsInRole(ROLE_TECNICO) ?? false;
        }

        public void SetAlias(string alias)
        {
            this.UserId = alias; 
        }

        public string UserId { get; protected set; }
        
        public bool EsAdmin { get; protected set; }

        public bool EsDist { get; protected set; }

        public bool EsTecnico { get; protected set; }

        public bool EsDistOSuperior => EsDist | EsAdmin;
        public bool EsTecnicoOSuperior => EsTecnico | EsDist | EsAdmin;

        public string Nombre { get; protected set; }

        public string Apellido { get; protected set; }


        public UsuarioAutenticadoModel(ClaimsPrincipal claims)
        {
            this.ClaimsPrincipal = claims;

            this.Nombre = claims?.FindFirst(ClaimTypes.GivenName)?.Value;
            this.Apellido = claims?.FindFirst(ClaimTypes.Surname)?.Value;

            // The first match wins, in this order: the literal Email claim, the standard email
            // claim, the standard name claim, then a literal Name claim. The result is null if
            // none is found.
            this.UserId = claims?.FindFirst("Email")?.Value ?? claims?.FindFirst(ClaimTypes.Email)?.Value ?? claims?.FindFirst(ClaimTypes.Name)?.Value ?? claims?.FindFirst("Name")?.Value;
        }

        /// <summary>
        /// No principal is stored, so EsAdmin stays false and GetClaimsPrincipal returns null.
        /// </summary>
        public UsuarioAutenticadoModel(string userId, bool esDist, bool esTecnico)
        {
            UserId = userId;
            EsDist = esDist;
            EsTecnico = esTecnico;
        }

        public MonedaModel MonedaPredeterminada { get; set; }
    }
}
