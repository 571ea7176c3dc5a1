/*
 * Splits tweak-script text into tokens, one kind per command, by matching the input against the
 * regular expressions added in CreatePatterns. Every pattern is tagged with an id from
 * AdvancedTweakConstants, which the analyzer later switches on, so a pattern and its id must
 * change together. Most commands are a keyword or its one-letter short form, a space, then the
 * rest of the line. Comments and whitespace are matched but then dropped.
 */
namespace Advanced_Tweak_Parser {
    using System;
    using System.IO;
    using PerCederberg.Grammatica.Runtime;
    
    internal class AdvancedTweakTokenizer : Tokenizer {
        
        /// <summary>
        /// Passing false makes matching case-sensitive, so "About" does not fit the about pattern.
        /// The patterns are added here, so the tokenizer is ready as soon as it is built.
        /// </summary>
        public AdvancedTweakTokenizer(TextReader input) : 
                base(input, false) {
            this.CreatePatterns();
        }
        
        private void CreatePatterns() {
            TokenPattern pattern;
            // The body between the braces may run over several lines, since the character classes
            // include \r and \n. It ends at the first '}'.
            pattern = new TokenPattern(((int)AdvancedTweakConstants.ABOUT), "About", TokenPattern.PatternType.REGEXP, "(about|b) = \\{[a-zA-Z0-9\\r\\n\\W][^\\}]*\\}");
            this.AddPattern(pattern);
            // Needs at least one part holding an operator after the two words, as in "r wood 5
            // hp+=2 x". A line like that also fits AddResourceValue below.
            pattern = new TokenPattern(((int)AdvancedTweakConstants.ADD_RESOURCE_ATTRIBUTE), "AddResourceAttribute", TokenPattern.PatternType.REGEXP, "(resource|r) .+ .+ (.+(=|\\-=|\\+=|\\*=|\\/=).+)+ .+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.ADD_RESOURCE_VALUE), "AddResourceValue", TokenPattern.PatternType.REGEXP, "(resource|r) .+ .+ .+ .+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.ADD_WEAPON), "AddWeapon", TokenPattern.PatternType.REGEXP, "(weapon|w) .+ .+ .+");
            this.AddPattern(pattern);
            // The lookbehind turns away any name ending in author, name or version, so "author =
            // x" is left to Author. It also rejects "myname = 3", because that name ends in name.
            pattern = new TokenPattern(((int)AdvancedTweakConstants.ASSIGNMENT), "Assignment", TokenPattern.PatternType.REGEXP, "[a-zA-Z0-9_\\.\\-]*[\\$\\%\\^\\&\\*\\[\\]\\{\\}\\<\\>]*[a-zA-Z0-9_\\.\\-]*(?<!author|^a|name|^n|version|^v) (=|\\-=|\\+=|\\*=|\\/=) [a-zA-Z0-9_\\.\\-]+");
            this.AddPattern(pattern);
            // A name, a space, then one or more parts that each hold an operator, as in "hp a=1
            // b+=2".
            pattern = new TokenPattern(((int)AdvancedTweakConstants.ASSIGNMENT_ATTRIBUTE), "AssignmentAttribute", TokenPattern.PatternType.REGEXP, "[a-zA-Z0-9_\\.\\-]+ (.+(=|\\-=|\\+=|\\*=|\\/=).+)+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.AUTHOR), "Author", TokenPattern.PatternType.REGEXP, "(author|a) = .+");
            this.AddPattern(pattern);
            // Any line starting with "c " fits here. "c = 5" also fits Assignment with the same
            // length, and the library decides between them.
            pattern = new TokenPattern(((int)AdvancedTweakConstants.CHILDREN), "Children", TokenPattern.PatternType.REGEXP, "(children|c) .+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.DELETE), "Delete", TokenPattern.PatternType.REGEXP, "(delete|d) .+");
            this.AddPattern(pattern);
            // Here each operator sits inside a word with no spaces around it, as in "#id hp=5". By
            // contrast "#id = 5" fails this pattern, because '=' is outside the word class, and
            // only fits DirectEditValue.
            pattern = new TokenPattern(((int)AdvancedTweakConstants.DIRECT_EDIT_ATTRIBUTE), "DirectEditAttribute", TokenPattern.PatternType.REGEXP, "#[a-zA-Z0-9_\\.\\-]+ ([a-zA-Z0-9_\\.\\-]+(=|\\-=|\\+=|\\*=|\\/=)[a-zA-Z0-9_\\.\\-]+)+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.DIRECT_EDIT_VALUE), "DirectEditValue", TokenPattern.PatternType.REGEXP, "#.+ (=|\\-=|\\+=|\\*=|\\/=) .+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.EDIT), "Edit", TokenPattern.PatternType.REGEXP, "(edit|e) [a-zA-Z0-9_\\.\\-]+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.EXPORT), "Export", TokenPattern.PatternType.REGEXP, "(export|x) .+");
            this.AddPattern(pattern);
            // [^\r\n]+ stops the path at the end of its line, whether that is "\r\n" or "\n", so
            // the token holds neither '\r' nor the lines after it.
            pattern = new TokenPattern(((int)AdvancedTweakConstants.FILE), "File", TokenPattern.PatternType.REGEXP, "(file|f) .[^\\r\\n]+");
            this.AddPattern(pattern);
            // The shape is a name, a quoted label, a parenthesized list that ends at the first
            // ')', and then a closing name.
            pattern = new TokenPattern(((int)AdvancedTweakConstants.INPUT), "Input", TokenPattern.PatternType.REGEXP, "(input|i) [a-zA-Z0-9_\\.\\-]+ \\\"[a-zA-Z0-9_\\.\\- \\W]+\\\" \\([a-zA-Z0-9_\\.\\-\\W][^\\)]+\\) [a-zA-Z0-9_\\.\\-]+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.LOG), "Log", TokenPattern.PatternType.REGEXP, "(log|l) .+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.MOVE), "Move", TokenPattern.PatternType.REGEXP, "(move|m) .+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.NAME), "Name", TokenPattern.PatternType.REGEXP, "(name|n) = .+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.PARSE), "Parse", TokenPattern.PatternType.REGEXP, "(parse|p) .+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.QUICK), "Quick", TokenPattern.PatternType.REGEXP, "(quick|q) .+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.UPLOAD), "Upload", TokenPattern.PatternType.REGEXP, "(upload|u) .+");
            this.AddPattern(pattern);
            // The value may hold only lowercase letters, digits and dots. In "v = 1.2B" the
            // uppercase B ends the match after "1.2".
            pattern = new TokenPattern(((int)AdvancedTweakConstants.VERSION), "Version", TokenPattern.PatternType.REGEXP, "(version|v) = [a-z0-9\\.]+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.ZIP), "Zip", TokenPattern.PatternType.REGEXP, "(zip|z) .+");
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.COMMENT), "Comment", TokenPattern.PatternType.REGEXP, "//.*");
            // Ignore = true makes the tokenizer skip these tokens, so neither the parser nor the
            // analyzer ever sees a comment.
            pattern.Ignore = true;
            this.AddPattern(pattern);
            pattern = new TokenPattern(((int)AdvancedTweakConstants.WHITESPACE), "WHITESPACE", TokenPattern.PatternType.REGEXP, "[ \\t\\n\\r]+");
            // Whitespace, newlines included, is skipped the same way, so blank lines and the
            // breaks between commands produce no tokens.
            pattern.Ignore = true;
            this.AddPattern(pattern);
        }
    }
}
