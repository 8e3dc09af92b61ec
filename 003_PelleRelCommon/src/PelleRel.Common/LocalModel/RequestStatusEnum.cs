namespace PelleRel.Common.LocalModel;

/// <summary>
/// request status enum for sync processed db
/// </summary>
public enum RequestStatusEnum
{
    /// <summary>
    /// Unknown status (default status)
    /// </summary>
    Unknown,

    /// <summary>
    /// request is still pending
    /// </summary>
    Pending,

    /// <summary>
    /// request was submitted
    /// </summary>
    Submitted,

    /// <summary>
    /// Could not submit the request
    /// </summary>
    FailedToSubmit,

    /// <summary>
    /// Request submitted and has yet to be processed
    /// </summary>
    Unprocessed, 

    /// <summary>
    /// Request submitted and has been processed
    /// </summary>
    Processed,
            
    /// <summary>
    /// Could not submit the request and should report a sync error
    /// </summary>
    Error
}
