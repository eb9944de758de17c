namespace QualeTor
{
    /// <summary>
    /// 文本占位符：响应文件中的Name替换为Value
    /// </summary>
    public class HolderCell
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
