/*
 * Builds a Grammatica grammar in which a whole script is one TweakCommand made of one or more
 * commands, each a single token of one of the listed kinds. The tokens come from
 * AdvancedTweakTokenizer. Because the per-command rule is synthetic, the root node's children are
 * the tokens themselves, which lets Parse in Program cast each child straight to Token and switch
 * on its Id. An input with no tokens fails to parse, since at least one command is required.
 */
using PerCederberg.Grammatica.Runtime;
using System.IO; // TextReader

namespace Advanced_Tweak_Parser
{
    class AdvancedTweakParser : RecursiveDescentParser
    {
        /// <summary>
        /// The patterns must be registered here in the constructor, before Parse is called on the
        /// parser. Without them the base parser has no grammar to match against.
        /// </summary>
        public AdvancedTweakParser(TextReader input) : base(input)
        {
            this.CreatePatterns();
        }

        /// <summary>
        /// Same setup as the constructor above, except the analyzer is handed to the base parser to
        /// receive callbacks as nodes are entered and exited.
        /// </summary>
        public AdvancedTweakParser(TextReader input, AdvancedTweakAnalyzer analyzer) : base(input, analyzer)
        {
            this.CreatePatterns();
        }

        /// <summary>
        /// The base parser calls this to get its token source, so the token ids it produces must
        /// match the AdvancedTweakConstants values used in the alternatives below.
        /// </summary>
        protected override Tokenizer NewTokenizer(TextReader input)
        {
            return new AdvancedTweakTokenizer(input);
        }

        private void CreatePatterns()
        {
            ProductionPattern _pattern;
            ProductionPatternAlternative _alt;
            _pattern = new ProductionPattern((int) AdvancedTweakConstants.TWEAK_COMMAND, "TweakCommand");
            _alt = new ProductionPatternAlternative();
            // A minimum of 1 and a maximum of -1 lets the subproduction repeat without limit. For
            // example, a script with three commands yields a root with three children.
            _alt.AddProduction((int) SynteticPatterns.SUBPRODUCTION_1, 1, -1);
            _pattern.AddAlternative(_alt);
            this.AddPattern(_pattern);

            _pattern = new ProductionPattern((int) SynteticPatterns.SUBPRODUCTION_1, "Subproduction1");
            // Marking the rule synthetic keeps its nodes out of the finished tree, and its matched
            // token is lifted into TweakCommand. Without this, each root child would be a
            // Production rather than a Token.
            _pattern.Synthetic = true;
            _alt = new ProductionPatternAlternative();
            // Each alternative accepts exactly one token, so a new token kind needs its own
            // alternative here. It also needs a matching case in the switch in Program.Parse, or
            // it falls through that switch without effect.
            _alt.AddToken((int) AdvancedTweakConstants.COMMENT, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.DELETE, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.CLONE, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.SWAP, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.ASSIGNMENT, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.CONTAINS, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.CHILDREN, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.NEXT_ALL, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.DIRECT_EDIT_VALUE, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.EDIT, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.STATE, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.FILE, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.ORIGINAL, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.FORIN, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.ENDFOR, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.LITERAL, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.MEND, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.KEYWORDMACROUSE, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.QUICK, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.ATFINFILE, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.ATFINFILEEND, 1, 1);
            _pattern.AddAlternative(_alt);
            _alt = new ProductionPatternAlternative();
            _alt.AddToken((int) AdvancedTweakConstants.COMMENT2, 1, 1);
            _pattern.AddAlternative(_alt);
            this.AddPattern(_pattern);
        }

        enum SynteticPatterns
        {
            /// <summary>
            /// Pattern ids must be unique within the parser, so this id has to stay clear of every
            /// value in AdvancedTweakConstants.
            /// </summary>
            SUBPRODUCTION_1 = 3001,
        }
    }
}
