// Stand-in for the RestEase.HttpClientFactory package, which is not served: only AddRestEaseClient<T>(Uri),
// handing on to AddHttpClient and RestEase's RestClient.For<T>.
using Microsoft.Extensions.DependencyInjection;

namespace RestEase.HttpClientFactory;

public static class ServiceCollectionExtensions
{
    public static IHttpClientBuilder AddRestEaseClient<T>(this IServiceCollection services, Uri baseAddress) where T : class
    {
        var builder = services.AddHttpClient(typeof(T).FullName!, client => client.BaseAddress = baseAddress);
        services.AddTransient(provider => RestClient.For<T>(
            provider.GetRequiredService<IHttpClientFactory>().CreateClient(builder.Name)));
        return builder;
    }
}
