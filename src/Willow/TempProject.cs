/*
 * Holds the project row created by KeyControl.AddProject; Project is null until AddProject runs,
 * and each call replaces it.
 */
using System.Data;

namespace QualeTor
{
    /// <summary>
    /// 保存会话时新建的项目
    /// </summary>
    class TempProject
    {
        private static DataRow m_Project = null;

        internal static DataRow Project
        {
            get { return m_Project; }
        }

        internal static void AddProject()
        {
            m_Project = KeyControl.AddProject();
        }
    }
}
