/*
 * Posts one metrics row as the JSON request body, under API version 3.0.
 */
using HotFolderPrint.Web.Common.Models;

using RestEase;

namespace HotFolderPrint.Web.Api.V3_0.Clients
{
    public interface IMetricsClient
    {
        [Post("metrics")]
        [Header("Api-Version", "3.0")]
        Task CreateAsync([Body] MetricsRow input);
    }
}
