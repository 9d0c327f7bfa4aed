/*
 * Gets a template string for a print size and orientation.
 */
using System.Threading.Tasks;

namespace HotFolderPrint.Application.PartyPrint.Templates;

public interface ITemplatesRepository
{
    Task<string> GetAsync(string printSize, string orientation);
}
