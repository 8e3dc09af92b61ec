namespace PelleRel.Common.Interfaces;

/// <summary>
/// (ForSync) To create interface for local classes having 'Code' & 'Data' column in data table
/// </summary>
public interface ICodeData
{
    /// <summary>
    /// Gets or sets PK of the code
    /// </summary>
    string Code { get; set; }

    /// <summary>
    /// Gets or sets data of code
    /// </summary>
    string Data { get; set; }
}
