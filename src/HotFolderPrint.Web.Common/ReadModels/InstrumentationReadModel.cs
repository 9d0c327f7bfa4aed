/*
 * Mutable pair of a device's life counter and remaining media.
 */
namespace HotFolderPrint.Web.Common.ReadModels;

public sealed class InstrumentationReadModel
{
    public int LifeCounter { get; set; }

    public int MediaRemaining { get; set; }
}
