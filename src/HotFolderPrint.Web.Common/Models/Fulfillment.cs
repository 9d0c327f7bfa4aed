/*
 * Immutable fulfillment value: a nullable quantity and a status string, with status names kept as
 * constants in Statuses.
 */
namespace HotFolderPrint.Web.Common.Models;

public sealed class Fulfillment
{
    /// <summary>
    /// new Fulfillment() gives quantity 0 and a null status; an explicit null quantity stays null.
    /// </summary>
    public Fulfillment(int? quantity = 0, string status = null)
    {
        this.Quantity = quantity;
        this.Status = status;
    }
    public int? Quantity { get; }
    public string Status { get; }

    public sealed class Statuses
    {
        public const string Dispatched = "DISPATCHED";
        public const string Pending = "PENDING";
        public const string Processing = "PROCESSING";
        public const string Completed = "COMPLETED";
        public const string Errored = "ERRORED";
    }
}
