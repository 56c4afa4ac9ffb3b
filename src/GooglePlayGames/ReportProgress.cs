namespace GooglePlayGames
{
    /// <summary>
    /// Delegate used to report progress for an item identified by id.
    /// </summary>
    /// <param name="id">Item id.</param>
    /// <param name="progress">Progress value.</param>
    /// <param name="callback">Callback notified with the success of the operation.</param>
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
