/*
 * Checks whether a folder exists and whether its entries can be listed, and turns each outcome
 * into a FileSystemError value instead of an exception. Exception types other than the two caught
 * here still reach the caller.
 */
using System;
using System.IO;

namespace Hand.Fendevio.FendevioCommon2
{
    /// <summary>
    /// ファイルシステムの確認結果
    /// </summary>
    public enum FileSystemError
    {
        None = 0,
        NotFound = 1,
        AccessDenied = 2,
        IOError = 3,
    }

    /// <summary>
    /// ファイル・フォルダの操作
    /// </summary>
    public static class FSManager
    {
        /// <summary>
        /// フォルダが存在し、中を読めるかを確認します。
        /// </summary>
        public static FileSystemError FolderCheck(string path_)
        {
            try
            {
                if (!Directory.Exists(path_))
                {
                    return FileSystemError.NotFound;
                }
                // The listing is discarded. The call only makes a folder that exists but cannot be
                // read come back as AccessDenied or IOError rather than None.
                Directory.GetFileSystemEntries(path_);
                return FileSystemError.None;
            }
            catch (UnauthorizedAccessException)
            {
                return FileSystemError.AccessDenied;
            }
            catch (IOException)
            {
                return FileSystemError.IOError;
            }
        }
    }
}
