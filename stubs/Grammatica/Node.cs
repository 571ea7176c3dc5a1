// Stand-in for the Grammatica parser runtime (PerCederberg.Grammatica.Runtime), which no
// registry here serves: the parse tree nodes, with only the members the tool calls.
namespace PerCederberg.Grammatica.Runtime {
    using System.Collections.Generic;

    /// <summary>
    /// A node of the parse tree: a token or a production.
    /// </summary>
    public abstract class Node {

        protected Node(int id) {
            this.Id = id;
        }

        public int Id { get; }

        public abstract int Count { get; }

        public abstract Node this[int index] { get; }
    }

    /// <summary>
    /// A piece of the script text matched by one token pattern. Tokens have no children.
    /// </summary>
    public class Token : Node {

        internal Token(TokenPattern pattern, string image, int line) : base(pattern.Id) {
            this.Name = pattern.Name;
            this.Image = image;
            this.Line = line;
        }

        internal string Name { get; }

        public string Image { get; }

        internal int Line { get; }

        public override int Count {
            get { return 0; }
        }

        public override Node this[int index] {
            get { throw new System.ArgumentOutOfRangeException(nameof(index)); }
        }
    }

    /// <summary>
    /// A node made by a production pattern, holding the children the analyzer attached.
    /// </summary>
    public class Production : Node {

        private readonly List<Node> children = new List<Node>();

        internal Production(ProductionPattern pattern) : base(pattern.Id) {
        }

        public override int Count {
            get { return this.children.Count; }
        }

        public override Node this[int index] {
            get { return this.children[index]; }
        }

        public void AddChild(Node child) {
            this.children.Add(child);
        }
    }

    /// <summary>
    /// Is called by the parser as it builds the tree. By default it keeps every node and adds
    /// each child to its production.
    /// </summary>
    public class Analyzer {

        public virtual void Enter(Node node) {
        }

        /// <summary>
        /// Returns the node to keep in the tree, or null to drop it.
        /// </summary>
        public virtual Node Exit(Node node) {
            return node;
        }

        public virtual void Child(Production node, Node child) {
            node.AddChild(child);
        }
    }
}
