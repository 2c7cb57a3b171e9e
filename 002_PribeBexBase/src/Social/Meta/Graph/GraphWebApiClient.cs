/*
 * Subclass of WebApiClientAsincrono with no members of its own, so everything comes from the base
 * class.
 */
using PribeBex.Base.WebApi;

namespace PribeBex.Base.Social.Meta.Graph;

public class GraphWebApiClient : WebApiClientAsincrono
{
}
