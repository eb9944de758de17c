// A plain stand-in for Microsoft.Vsa and the JScript .NET VSA engine (Microsoft.JScript.Vsa.VsaEngine),
// written for Willow's ScriptEngine: Mono has no JScript .NET and no registry serves it. Only the members
// ScriptEngine calls. The engine holds its items but compiles nothing: Compile() returns false.
// On Windows the real Microsoft.Vsa and Microsoft.JScript assemblies replace it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Vsa
{
    public enum VsaItemType
    {
        Reference,
        AppGlobal,
        Code
    }

    public enum VsaItemFlag
    {
        None,
        Module,
        Class
    }

    public enum VsaError
    {
        EngineNotCompiled,
        EventSourceInvalid
    }

    public class VsaException : ExternalException
    {
        public VsaException(VsaError error)
            : base(error.ToString())
        {
            ErrorCode = error;
        }

        public new VsaError ErrorCode { get; private set; }
    }

    public interface IVsaError
    {
        int Line { get; }
        string LineText { get; }
        string Description { get; }
        string SourceMoniker { get; }
    }

    public interface IVsaSite
    {
        void GetCompiledState(out byte[] pe, out byte[] debugInfo);
        object GetEventSourceInstance(string itemName, string eventSourceName);
        object GetGlobalInstance(string name);
        void Notify(string notify, object info);
        bool OnCompilerError(IVsaError error);
    }

    public interface IVsaItem
    {
        string Name { get; }
    }

    public interface IVsaCodeItem : IVsaItem
    {
        string SourceText { get; set; }
    }

    public interface IVsaReferenceItem : IVsaItem
    {
        string AssemblyName { get; set; }
    }

    public interface IVsaItems
    {
        IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag);
    }

    public interface IVsaEngine
    {
        string RootMoniker { get; set; }
        string RootNamespace { get; set; }
        IVsaSite Site { get; set; }
        IVsaItems Items { get; }
        Assembly Assembly { get; }
        void InitNew();
        bool Compile();
        void Run();
        void Close();
    }
}

namespace Microsoft.JScript.Vsa
{
    using Microsoft.Vsa;

    public class VsaEngine : IVsaEngine, IVsaItems
    {
        private List<IVsaItem> m_items = new List<IVsaItem>();

        public string RootMoniker { get; set; }
        public string RootNamespace { get; set; }
        /// <summary>
        /// The site is only stored and never called, so no error reaches OnCompilerError, whereas
        /// the JScript engine reports compile errors through it.
        /// </summary>
        public IVsaSite Site { get; set; }

        public IVsaItems Items
        {
            get { return this; }
        }

        public Assembly Assembly
        {
            // This getter throws in every case, whereas the JScript engine returns the assembly
            // built by a successful Compile.
            get { throw new VsaException(VsaError.EngineNotCompiled); }
        }

        public void InitNew()
        {
            m_items.Clear();
        }

        public IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag)
        {
            // Every type except Reference, AppGlobal included, becomes a code item here, whereas
            // the JScript engine makes a global item for AppGlobal.
            IVsaItem item = itemType == VsaItemType.Reference ? (IVsaItem)new ReferenceItem(name) : new CodeItem(name);
            m_items.Add(item);
            return item;
        }

        /// <summary>
        /// No JScript .NET compiler on this runtime.
        /// </summary>
        public bool Compile()
        {
            return false;
        }

        public void Run()
        {
            // Run throws in every case, unlike the JScript engine, which runs the script once
            // Compile has succeeded.
            throw new VsaException(VsaError.EngineNotCompiled);
        }

        public void Close()
        {
            m_items.Clear();
        }

        private class CodeItem : IVsaCodeItem
        {
            public CodeItem(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
            public string SourceText { get; set; }
        }

        private class ReferenceItem : IVsaReferenceItem
        {
            public ReferenceItem(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
            public string AssemblyName { get; set; }
        }
    }
}
