/*
 * Immutable message carrying the event, location, post and fulfillment identifiers of a created
 * fulfillment, plus its tracking id, external id and quantity. Every value is set once in the
 * constructor and exposed through get-only properties.
 */
using System;
using HotFolderPrint.Web.Common.ReadModels;

namespace HotFolderPrint.Web.Common.Messages;

public sealed class FulfillmentCreatedMessage
{
    public FulfillmentCreatedMessage(
        Guid eventId,
        Guid locationId,
        Guid postId,
        PostReadModel post,
        Guid fulfillmentId,
        string trackingId,
        string externalId,
        int quantity)
    {
        this.EventId = eventId;
        this.LocationId = locationId;
        this.PostId = postId;
        this.Post = post;
        this.FulfillmentId = fulfillmentId;
        this.TrackingId = trackingId;
        this.ExternalId = externalId;
        this.Quantity = quantity;
    }

    public Guid EventId { get; }

    public Guid LocationId { get; }

    /// <summary>
    /// The constructor still assigns PostId, but reading it raises an obsolete warning; readers
    /// take Post instead.
    /// </summary>
    [Obsolete("'PostId' is deprecated - use 'Post' instead")]
    public Guid PostId { get; }

    public PostReadModel Post { get; }

    public Guid FulfillmentId { get; }

    public string TrackingId { get; }

    public string ExternalId { get; }

    public int Quantity { get; }
}
