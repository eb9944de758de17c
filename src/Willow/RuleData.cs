namespace QualeTor
{
    internal class RuleData
    {
        public string Match { get; set; }
        public string Action { get; set; }
    }
}
