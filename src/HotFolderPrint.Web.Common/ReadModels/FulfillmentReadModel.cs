/*
 * Mutable read model of one fulfillment of a post: quantity, status and preferred print size.
 */
using System;

namespace HotFolderPrint.Web.Common.ReadModels;

public sealed class FulfillmentReadModel
{
    public Guid FulfillmentId { get; set; }
    public Guid PostId { get; set; }
    public int Quantity { get; set; }
    public string Status { get; set; }
    public string PreferredPrintSize { get; set; }
}
