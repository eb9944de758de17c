/*
 * Builds per-user paths under the NetPath setting. InitPath caches NetPath and has to be called
 * again after the setting changes.
 */
using System;
using System.IO;

namespace QualeTor
{
    /// <summary>
    /// 联网模式下的用户目录：NetPath\用户名\
    /// </summary>
    class UserData
    {
        private static string m_NetPath = string.Empty;

        internal static void InitPath()
        {
            m_NetPath = Config.GetPath("NetPath");
        }

        internal static string GetUserPath()
        {
            // The default user name is replaced by Config.sLocalUserName, so the folder is never
            // named after the default user.
            string userName = DataHandle.CurUserName;
            if (userName == DataHandle.DefUserName)
            {
                userName = Config.sLocalUserName;
            }
            // NetPath and the user name are joined with no separator between them, so the result
            // is a folder below NetPath only when NetPath ends in one.
            return string.Format("{0}{1}{2}", m_NetPath, userName, Path.DirectorySeparatorChar);
        }

        internal static string GetUserDataPath()
        {
            return string.Format("{0}data{1}", GetUserPath(), Path.DirectorySeparatorChar);
        }

        internal static string[] GetUserItems()
        {
            // Returns null, not an empty array, when NetPath is unset or does not exist; otherwise
            // it returns the names of NetPath's subfolders in sorted order.
            if (m_NetPath == string.Empty || !Directory.Exists(m_NetPath))
            {
                return null;
            }
            string[] items = Directory.GetDirectories(m_NetPath);
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = Path.GetFileName(items[i]);
            }
            Array.Sort(items);
            return items;
        }
    }
}
