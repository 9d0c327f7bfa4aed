namespace HotFolderPrint.Application.PartyPrint.Settings;

public sealed class PartyPrintSettingsModel
{
    public string Identifier { get; set; }
    public bool PartyPrintEnable { get; set; }
    public string UploadFolder { get; set; }
    public Guid NodeId { get; set; }
    public string ActivationCode { get; set; }
    public bool Activated { get; set; }
    public Guid EventId { get; set; }
    public string EventName { get; set; }
    public Guid LocationId { get; set; }
    public Guid TemplateId { get; set; }
    public string WatermarkId { get; set; }
    public bool AutoPrint { get; set; }
    public bool Paywall { get; set; }
}
