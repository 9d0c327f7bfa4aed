using HotFolderPrint.Application.PartyPrint.Settings;
using Microsoft.EntityFrameworkCore;

namespace HotFolderPrint.Adapters.Sqlite.PartyPrint;

internal class PartyPrintSettingsRepository(HotFolderPrintDbContext context) : IPartyPrintSettingsRepository
{
	private readonly HotFolderPrintDbContext _context = context;

	public async Task<PartyPrintSettingsModel> GetAsync() => PartyPrintSettingsMapper.Map(await GetEntityAsync());

	public Task<PartyPrintSettingsModel> SetAsync(bool partyPrintEnable, string uploadFolder, Guid nodeId, string activationCode, bool activated, Guid eventId, string eventName, Guid locationId, Guid templateId, string watermarkId, bool autoPrint) =>
		UpdateAsync(x =>
		{
			x.PartyPrintEnable = partyPrintEnable;
			x.UploadFolder = uploadFolder;
			x.NodeId = nodeId;
			x.ActivationCode = activationCode;
			x.Activated = activated;
			x.EventId = eventId;
			x.EventName = eventName;
			x.LocationId = locationId;
			x.TemplateId = templateId;
			x.WatermarkId = watermarkId;
			x.AutoPrint = autoPrint;
		});

	public Task<PartyPrintSettingsModel> UpdateNodeAsync(Guid nodeId, string activationCode, bool activated) =>
		UpdateAsync(x =>
		{
			x.NodeId = nodeId;
			x.ActivationCode = activationCode;
			x.Activated = activated;
		});

	public Task<PartyPrintSettingsModel> UpdateEventAsync(Guid eventId, string eventName, Guid locationId, Guid templateId, string watermarkId, bool autoPrint, bool payWall) =>
		UpdateAsync(x =>
		{
			x.EventId = eventId;
			x.EventName = eventName;
			x.LocationId = locationId;
			x.TemplateId = templateId;
			x.WatermarkId = watermarkId;
			x.AutoPrint = autoPrint;
			x.Paywall = payWall;
		});

	public Task<PartyPrintSettingsModel> UpdateSettingsAsync(bool partyPrintEnable, string uploadFolder) =>
		UpdateAsync(x =>
		{
			x.PartyPrintEnable = partyPrintEnable;
			x.UploadFolder = uploadFolder;
		});

	// the one settings row, created on first use with a new identifier for this node
	private async Task<PartyPrintSettingsEntity> GetEntityAsync()
	{
		var entity = await _context.PartyPrintSettings.AsTracking().FirstOrDefaultAsync();
		if (entity == null)
		{
			entity = new PartyPrintSettingsEntity(Guid.NewGuid().ToString());
			await _context.AddAsync(entity);
			await _context.SaveChangesAsync();
		}

		return entity;
	}

	private async Task<PartyPrintSettingsModel> UpdateAsync(Action<PartyPrintSettingsEntity> update)
	{
		var entity = await GetEntityAsync();
		update(entity);
		await _context.SaveChangesAsync();

		return PartyPrintSettingsMapper.Map(entity);
	}
}
