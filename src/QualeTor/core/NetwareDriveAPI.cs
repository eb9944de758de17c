/*
 * Maps and unmaps a network share on a local drive name through the Windows mpr.dll networking
 * functions. Connect trims a trailing backslash from each path and fills a single NETRESOURCE
 * entry for a disk resource. It then cancels any existing connection on the local name through
 * Disconnect. Finally it adds the new connection and returns the raw Win32 result code, which the
 * ERROR_ID values name.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Runtime.InteropServices;

namespace QualeTor
{
    public class NetwareDriveAPI
    {
        /// <summary>
        /// Win32 result codes from the connection functions; Connect passes the integer through
        /// unchanged, so callers compare it with these values, ERROR_SUCCESS meaning the mapping
        /// was made.
        /// </summary>
        public enum ERROR_ID
        {
            ERROR_SUCCESS = 0,
            ERROR_MORE_DATA = 234,
            ERROR_NO_BROWSER_SERVERS_FOUND = 6118,
            ERROR_INVALID_LEVEL = 124,
            ERROR_ACCESS_DENIED = 5,
            ERROR_INVALID_PARAMETER = 87,
            ERROR_NOT_ENOUGH_MEMORY = 8,
            ERROR_NETWORK_BUSY = 54,
            ERROR_BAD_NETPATH = 53,
            ERROR_NO_NETWORK = 1222,
            ERROR_INVALID_HANDLE_STATE = 1609,
            ERROR_EXTENDED_ERROR = 1208,
        }

        //--------函数所用到的API结构 - 开始
        public enum RESOURCE_SCOPE
        {
            RESOURCE_CONNECTED = 1,
            RESOURCE_GLOBALNET = 2,
            RESOURCE_REMEMBERED = 3,
            RESOURCE_RECENT = 4,
            RESOURCE_CONTEXT = 5
        }
        public enum RESOURCE_TYPE
        {
            RESOURCETYPE_ANY = 0,
            RESOURCETYPE_DISK = 1,
            RESOURCETYPE_PRINT = 2,
            RESOURCETYPE_RESERVED = 8,
        }
        public enum RESOURCE_DISPLAYTYPE
        {
            RESOURCEDISPLAYTYPE_GENERIC = 0,
            RESOURCEDISPLAYTYPE_DOMAIN = 1,
            RESOURCEDISPLAYTYPE_SERVER = 2,
            RESOURCEDISPLAYTYPE_SHARE = 3,
            RESOURCEDISPLAYTYPE_FILE = 4,
            RESOURCEDISPLAYTYPE_GROUP = 5,
            RESOURCEDISPLAYTYPE_NETWORK = 6,
            RESOURCEDISPLAYTYPE_ROOT = 7,
            RESOURCEDISPLAYTYPE_SHAREADMIN = 8,
            RESOURCEDISPLAYTYPE_DIRECTORY = 9,
            RESOURCEDISPLAYTYPE_TREE = 10,
            RESOURCEDISPLAYTYPE_NDSCONTAINER = 11,
        }

        public enum RESOURCE_USAGE
        {
            RESOURCEUSAGE_CONNECTABLE = 1,
            RESOURCEUSAGE_CONTAINER = 2,
            RESOURCEUSAGE_NOLOCALDEVICE = 4,
            RESOURCEUSAGE_SIBLING = 8,
            RESOURCEUSAGE_ATTACHED=16,
            RESOURCEUSAGE_ALL=19,
        }
        /// <summary>
        /// Sequential layout keeps the field order of the native structure; strings are marshalled
        /// as ANSI to match the A entry points declared below.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NETRESOURCE
        {
            public RESOURCE_SCOPE dwScope;
            public RESOURCE_TYPE dwType;
            public RESOURCE_DISPLAYTYPE dwDisplayType;
            public RESOURCE_USAGE dwUsage;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpLocalName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string  lpRemoteName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpProvider;
        }
        //--------函数所用到的API结构 - 结束
        //声明API函数 - 开始
        //http://msdn.microsoft.com/en-us/library/aa385391(v=vs.85).aspx
        [DllImport("mpr.dll")]
        public static extern int WNetAddConnection2A([In] NETRESOURCE[] lpNetResource,string lpPassword,string lpUserName, int dwFlags);
        [DllImport("mpr.dll")]
        public static extern int WNetCancelConnection2A(string sharename, int dwFlags, int fForce);
        //声明API函数 - 结束

        /// <summary>
        /// 映射网络磁盘
        /// </summary>
        /// <param name="remotePath">服务器网络路径</param>
        /// <param name="localPath">本地映射路径</param>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <returns>执行结果Int</returns>
        public static int Connect(string remotePath, string localPath, string username, string password)
        {
            // Only one trailing backslash is removed from each path, so \\srv\share\ becomes
            // \\srv\share and Z:\ becomes Z:.
            if (remotePath.EndsWith("\\"))
            {
                remotePath = remotePath.Remove(remotePath.Length - 1);
            }

            if (localPath.EndsWith("\\"))
            {
                localPath = localPath.Remove(localPath.Length - 1);
            }

            // A one-element array is passed so the native call receives a pointer to the entry.
            // Unset fields keep their defaults: zero scope, usage and display type, and a null
            // comment and provider.
            NETRESOURCE[] net = new NETRESOURCE[1];
            net[0].dwType = RESOURCE_TYPE.RESOURCETYPE_DISK;
            net[0].lpLocalName = localPath;
            net[0].lpRemoteName = remotePath;



            // Drops any mapping already on the local name so the new connection can take it; the
            // cancel result is not checked.
            Disconnect(localPath);

            int result = WNetAddConnection2A(net, password, username, 0x00000001);
            return result;
        }


        /// <summary>
        /// 断开网络连接
        /// </summary>
        /// <param name="localpath">本地地址</param>
        public static void Disconnect(string localpath)
        {
            // A nonzero fForce cancels even when the connection is in use; the returned code is
            // ignored.
            WNetCancelConnection2A(localpath, 0x00000001, 0x0001);
        }
    }
}
