/*
 * Plain data holders for the result of a script check. Error records one located message, Function
 * and Identifier describe per-function and per-name details, and JSLintData gathers lists of these
 * along with globals, a member map, URLs and a flag. Every collection on JSLintData starts as an
 * empty instance, so readers can enumerate it without a null test unless a setter replaces it with
 * null.
 */
using System.Collections.Generic;

namespace QualeTor
{
    /// <summary>
    /// One reported problem. Line and Character locate it, Reason and Evidence hold text, and Id
    /// and Raw are stored exactly as given, since nothing here checks or parses them.
    /// </summary>
    internal class Error
    {
        private int line;
        private int character;
        private string id;
        private string raw;
        private string reason;
        private string evidence;

        public int Line
        {
            get { return line; }
            set { line = value; }
        }

        public int Character
        {
            get { return character; }
            set { character = value; }
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Raw
        {
            get { return raw; }
            set { raw = value; }
        }

        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        public string Evidence
        {
            get { return evidence; }
            set { evidence = value; }
        }
    }

    /// <summary>
    /// Public fields with no initializers, so each list is null until something assigns it, and
    /// line and last default to 0.
    /// </summary>
    internal class Function
    {
        public string name;
        public int line;
        public int last;
        public List<string> param;
        public List<string> closure;
        public List<string> var;
        public List<string> exception;
        public List<string> outer;
        public List<string> unused;
        public List<string> global;
        public List<string> label;
    }

    /// <summary>
    /// A name paired with the line numbers listed for it; the line list is null until assigned.
    /// </summary>
    internal class Identifier
    {
        public string name;
        public List<int> line;
    }

    internal class JSLintData
    {
        private List<Error> errors = new List<Error>();
        public List<Error> Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        private List<Function> functions = new List<Function>();
        public List<Function> Functions
        {
            get { return functions; }
            set { functions = value; }
        }

        private List<string> globals = new List<string>();
        public List<string> Globals
        {
            get { return globals; }
            set { globals = value; }
        }

        private Dictionary<string, string> member = new Dictionary<string, string>();
        public Dictionary<string, string> Member
        {
            get { return member; }
            set { member = value; }
        }

        private List<Identifier> unuseds = new List<Identifier>();
        public List<Identifier> Unuseds
        {
            get { return unuseds; }
            set { unuseds = value; }
        }

        private List<Identifier> implieds = new List<Identifier>();
        public List<Identifier> Implieds
        {
            get { return implieds; }
            set { implieds = value; }
        }

        private List<string> urls = new List<string>();
        public List<string> Urls
        {
            get { return urls; }
            set { urls = value; }
        }

        /// <summary>
        /// Defaults to true, while the other members default to empty collections.
        /// </summary>
        private bool json = true;
        public bool Json
        {
            get { return json; }
            set { json = value; }
        }
    }
}
