/*
 * Carries a toast notification's severity, heading and message text.
 */
namespace PribeBex.Base.Shared
{
	public class ToastModel
	{
		public Severidad Severidad { get; set; }

		public string Head { get; set; }

		public string Mensaje { get; set; }
	}
}
