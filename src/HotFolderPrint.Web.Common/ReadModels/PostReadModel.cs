/*
 * Mutable read model of a post: identifiers, type and status strings, pinned and border flags,
 * creation time, optional display id and print size, and its fulfillments.
 */
using System;
using System.Collections.Generic;

namespace HotFolderPrint.Web.Common.ReadModels;

public sealed class PostReadModel
{
    public Guid PostId { get; set; }
    public Guid LocationId { get; set; }
    public string? SourceId { get; set; }
    public Guid? GuestId { get; set; }
    public string TrackingId { get; set; }
    public string ExternalId { get; set; }
    public string Type { get; set; }
    public string Status { get; set; }
    public bool Pinned { get; set; }
    public DateTime CreatedOn { get; set; }
    /// <summary>
    /// Fulfillments has no initializer, so it is null until assigned.
    /// </summary>
    public List<FulfillmentReadModel> Fulfillments { get; set; }
    public int? DisplayId { get; set; }
    public bool ApplyBorder { get; set; }
    public string? PrintSize { get; set; }
}
