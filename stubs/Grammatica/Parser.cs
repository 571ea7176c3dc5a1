// Stand-in for the Grammatica parser runtime (PerCederberg.Grammatica.Runtime), which no
// registry here serves: the grammar patterns and the parser, with only the members the tool calls.
namespace PerCederberg.Grammatica.Runtime {
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// A grammar rule: one or more alternatives. A synthetic production leaves no node of its
    /// own; its children go to its parent.
    /// </summary>
    public class ProductionPattern {

        public ProductionPattern(int id, string name) {
            this.Id = id;
            this.Name = name;
        }

        internal int Id { get; }

        internal string Name { get; }

        public bool Synthetic { get; set; }

        internal List<ProductionPatternAlternative> Alternatives { get; } = new List<ProductionPatternAlternative>();

        public void AddAlternative(ProductionPatternAlternative alt) {
            this.Alternatives.Add(alt);
        }
    }

    /// <summary>
    /// A sequence of tokens and productions, each repeated between min and max times; max -1
    /// means no upper bound.
    /// </summary>
    public class ProductionPatternAlternative {

        internal class Element {
            internal bool IsToken;
            internal int Id;
            internal int Min;
            internal int Max;
        }

        internal List<Element> Elements { get; } = new List<Element>();

        public void AddToken(int id, int min, int max) {
            this.Elements.Add(new Element { IsToken = true, Id = id, Min = min, Max = max });
        }

        public void AddProduction(int id, int min, int max) {
            this.Elements.Add(new Element { IsToken = false, Id = id, Min = min, Max = max });
        }
    }

    /// <summary>
    /// Parses the tokens of its tokenizer by the production patterns added to it; the first one
    /// added is the start.
    /// </summary>
    public abstract class Parser {

        private readonly Tokenizer tokenizer;
        private readonly Analyzer analyzer;
        private readonly List<ProductionPattern> patterns = new List<ProductionPattern>();
        private Token next;

        protected Parser(TextReader input) : this(input, null) {
        }

        protected Parser(TextReader input, Analyzer analyzer) {
            this.tokenizer = this.NewTokenizer(input);
            this.analyzer = analyzer ?? new Analyzer();
        }

        protected abstract Tokenizer NewTokenizer(TextReader input);

        public void AddPattern(ProductionPattern pattern) {
            this.patterns.Add(pattern);
        }

        /// <summary>
        /// Parses the whole input and returns the start production's node.
        /// </summary>
        public Node Parse() {
            this.next = this.tokenizer.Next();
            Node root = this.ParseProduction(this.patterns[0]);
            if (this.next != null) {
                throw this.Unexpected("end of file");
            }
            return root;
        }

        private Node ParseProduction(ProductionPattern pattern) {
            Production node = new Production(pattern);
            this.analyzer.Enter(node);
            this.ParseAlternative(pattern, node);
            return this.analyzer.Exit(node);
        }

        /// <summary>
        /// Parses the alternative of pattern that the next token starts, adding its children to
        /// node.
        /// </summary>
        private void ParseAlternative(ProductionPattern pattern, Production node) {
            ProductionPatternAlternative alt = pattern.Alternatives.Find(a => this.StartsWithNext(a));
            if (alt == null) {
                throw this.Unexpected(pattern.Name);
            }
            foreach (ProductionPatternAlternative.Element element in alt.Elements) {
                int count = 0;
                while ((element.Max < 0 || count < element.Max) && this.StartsWithNext(element)) {
                    if (element.IsToken) {
                        Token token = this.next;
                        this.next = this.tokenizer.Next();
                        this.analyzer.Enter(token);
                        this.AddChild(node, this.analyzer.Exit(token));
                    } else {
                        ProductionPattern child = this.patterns.Find(p => p.Id == element.Id);
                        if (child.Synthetic) {
                            this.ParseAlternative(child, node);
                        } else {
                            this.AddChild(node, this.ParseProduction(child));
                        }
                    }
                    count++;
                }
                if (count < element.Min) {
                    throw this.Unexpected(pattern.Name);
                }
            }
        }

        private void AddChild(Production node, Node child) {
            if (child != null) {
                this.analyzer.Child(node, child);
            }
        }

        private bool StartsWithNext(ProductionPatternAlternative alt) {
            foreach (ProductionPatternAlternative.Element element in alt.Elements) {
                if (this.StartsWithNext(element)) {
                    return true;
                }
                if (element.Min > 0) {
                    return false;
                }
            }
            return true;
        }

        private bool StartsWithNext(ProductionPatternAlternative.Element element) {
            if (this.next == null) {
                return false;
            }
            if (element.IsToken) {
                return element.Id == this.next.Id;
            }
            return this.patterns.Find(p => p.Id == element.Id).Alternatives.Exists(a => this.StartsWithNext(a));
        }

        private Exception Unexpected(string expected) {
            if (this.next == null) {
                return new FormatException(String.Format("unexpected end of file on line {0}, expected {1}",
                                                         this.tokenizer.Line, expected));
            }
            return new FormatException(String.Format("unexpected token \"{0}\" ({1}) on line {2}, expected {3}",
                                                     this.next.Image, this.next.Name, this.next.Line, expected));
        }
    }

    /// <summary>
    /// The recursive descent parser the generated parser derives from.
    /// </summary>
    public abstract class RecursiveDescentParser : Parser {

        protected RecursiveDescentParser(TextReader input) : base(input) {
        }

        protected RecursiveDescentParser(TextReader input, Analyzer analyzer) : base(input, analyzer) {
        }
    }
}
