namespace PelleRel.Common.CustomArgs;

/// <summary>
/// Handler for sync events
/// </summary>
/// <param name="sender">The sender of the event</param>
/// <param name="e">The sync event arguments</param>
public delegate void SyncEventHandler(object sender, SyncEventArgs e);
