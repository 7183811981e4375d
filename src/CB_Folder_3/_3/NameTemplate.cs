using System;
using System.Collections.Generic;
using System.Text;

namespace CB_Folder_3._3
{
    /// <summary>
    /// The template engine the Evaluate*Name classes share: a template is a sequence of "literal"
    /// and &lt;Tag&gt; / &lt;Tag[arg]&gt;. Anything else, or a tag the caller does not offer, throws.
    /// </summary>
    internal static class NameTemplate
    {
        /// <param name="tags">Tag name to its value; the function gets the [arg] text, or null when none</param>
        internal static string Evaluate(string template, IDictionary<string, Func<string, string>> tags)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < template.Length; )
            {
                char c = template[i];
                if ('"' == c)
                {
                    int end = template.IndexOf('"', i + 1);
                    if (end < 0)
                    {
                        throw new FormatException("Unterminated literal.");
                    }
                    result.Append(template, i + 1, end - i - 1);
                    i = end + 1;
                }
                else if ('<' == c)
                {
                    int end = template.IndexOf('>', i + 1);
                    if (end < 0)
                    {
                        throw new FormatException("Unterminated tag.");
                    }
                    string tag = template.Substring(i + 1, end - i - 1);
                    string arg = null;
                    int open = tag.IndexOf('[');
                    if (0 <= open)
                    {
                        if (!tag.EndsWith("]"))
                        {
                            throw new FormatException("Invalid tag argument: " + tag);
                        }
                        arg = tag.Substring(open + 1, tag.Length - open - 2);
                        tag = tag.Substring(0, open);
                    }
                    Func<string, string> value;
                    if (!tags.TryGetValue(tag, out value))
                    {
                        throw new FormatException("Unknown tag: " + tag);
                    }
                    result.Append(value(arg));
                    i = end + 1;
                }
                else
                {
                    throw new FormatException(string.Format("Unexpected character '{0}' at {1}.", c, i));
                }
            }
            return result.ToString();
        }

        /// <summary>A tag without argument.</summary>
        internal static Func<string, string> Plain(string value)
        {
            return arg =>
            {
                if (null != arg)
                {
                    throw new FormatException("Unexpected tag argument.");
                }
                return value;
            };
        }

        /// <summary>A number padded with zeros to the width given as argument.</summary>
        internal static Func<string, string> WithZero(int value)
        {
            return arg => value.ToString().PadLeft(int.Parse(arg), '0');
        }

        /// <summary>A time formatted with the argument (a .NET date format), or the default format.</summary>
        internal static Func<string, string> Time(DateTime value)
        {
            return arg => string.IsNullOrEmpty(arg) ? value.ToString("yyyyMMddHHmmss") : value.ToString(arg);
        }

        /// <summary>IndexField[n]: 1-based, "" when absent.</summary>
        internal static Func<string, string> IndexField(IList<string> values)
        {
            return arg =>
            {
                int n = int.Parse(arg);
                return (1 <= n && n <= values.Count) ? values[n - 1] ?? string.Empty : string.Empty;
            };
        }
    }
}
