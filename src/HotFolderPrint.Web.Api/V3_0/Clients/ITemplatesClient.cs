/*
 * Fetches a single template by its Guid id, under API version 3.0.
 */
using HotFolderPrint.Web.Common.ReadModels;

using RestEase;

namespace HotFolderPrint.Web.Api.V3_0.Clients
{
    public interface ITemplatesClient
    {
        [Get("templates/{templateId}")]
        [Header("Api-Version", "3.0")]
        Task<TemplateReadModel> FetchSingleAsync([Path] Guid templateId);
    }
}
