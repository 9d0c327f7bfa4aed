/*
 * Mutable read model of an event with company, optional division, name, priority, on-going and
 * paywall flags, and its locations.
 */
using System;
using System.Collections.Generic;

namespace HotFolderPrint.Web.Common.ReadModels;

public sealed class EventReadModel
{
    public Guid EventId { get; set; }

    public string CompanyId { get; set; }

    public string? DivisionId { get; set; }

    public string Name { get; set; }

    public int Priority { get; set; }

    public bool OnGoing { get; set; }

    public bool Paywall { get; set; }

    public List<LocationReadModel> Locations { get; set; }
}
