/*
 * Fetches a single template by its Guid id, under API version 1.0.
 */
using HotFolderPrint.Web.Common.ReadModels;

using RestEase;

namespace HotFolderPrint.Web.Api.Clients
{
    public interface ITemplatesClient
    {
        [Get("templates/{templateId}")]
        [Header("Api-Version", "1.0")]
        Task<TemplateReadModel> FetchSingleAsync([Path] Guid templateId);
    }
}
