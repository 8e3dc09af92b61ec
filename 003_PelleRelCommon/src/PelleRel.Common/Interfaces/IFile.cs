namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface FileDetails class
/// </summary>
public interface IFile
{
    /// <summary>
    /// Gets or sets the Code for the File Details object
    /// </summary>
    int FileCode { get; set; }

    /// <summary>
    /// Gets or sets the File Name for the File Details object
    /// </summary>
    string FileName { get; set; }

    /// <summary>
    /// Gets or sets the File Size for the File Details object
    /// </summary>
    int FileSize { get; set; }

    /// <summary>
    /// Gets or sets the File URI for the File Details object 
    /// </summary>
    public string FileUri { get; set; }

    /// <summary>
    /// Gets or sets the current Entity Code
    /// </summary>
    string Code { get; set; }

    /// <summary>
    /// Gets or sets the Description of the File Details object
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// Gets or sets the IsLocal boolean for the File Details object to determine If this local file
    /// </summary>
    bool IsLocal { get; set; }
}
