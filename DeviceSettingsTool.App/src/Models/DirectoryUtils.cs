/*
 * Creates a directory only when it does not already exist.
 */
using System.IO;

namespace DeviceSettingsTool.App.Models
{
    /// <summary>
    /// ディレクトリ情報
    /// </summary>
    public static class DirectoryUtils
    {
        /// <summary>
        /// 指定したパスにディレクトリが存在しなければ作成
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static DirectoryInfo? SafeCreateDirectory(string path)
        {
            // Null means the directory already existed, not a failure; otherwise CreateDirectory
            // also makes any missing parent folders.
            if (Directory.Exists(path))
            {
                return null;
            }
            return Directory.CreateDirectory(path);
        }

    }
}
