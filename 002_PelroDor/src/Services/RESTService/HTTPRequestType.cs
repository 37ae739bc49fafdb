/*
 * HTTP method a REST request uses: either POST or GET.
 */
namespace PelroDor.Services.RESTService
{
    public enum HTTPRequestType
    {
        POST,
        GET
    }
}
