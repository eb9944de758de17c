/*
 * Wraps SharpZipLib's FastZip to zip a folder together with its subfolders, and to extract an
 * archive into a folder. An empty password is passed as null, meaning no password, and overWrite
 * chooses between always and never replacing existing files.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace QualeTor.Helper
{
    class ZipHelper
    {
        /// <summary>
        /// 压缩整个目录
        /// </summary>
        public static void ZipFileDirectory(string dir, string zipFile)
        {
            new FastZip().CreateZip(zipFile, dir, true, null);
        }

        /// <summary>
        /// 解压到目录
        /// </summary>
        public static void UnZip(string zipFile, string dir, string password, bool overWrite)
        {
            FastZip zip = new FastZip();
            zip.Password = string.IsNullOrEmpty(password) ? null : password;
            zip.ExtractZip(zipFile, dir, overWrite ? FastZip.Overwrite.Always : FastZip.Overwrite.Never, null, null, null, true);
        }
    }
}
