import System;
import System.Text;

package QualeTor.FormatNS
{
    class Formatter
    {
        // 按大括号和分号重新缩进，字符串原样保留
        static function Format(source : String) : String
        {
            var sb : StringBuilder = new StringBuilder();
            var indent : int = 0;
            var quote : char = 0;
            var lineStart : boolean = true;
            for (var i : int = 0; i < source.Length; i++)
            {
                var c : char = source[i];
                if (quote != 0)
                {
                    sb.Append(c);
                    if (c == '\\' && i + 1 < source.Length)
                    {
                        sb.Append(source[++i]);
                    }
                    else if (c == quote)
                    {
                        quote = 0;
                    }
                    continue;
                }
                if (c == '\r' || c == '\n' || ((c == ' ' || c == '\t') && lineStart))
                {
                    continue;
                }
                if (lineStart)
                {
                    if (c == '}' && indent > 0)
                    {
                        indent--;
                    }
                    sb.Append(new String(' ', indent * 4));
                    lineStart = false;
                }
                else if (c == '}')
                {
                    if (indent > 0)
                    {
                        indent--;
                    }
                    sb.Append("\n").Append(new String(' ', indent * 4));
                }
                sb.Append(c);
                if (c == '"' || c == '\'')
                {
                    quote = c;
                }
                else if (c == '{')
                {
                    indent++;
                    sb.Append("\n");
                    lineStart = true;
                }
                else if (c == ';' || c == '}')
                {
                    sb.Append("\n");
                    lineStart = true;
                }
            }
            return sb.ToString();
        }
    }
}
