/*
 * Copies party-print settings between PartyPrintSettingsModel and PartyPrintSettingsEntity, in
 * both directions with the same thirteen fields, so a field added to one type must be added to
 * both methods.
 */
using HotFolderPrint.Application.PartyPrint.Settings;

namespace HotFolderPrint.Adapters.Sqlite.PartyPrint;

public static class PartyPrintSettingsMapper
{
	public static PartyPrintSettingsEntity Map(PartyPrintSettingsModel model)
	{
		// Identifier goes through the constructor; the initializer then sets the remaining twelve
		// fields, replacing the entity's defaults.
		return new PartyPrintSettingsEntity(model.Identifier)
		{
			PartyPrintEnable = model.PartyPrintEnable,
			UploadFolder = model.UploadFolder,
			NodeId = model.NodeId,
			ActivationCode = model.ActivationCode,
			Activated = model.Activated,
			EventId = model.EventId,
			EventName = model.EventName,
			LocationId = model.LocationId,
			TemplateId = model.TemplateId,
			WatermarkId = model.WatermarkId,
			AutoPrint = model.AutoPrint,
			Paywall = model.Paywall
		};
	}

	public static PartyPrintSettingsModel Map(PartyPrintSettingsEntity entity)
	{
		// Null strings on the entity pass to the model unchanged.
		return new PartyPrintSettingsModel
		{
			Identifier = entity.Identifier,
			PartyPrintEnable = entity.PartyPrintEnable,
			UploadFolder = entity.UploadFolder,
			NodeId = entity.NodeId,
			ActivationCode = entity.ActivationCode,
			Activated = entity.Activated,
			EventId = entity.EventId,
			EventName = entity.EventName,
			LocationId = entity.LocationId,
			TemplateId = entity.TemplateId,
			WatermarkId = entity.WatermarkId,
			AutoPrint = entity.AutoPrint,
			Paywall = entity.Paywall
		};
	}
}
