namespace HotFolderPrint.Application.PartyPrint.Settings.UseCases;

public sealed class UpdatePartyPrintSettingsCommand : IRequest
{
    public bool? PartyPrintEnable { get; }
    public string UploadFolder { get; }
    public Guid NodeId { get; }
    public string ActivationCode { get; }
    public bool NodeActivated { get; }
    public Guid EventId { get; }
    public string EventName { get; }
    public Guid LocationId { get; }
    public Guid TemplateId { get; }
    public string WatermarkId { get; }
    public bool AutoPrint { get; }

    public UpdatePartyPrintSettingsCommand(Guid nodeId, string activationCode, bool nodeActivated)
    {
        NodeId = nodeId;
        ActivationCode = activationCode;
        NodeActivated = nodeActivated;
    }

    public UpdatePartyPrintSettingsCommand(bool partyPrintEnable, string uploadFolder, Guid nodeId, string activationCode, bool nodeActivated,
        Guid eventId, string eventName, Guid locationId, Guid templateId, string watermarkId, bool autoPrint)
        : this(nodeId, activationCode, nodeActivated)
    {
        PartyPrintEnable = partyPrintEnable;
        UploadFolder = uploadFolder;
        EventId = eventId;
        EventName = eventName;
        LocationId = locationId;
        TemplateId = templateId;
        WatermarkId = watermarkId;
        AutoPrint = autoPrint;
    }
}

internal sealed class UpdatePartyPrintSettingsCommandHandler(IPartyPrintSettingsRepository settings) : IRequestHandler<UpdatePartyPrintSettingsCommand>
{
    private readonly IPartyPrintSettingsRepository _settings = settings;

    public async Task Handle(UpdatePartyPrintSettingsCommand request, CancellationToken cancellationToken)
    {
        if (request.PartyPrintEnable == null)
        {
            await _settings.UpdateNodeAsync(request.NodeId, request.ActivationCode, request.NodeActivated);
            return;
        }

        await _settings.SetAsync(request.PartyPrintEnable.Value, request.UploadFolder, request.NodeId, request.ActivationCode, request.NodeActivated,
            request.EventId, request.EventName, request.LocationId, request.TemplateId, request.WatermarkId, request.AutoPrint);
    }
}
