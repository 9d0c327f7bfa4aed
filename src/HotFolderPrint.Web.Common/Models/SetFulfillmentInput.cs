/*
 * Immutable input bundling event, location and post identifiers with a Fulfillment value; all four
 * come from the constructor.
 */
using System;

namespace HotFolderPrint.Web.Common.Models;

public sealed class SetFulfillmentInput
{
    public SetFulfillmentInput(Guid eventId, Guid locationId, Guid postId, Fulfillment fulfillment)
    {
        this.EventId = eventId;
        this.LocationId = locationId;
        this.PostId = postId;
        this.Fulfillment = fulfillment;
    }

    public Guid EventId { get; }

    public Guid LocationId { get; }

    public Guid PostId { get; }

    public Fulfillment Fulfillment { get; }
}
