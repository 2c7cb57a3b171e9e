/*
 * Lets an object carry a settable concurrency semaphore.
 */
namespace PribeBex.Base.Modelos.DB
{
    public interface ISoportaConcurrencia
    {
        SemaforoConcurrencia SemaforoConcurrencia { set; get; }
    }
}
