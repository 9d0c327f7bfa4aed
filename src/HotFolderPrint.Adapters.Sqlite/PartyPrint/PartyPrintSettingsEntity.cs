/*
 * Persisted party-print settings for one identifier, covering upload, activation, event, template
 * and printing options.
 */
namespace HotFolderPrint.Adapters.Sqlite.PartyPrint;

public sealed class PartyPrintSettingsEntity
{
	public string Identifier { get; set; }
	public bool PartyPrintEnable { get; set; }
	public string? UploadFolder { get; set; }
	public Guid NodeId { get; set; }
	public string? ActivationCode { get; set; }
	public bool Activated { get; set; }
	public Guid EventId { get; set; }
	public string? EventName { get; set; }
	public Guid LocationId { get; set; }
	public Guid TemplateId { get; set; }
	public string? WatermarkId { get; set; }
	public bool AutoPrint { get; set; }
	public bool Paywall { get; set; }

	/// <summary>
	/// Used by Entity Framework; fills strings with empty values and Guids with Guid.Empty, while
	/// the public constructor leaves nullable strings null.
	/// </summary>
	[Obsolete("Entity Framework Integration")]
	private PartyPrintSettingsEntity()
	{
		Identifier = string.Empty;
		PartyPrintEnable = false;
		UploadFolder = string.Empty;
		NodeId = Guid.Empty;
		ActivationCode = string.Empty;
		Activated = false;
		EventId = Guid.Empty;
		EventName = string.Empty;
		LocationId = Guid.Empty;
		TemplateId = Guid.Empty;
		WatermarkId = string.Empty;
		AutoPrint = false;
		Paywall = false;
	}

	/// <summary>
	/// Sets only the identifier; other members stay at false, Guid.Empty or null until an object
	/// initializer sets them, as PartyPrintSettingsMapper does.
	/// </summary>
	public PartyPrintSettingsEntity(string identifier)
	{
		Identifier = identifier;
	}
}
