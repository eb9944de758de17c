import System;
import System.Text;

package QualeTor.FormatNS
{
    class Formatter
    {
        // 按大括号和分号重新缩进，字符串和注释原样保留
        static function Format(source : String) : String
        {
            var sb : StringBuilder = new StringBuilder();
            var indent : int = 0;
            var quote : char = 0;
            var comment : char = 0;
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
                if (comment == '*')
                {
                    if (c == '*' && i + 1 < source.Length && source[i + 1] == '/')
                    {
                        sb.Append("*/");
                        i++;
                        comment = 0;
                    }
                    else
                    {
                        sb.Append(c);
                    }
                    continue;
                }
                if (comment == '/')
                {
                    if (c != '\r' && c != '\n')
                    {
                        sb.Append(c);
                        continue;
                    }
                    comment = 0;
                }
                if (c == '\r' || c == '\n')
                {
                    if (!lineStart)
                    {
                        sb.Append("\n");
                        lineStart = true;
                    }
                    continue;
                }
                if ((c == ' ' || c == '\t') && lineStart)
                {
                    continue;
                }
                if (lineStart || c == '}')
                {
                    if (c == '}' && indent > 0)
                    {
                        indent--;
                    }
                    if (!lineStart)
                    {
                        sb.Append("\n");
                    }
                    for (var k : int = 0; k < indent; k++)
                    {
                        sb.Append("    ");
                    }
                    lineStart = false;
                }
                sb.Append(c);
                if (c == '"' || c == '\'')
                {
                    quote = c;
                }
                else if (c == '/' && i + 1 < source.Length && (source[i + 1] == '/' || source[i + 1] == '*'))
                {
                    comment = source[++i];
                    sb.Append(comment);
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
