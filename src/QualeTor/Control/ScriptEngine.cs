/*
 * Compiles a JScript formatter script, embedded as an assembly resource, with the VSA engine, and
 * calls its static methods by name through reflection. LoadJS must succeed before DoMethod does
 * anything; it closes any earlier engine, then compiles, runs and sets Ready. ScriptEngineSite is
 * the engine's host callback: it supplies the owner as the global object for two root names and
 * passes compile errors back to the owner for display.
 */
using System;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using Microsoft.Vsa;

namespace QualeTor
{
    public class ScriptEngine : IDisposable
    {
        private IVsaEngine m_engine;
        private bool Ready;
        /// <summary>
        /// Shared across instances and incremented on each load, so every compiled engine gets its
        /// own root moniker, ending in 0, then 1, and so on.
        /// </summary>
        private static int m_scriptCount;
        private ScriptEngineSite m_objVSASite;

        /// <summary>
        /// Construct an object to hold VSA pair.
        /// </summary>
        public ScriptEngine()
        {
            m_objVSASite = new ScriptEngineSite(this);
        }

        public void ClearScript()
        {
            if (m_engine != null)
            {
                m_engine.Close();
                m_engine = null;
            }
            Ready = false;
        }

        /// <summary>
        /// Returns false with a null result when nothing is loaded, when the method is missing, or
        /// when the call throws. Errors raised during the call are also shown in a message box.
        /// </summary>
        public bool DoMethod(int iSessionID, string sMethodName, object[] oParams, out string result)
        {
            if (!Ready)
            {
                result = null;
                return false;
            }
            Type c = m_engine.Assembly.GetType("QualeTor.FormatNS.Formatter");
            try
            {
                MethodInfo mi = c.GetMethod(sMethodName);
                if (mi != null)
                {
                    // The method is invoked with a null target, so it must be static. A return
                    // value that is not a string fails the cast and is handled like any other
                    // error.
                    result = (string)mi.Invoke(null, oParams);
                }
                else
                {
                    result = null;
                    return false;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("There was a problem the beautifier.\n\nSession ID: " + iSessionID + "\n" + exception.Message + "\n" + exception.StackTrace + "\n\n" + exception.InnerException, string.Format("Script Error invoking {0}", sMethodName));
                result = null;
                return false;
            }
            return true;
        }

        private bool _loadJS(IVsaItems items, string jsName)
        {
            // The resource name is built from the script name; for example, "Formatter" becomes
            // QualeTor.JavaScript.Formatter.js.
            string resourceName = string.Format("QualeTor.JavaScript.{0}.js", jsName);
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            if (stream == null)
            {
                MessageBox.Show(string.Format("Can't find script resource in: {0}", Assembly.GetExecutingAssembly().CodeBase), "Formatter Failure");
                return false;
            }
            StreamReader reader = new StreamReader(stream);
            string sScript = reader.ReadToEnd();
            reader.Close();
            // The whole script text becomes a single code item named after the script.
            IVsaCodeItem codeItem = (IVsaCodeItem)items.CreateItem(jsName, VsaItemType.Code, 0);
            codeItem.SourceText = sScript;
            return true;
        }

        public bool LoadJS()
        {
            ClearScript();
            m_engine = new Microsoft.JScript.Vsa.VsaEngine();
            m_engine.RootMoniker = string.Format("willow://formatter/{0}", m_scriptCount++);
            m_engine.Site = m_objVSASite;
            m_engine.InitNew();
            m_engine.RootNamespace = "QualeTor.FormatNS";
            // mscorlib is added as a reference so the script can use core types.
            IVsaReferenceItem refItem = (IVsaReferenceItem)m_engine.Items.CreateItem("mscorlib", VsaItemType.Reference, 0);
            refItem.AssemblyName = "mscorlib.dll";
            // Run happens only after both loading and compiling succeed; otherwise Ready stays
            // false, as ClearScript left it.
            if (_loadJS(m_engine.Items, "Formatter") && m_engine.Compile())
            {
                m_engine.Run();
                Ready = true;
            }
            return Ready;
        }

        internal void NotifyOfCompilerError(IVsaError e)
        {
            string sSource;
            string[] parts = e.LineText.Split('\n');
            if ((e.Line >= 2) && (e.Line < parts.Length))
            {
                sSource = string.Format("\t\t{0}\nERROR LINE -->\t{1}\n\t\t{2}", parts[e.Line - 2].Trim(), parts[e.Line - 1].Trim(), parts[e.Line].Trim());
            }
            else
            {
                sSource = e.LineText;
            }
            MessageBox.Show(string.Format("JScript compilation failed on line {0}:\n\n----------------------  SOURCE  -------------------------------\n\n{1}\n\n-------------------------------------------------------------------\n\n{2}", e.Line, sSource, e.Description), string.Format("{0} Compile Error", e.SourceMoniker));
        }

        void IDisposable.Dispose()
        {
            if (m_engine != null)
            {
                m_engine.Close();
            }
        }
    }

    internal class ScriptEngineSite : IVsaSite
    {
        private ScriptEngine _myOwner;

        public ScriptEngineSite(ScriptEngine myOwner)
        {
            _myOwner = myOwner;
        }

        void IVsaSite.GetCompiledState(out byte[] pe, out byte[] debugInfo)
        {
            pe = debugInfo = null;
        }

        object IVsaSite.GetEventSourceInstance(string itemName, string eventSourceName)
        {
            throw new VsaException(VsaError.EventSourceInvalid);
        }

        object IVsaSite.GetGlobalInstance(string name)
        {
            switch (name)
            {
                // Both root names resolve to the owning engine object, and any other name yields
                // null.
                case "QualeTor":
                    return _myOwner;
                case "QualeTor.FormatNS":
                    return _myOwner;
            }
            return null;
        }

        void IVsaSite.Notify(string sNotify, object oInfo)
        {
        }

        bool IVsaSite.OnCompilerError(IVsaError e)
        {
            _myOwner.NotifyOfCompilerError(e);
            // Returning false tells the engine to stop reporting further errors, so only the first
            // one is shown.
            return false;
        }
    }
}
