namespace CommonData
{
    /// <summary>
    /// A price-list entry that names a file to keep in sync: its name and its kind.
    /// </summary>
    public interface ISyncFile
    {
        string FileName { get; }

        SyncFileType FileType { get; }
    }
}
