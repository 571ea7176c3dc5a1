// Stand-in for the Grammatica parser runtime (PerCederberg.Grammatica.Runtime), which no
// registry here serves: the tokenizer and its patterns, with only the members the tool calls.
namespace PerCederberg.Grammatica.Runtime {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A named regular expression for one kind of token. Ignored tokens are read and dropped.
    /// </summary>
    public class TokenPattern {

        public enum PatternType {
            REGEXP
        }

        public TokenPattern(int id, string name, PatternType type, string pattern) {
            this.Id = id;
            this.Name = name;
            this.Pattern = pattern;
        }

        internal int Id { get; }

        internal string Name { get; }

        internal string Pattern { get; }

        public bool Ignore { get; set; }
    }

    /// <summary>
    /// Splits the whole input into tokens. At each position the longest match wins; of two
    /// matches of the same length, the pattern with the lower id wins.
    /// </summary>
    public class Tokenizer {

        private readonly List<TokenPattern> patterns = new List<TokenPattern>();
        private readonly List<Regex> regexes = new List<Regex>();
        private readonly RegexOptions options;
        private readonly string text;
        private int position = 0;

        internal int Line { get; private set; } = 1;

        public Tokenizer(TextReader input, bool ignoreCase) {
            this.text = input.ReadToEnd();
            this.options = ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None;
        }

        public void AddPattern(TokenPattern pattern) {
            this.patterns.Add(pattern);
            this.regexes.Add(new Regex("^(?:" + WithoutLineBreakDots(pattern.Pattern) + ")", this.options));
        }

        /// <summary>
        /// As in Grammatica, '.' matches any character but a line break, '\r' included.
        /// </summary>
        private static string WithoutLineBreakDots(string pattern) {
            StringBuilder result = new StringBuilder();
            bool inClass = false;
            for (int i = 0; i < pattern.Length; i++) {
                char c = pattern[i];
                if (c == '\\' && i + 1 < pattern.Length) {
                    result.Append(c).Append(pattern[++i]);
                    continue;
                }
                if (c == '[') {
                    inClass = true;
                } else if (c == ']') {
                    inClass = false;
                } else if (c == '.' && !inClass) {
                    result.Append("[^\\r\\n]");
                    continue;
                }
                result.Append(c);
            }
            return result.ToString();
        }

        /// <summary>
        /// Returns the next token that is not ignored, or null at the end of the input.
        /// </summary>
        internal Token Next() {
            while (this.position < this.text.Length) {
                TokenPattern best = null;
                int bestLength = 0;
                for (int i = 0; i < this.patterns.Count; i++) {
                    // Matching the rest of the text alone makes '^' and lookbehinds start here.
                    Match match = this.regexes[i].Match(this.text, this.position, this.text.Length - this.position);
                    if (match.Success && (match.Length > bestLength ||
                                          (match.Length == bestLength && best != null && this.patterns[i].Id < best.Id))) {
                        best = this.patterns[i];
                        bestLength = match.Length;
                    }
                }
                if (best == null) {
                    throw new FormatException(String.Format("unexpected character '{0}' on line {1}",
                                                            this.text[this.position], this.Line));
                }
                Token token = new Token(best, this.text.Substring(this.position, bestLength), this.Line);
                this.position += bestLength;
                foreach (char c in token.Image) {
                    if (c == '\n') {
                        this.Line++;
                    }
                }
                if (!best.Ignore) {
                    return token;
                }
            }
            return null;
        }
    }
}
