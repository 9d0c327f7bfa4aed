namespace HotFolderPrint.Application.PartyPrint.Photos;

public sealed class PhotoModel
{
    public string ImageFilename { get; set; }
    public string PrintSize { get; set; }
    public Guid FulfillmentId { get; set; }
    public int Quantity { get; set; }
    public bool ApplyBorder { get; set; }
    public Guid PostId { get; set; }
}
