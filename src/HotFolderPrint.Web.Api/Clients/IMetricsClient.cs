/*
 * Posts one metrics row as the JSON request body, under API version 1.0.
 */
using HotFolderPrint.Web.Common.Models;

using RestEase;

namespace HotFolderPrint.Web.Api.Clients
{
    public interface IMetricsClient
    {
        [Post("metrics")]
        [Header("Api-Version", "1.0")]
        Task CreateAsync([Body] MetricsRow input);
    }
}
