namespace SoulcraftArena.ContentDownloader
{
    /// <summary>
    /// The status of the downloader
    /// </summary>
    public enum DownloaderStates
    {
        /// <summary>
        /// Downloader progress states; Finished and Failed are end states.
        /// </summary>
        Idle,
        WaitingForServerResponse,
        TransferringData,
        Finished, 
        Failed
    }
}
