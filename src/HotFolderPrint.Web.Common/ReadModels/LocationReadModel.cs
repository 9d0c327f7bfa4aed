/*
 * Mutable read model of a location: on-going flag, a string-keyed settings dictionary and a list
 * of template Guids.
 */
using System;
using System.Collections.Generic;

namespace HotFolderPrint.Web.Common.ReadModels;

public sealed class LocationReadModel
{
    public Guid LocationId { get; set; }

    public bool OnGoing { get; set; }
    public Dictionary<string, string> Settings { get; set; }
    public List<Guid> Templates { get; set; }
}
