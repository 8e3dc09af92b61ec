using System;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for filterable rows
/// </summary>
public interface IFilterable
{
    /// <summary>
    /// Gets Location
    /// </summary>
    string LocationCode { get; }

    /// <summary>
    /// Gets Location Hierarchy Key
    /// </summary>
    string LocationHierarchyKey { get; }

    /// <summary>
    /// Gets Person
    /// </summary>
    string PersonCode { get; }

    /// <summary>
    /// Gets Person Hierarchy Key
    /// </summary>
    string PersonHierarchyKey { get; }

    /// <summary>
    /// Gets Engineer
    /// </summary>
    string EngineerCode { get; }
        
    /// <summary>
    /// Gets Engineer Hierarchy Key
    /// </summary>
    string EngineerHierarchyKey { get; }

    /// <summary>
    /// Gets Owner
    /// </summary>
    string OwnerCode { get; }

    /// <summary>
    /// Gets Owner Hierarchy Key
    /// </summary>
    string OwnerHierarchyKey { get; }

    /// <summary>
    /// Gets Caller
    /// </summary>
    string CallerCode { get; }

    /// <summary>
    /// Gets Caller Hierarchy Key
    /// </summary>
    string CallerHierarchyKey { get; }

    /// <summary>
    /// Gets Status
    /// </summary>
    string StatusCode { get; }

    /// <summary>
    /// Gets Priority
    /// </summary>
    string PriorityCode { get; }

    /// <summary>
    /// Gets Cost Centre
    /// </summary>
    string CostCentreCode { get; }

    /// <summary>
    /// Gets Cost Centre Hierarchy Key
    /// </summary>
    string CostCentreHierarchyKey { get; }

    /// <summary>
    ///  Gets a value of Escalation
    /// </summary>
    string EscalationCode { get; }

    /// <summary>
    /// Gets a value of ServiceDateTime
    /// </summary>
    DateTime? ServiceDateTime { get; }
}
