/*
 * Async forms of an all-elements test: one awaits each predicate in turn, the other runs them
 * concurrently under a cap.
 */
namespace PribeBex.Base.Utils;

/// <summary>
/// Metodos de extensión para IEnumerables que permiten usar llamados asincronos dentro de predicates de iteraciones
/// </summary>
public static class IteraccionesAsync
{
    /// <summary>
    /// Asíncrono y devolverá true o false dependiendo de los resultados del predicado aplicado a cada elemento de la colección IEnumerable cuando estan bajo forma de método Async. 
    /// </summary>
    public static async Task<bool> TrueForAllAsync<T>(this IEnumerable<T> source, Func<T, Task<bool>> predicate)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source));
        }
        if (predicate == null)
        {
            throw new ArgumentNullException(nameof(predicate));
        }
        foreach (var element in source)
        {
            // Stops at the first false, so later elements are never evaluated; an empty source
            // gives true.
            if (!await predicate(element).ConfigureAwait(false))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Asíncrono y procesa elementos en paralelo con maxDegreeOfParallelism, devolverá true o false dependiendo de los resultados del predicado aplicado a cada elemento de la colección IEnumerable cuando estan bajo forma de método Async.
    /// </summary>
    public static async Task<bool> TrueForAllParallelAsync<T>(
    this IEnumerable<T> source,
    Func<T, Task<bool>> predicate,
    int maxDegreeOfParallelism = 8,
    CancellationToken ct = default)
    {
        using SemaphoreSlim sem = new(maxDegreeOfParallelism);

        // Starts one task per element at once. The semaphore lets at most maxDegreeOfParallelism
        // predicates run at a time, every element is still evaluated, and the token only cancels
        // the wait for a slot.
        var results = await Task.WhenAll(source.Select(async item =>
        {
            await sem.WaitAsync(ct).ConfigureAwait(false);
            try { return await predicate(item).ConfigureAwait(false); }
            finally { sem.Release(); }
        })).ConfigureAwait(false);

        // True only when every predicate returned true; an empty source gives true.
        return results.All(static r => r);
    }
}
