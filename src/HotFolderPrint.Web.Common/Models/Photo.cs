/*
 * Mutable photo record with event, two nullable classification scores, and Id and CompanyId
 * starting as empty strings.
 */
using System;

namespace HotFolderPrint.Web.Common.Models;

public sealed class Photo
{
    public string Id { get; set; } = string.Empty;

    public string CompanyId { get; set; } = string.Empty;

    public Guid EventId { get; set; }

    public double? AdultClassificationScore { get; set; }

    public double? RacyClassificationScore { get; set; }
}
