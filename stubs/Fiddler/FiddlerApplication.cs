// Plain stand-in for Fiddler, written for Willow; it is not Fiddler's code.
// It holds only the members Willow calls, plus the host's own start: loading extensions and the proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Fiddler
{
    public interface IFiddlerExtension
    {
        void OnLoad();
        void OnBeforeUnload();
    }

    public interface IAutoTamper : IFiddlerExtension
    {
        void AutoTamperRequestBefore(Session oSession);
        void AutoTamperRequestAfter(Session oSession);
        void AutoTamperResponseBefore(Session oSession);
        void AutoTamperResponseAfter(Session oSession);
        void OnBeforeReturningError(Session oSession);
    }

    // The host's log: each line is printed to standard output.
    public class Logger
    {
        /// <summary>
        /// Fiddler shows each line in its Log tab and raises its OnLogString event; this stub does
        /// neither and only writes the line to standard output.
        /// </summary>
        public void LogString(string sMsg)
        {
            Console.Out.WriteLine(sMsg);
            Console.Out.Flush();
        }
    }

    public static class FiddlerApplication
    {
        private static Proxy s_proxy;

        public static readonly Logger Log = new Logger();

        public static frmViewer UI;

        // Extensions loaded by LoadExtensions whose OnLoad succeeded.
        public static readonly List<IFiddlerExtension> Extensions = new List<IFiddlerExtension>();

        // The port the proxy listens on (0 when stopped).
        public static int ListenPort
        {
            get { return s_proxy == null ? 0 : s_proxy.Port; }
        }

        // Creates every public IFiddlerExtension type found in the folder's DLLs and calls its OnLoad.
        public static void LoadExtensions(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Log.LogString("No extension folder: " + folder);
                return;
            }
            string[] files = Directory.GetFiles(folder, "*.dll");
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types;
                }
                catch (Exception ex)
                {
                    Log.LogString("Skipped " + Path.GetFileName(file) + ": " + ex.Message);
                    continue;
                }
                foreach (Type t in types)
                {
                    // Any public, concrete class implementing IFiddlerExtension is created here.
                    // Fiddler also requires the assembly to carry a Fiddler.RequiredVersion
                    // attribute that it satisfies and skips the assembly otherwise, a check this
                    // stub does not make.
                    if (t == null || !t.IsClass || t.IsAbstract || !(t.IsPublic || t.IsNestedPublic)
                        || !typeof(IFiddlerExtension).IsAssignableFrom(t))
                    {
                        continue;
                    }
                    try
                    {
                        IFiddlerExtension ext = (IFiddlerExtension)Activator.CreateInstance(t);
                        ext.OnLoad();
                        lock (Extensions)
                        {
                            Extensions.Add(ext);
                        }
                        Log.LogString("Loaded extension " + t.FullName);
                    }
                    catch (Exception ex)
                    {
                        Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                        Log.LogString("Extension " + t.FullName + " failed to load: " + inner);
                    }
                }
            }
        }

        // Calls OnBeforeUnload on every loaded extension, once, and forgets them.
        public static void UnloadExtensions()
        {
            IFiddlerExtension[] list;
            lock (Extensions)
            {
                list = Extensions.ToArray();
                Extensions.Clear();
            }
            foreach (IFiddlerExtension ext in list)
            {
                try
                {
                    ext.OnBeforeUnload();
                }
                catch (Exception ex)
                {
                    Log.LogString("OnBeforeUnload of " + ext.GetType().FullName + " failed: " + ex);
                }
            }
        }

        // Starts the proxy on 127.0.0.1:iListenPort (0 picks a free port; see ListenPort).
        public static void Startup(int iListenPort)
        {
            Shutdown();
            Proxy p = new Proxy();
            p.Start(iListenPort);
            s_proxy = p;
            Log.LogString("Listening on 127.0.0.1:" + s_proxy.Port);
            if (UI != null)
            {
                UI.SetListenText("Listening on 127.0.0.1:" + s_proxy.Port);
            }
        }

        public static void Shutdown()
        {
            Proxy p = s_proxy;
            s_proxy = null;
            if (p != null)
            {
                p.Stop();
                Log.LogString("Proxy stopped");
            }
        }

        internal static IAutoTamper[] Tampers()
        {
            List<IAutoTamper> list = new List<IAutoTamper>();
            lock (Extensions)
            {
                foreach (IFiddlerExtension ext in Extensions)
                {
                    IAutoTamper t = ext as IAutoTamper;
                    if (t != null)
                    {
                        list.Add(t);
                    }
                }
            }
            return list.ToArray();
        }
    }
}
