/*
 * Wraps a child form. Assigning a list of these to FichaBase.SubFichas sets each child's parent.
 */
namespace PribeBex.Base.Modelos.Fichas
{
    public class SubFicha
    {
        #region Variables
        #endregion
        #region Propiedades
        public FichaBase Ficha { get; set; }
        #endregion
        #region Métodos
                public SubFicha(FichaBase Ficha) 
        {
            this.Ficha = Ficha;
        }
        #endregion
    }
}
