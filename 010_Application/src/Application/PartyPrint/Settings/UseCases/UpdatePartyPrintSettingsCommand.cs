namespace HotFolderPrint.Application.PartyPrint.Settings.UseCases;

public sealed class UpdatePartyPrintSettingsCommand : IRequest
{
    public bool? PartyPrintEnable { get; }
    public string UploadFolder { get; }
    public Guid NodeId { get; }
    public string ActivationCode { get; }
    public bool NodeActivated { get; }
    public Guid FulfillmentTypeId { get; }
    public string FulfillmentStationTypeName { get; }
    public Guid PartyId { get; }
    public Guid TemplateId { get; }
    public string StaticTemplatesSslDomainUri { get; }
    public bool KioskStatus { get; }

    public UpdatePartyPrintSettingsCommand(Guid nodeId, string activationCode, bool nodeActivated)
    {
        NodeId = nodeId;
        ActivationCode = activationCode;
        NodeActivated = nodeActivated;
    }

    public UpdatePartyPrintSettingsCommand(bool partyPrintEnable, string uploadFolder, Guid nodeId, string activationCode, bool nodeActivated,
        Guid fulfillmentTypeId, string fulfillmentStationTypeName, Guid partyId, Guid templateId, string staticTemplatesSslDomainUri, bool kioskStatus)
        : this(nodeId, activationCode, nodeActivated)
    {
        PartyPrintEnable = partyPrintEnable;
        UploadFolder = uploadFolder;
        FulfillmentTypeId = fulfillmentTypeId;
        FulfillmentStationTypeName = fulfillmentStationTypeName;
        PartyId = partyId;
        TemplateId = templateId;
        StaticTemplatesSslDomainUri = staticTemplatesSslDomainUri;
        KioskStatus = kioskStatus;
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

        // The repository holds the event, location, template, watermark and auto print in these places.
        await _settings.SetAsync(request.PartyPrintEnable.Value, request.UploadFolder, request.NodeId, request.ActivationCode, request.NodeActivated,
            request.FulfillmentTypeId, request.FulfillmentStationTypeName, request.PartyId, request.TemplateId, request.StaticTemplatesSslDomainUri, request.KioskStatus);
    }
}
