/*
 * Mutable read model of a node's company, optional division, activation code and activated flag;
 * Identifier starts empty.
 */
using System;

namespace HotFolderPrint.Web.Common.ReadModels;

public sealed class NodeReadModel
{
    public Guid NodeId { get; set; }

    public string Identifier { get; set; } = string.Empty;

    public string CompanyId { get; set; }

    public string? DivisionId { get; set; }

    public string ActivationCode { get; set; }

    public bool Activated { get; set; }
}
