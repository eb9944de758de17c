/*
 * Pairs a match pattern with its parsed extension actions.
 */
namespace QualeTor
{
    internal class ExRule
    {
        public string Match { get; set; }
        public ExActionList List { get; set; }
    }
}
