namespace PribeBex.Base.Shared
{
    /// <summary>
    /// Niveles de severidad usados por los toasts de la interfaz.
    /// </summary>
    public enum Severidad
    {
        /// <summary>
        /// The order of the values sets their underlying integers.
        /// </summary>
        Success,
        Info,
        Warning,
        Error
    }          
} 
