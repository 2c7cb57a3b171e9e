namespace PribeBex.Base
{
    /// <summary>
    /// Información del ensamblado ejecutable de la aplicación (IEntornoApp.InfoEjecutable).
    /// </summary>
    public class InfoEnsamblado
    {
    }
}
