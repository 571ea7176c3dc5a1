/*
 * Turns the parser's enter, exit and child callbacks into one typed hook per node kind, so a
 * subclass can act on single tweak commands by overriding only the hooks it needs. Enter and Exit
 * read node.Id, cast the node to Token for the command ids or to Production for TWEAK_COMMAND, and
 * call the matching hook. Child attaches each finished child to its TWEAK_COMMAND node. Every hook
 * here does nothing or hands back its node unchanged, so without overrides the tree comes through
 * as the parser built it.
 */
namespace Advanced_Tweak_Parser {
    using PerCederberg.Grammatica.Runtime;
    
    /// <summary>
    /// Abstract only so that it is subclassed. It declares no abstract members, so a subclass may
    /// override any subset of the hooks and inherit the rest.
    /// </summary>
    internal abstract class AdvancedTweakAnalyzer : Analyzer {
        
        /// <summary>
        /// Called as the parser enters each node, before that node's children. Ids with no case
        /// here, such as COMMENT, WHITESPACE and 1026–1039, reach no hook and are passed over
        /// silently.
        /// </summary>
        public override void Enter(Node node) {
            switch (node.Id) {
            // Each cast follows the node's kind for that id. A node carrying a token id that is
            // not a Token would throw InvalidCastException at the cast, before any hook runs.
            case ((int)AdvancedTweakConstants.ABOUT):
                this.EnterAbout(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.ADD_RESOURCE_ATTRIBUTE):
                this.EnterAddResourceAttribute(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.ADD_RESOURCE_VALUE):
                this.EnterAddResourceValue(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.ADD_WEAPON):
                this.EnterAddWeapon(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.ASSIGNMENT):
                this.EnterAssignment(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.ASSIGNMENT_ATTRIBUTE):
                this.EnterAssignmentAttribute(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.AUTHOR):
                this.EnterAuthor(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.CHILDREN):
                this.EnterChildren(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.DELETE):
                this.EnterDelete(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.DIRECT_EDIT_ATTRIBUTE):
                this.EnterDirectEditAttribute(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.DIRECT_EDIT_VALUE):
                this.EnterDirectEditValue(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.EDIT):
                this.EnterEdit(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.EXPORT):
                this.EnterExport(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.FILE):
                this.EnterFile(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.INPUT):
                this.EnterInput(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.LOG):
                this.EnterLog(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.MOVE):
                this.EnterMove(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.NAME):
                this.EnterName(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.PARSE):
                this.EnterParse(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.QUICK):
                this.EnterQuick(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.UPLOAD):
                this.EnterUpload(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.VERSION):
                this.EnterVersion(((Token)(node)));
                break;
            case ((int)AdvancedTweakConstants.ZIP):
                this.EnterZip(((Token)(node)));
                break;
            // TWEAK_COMMAND is the only production id, so it is the only case cast to Production
            // rather than Token.
            case ((int)AdvancedTweakConstants.TWEAK_COMMAND):
                this.EnterTweakCommand(((Production)(node)));
                break;
            }
        }
        
        /// <summary>
        /// Called as the parser leaves a node. The returned node, not the argument, is what the
        /// parser goes on with, so an Exit hook may hand back a different node to stand in for the
        /// one it was given.
        /// </summary>
        public override Node Exit(Node node) {
            switch (node.Id) {
            case ((int)AdvancedTweakConstants.ABOUT):
                return this.ExitAbout(((Token)(node)));
            case ((int)AdvancedTweakConstants.ADD_RESOURCE_ATTRIBUTE):
                return this.ExitAddResourceAttribute(((Token)(node)));
            case ((int)AdvancedTweakConstants.ADD_RESOURCE_VALUE):
                return this.ExitAddResourceValue(((Token)(node)));
            case ((int)AdvancedTweakConstants.ADD_WEAPON):
                return this.ExitAddWeapon(((Token)(node)));
            case ((int)AdvancedTweakConstants.ASSIGNMENT):
                return this.ExitAssignment(((Token)(node)));
            case ((int)AdvancedTweakConstants.ASSIGNMENT_ATTRIBUTE):
                return this.ExitAssignmentAttribute(((Token)(node)));
            case ((int)AdvancedTweakConstants.AUTHOR):
                return this.ExitAuthor(((Token)(node)));
            case ((int)AdvancedTweakConstants.CHILDREN):
                return this.ExitChildren(((Token)(node)));
            case ((int)AdvancedTweakConstants.DELETE):
                return this.ExitDelete(((Token)(node)));
            case ((int)AdvancedTweakConstants.DIRECT_EDIT_ATTRIBUTE):
                return this.ExitDirectEditAttribute(((Token)(node)));
            case ((int)AdvancedTweakConstants.DIRECT_EDIT_VALUE):
                return this.ExitDirectEditValue(((Token)(node)));
            case ((int)AdvancedTweakConstants.EDIT):
                return this.ExitEdit(((Token)(node)));
            case ((int)AdvancedTweakConstants.EXPORT):
                return this.ExitExport(((Token)(node)));
            case ((int)AdvancedTweakConstants.FILE):
                return this.ExitFile(((Token)(node)));
            case ((int)AdvancedTweakConstants.INPUT):
                return this.ExitInput(((Token)(node)));
            case ((int)AdvancedTweakConstants.LOG):
                return this.ExitLog(((Token)(node)));
            case ((int)AdvancedTweakConstants.MOVE):
                return this.ExitMove(((Token)(node)));
            case ((int)AdvancedTweakConstants.NAME):
                return this.ExitName(((Token)(node)));
            case ((int)AdvancedTweakConstants.PARSE):
                return this.ExitParse(((Token)(node)));
            case ((int)AdvancedTweakConstants.QUICK):
                return this.ExitQuick(((Token)(node)));
            case ((int)AdvancedTweakConstants.UPLOAD):
                return this.ExitUpload(((Token)(node)));
            case ((int)AdvancedTweakConstants.VERSION):
                return this.ExitVersion(((Token)(node)));
            case ((int)AdvancedTweakConstants.ZIP):
                return this.ExitZip(((Token)(node)));
            case ((int)AdvancedTweakConstants.TWEAK_COMMAND):
                return this.ExitTweakCommand(((Production)(node)));
            // Ids without their own hook come back unchanged, which matches the silent skip in
            // Enter.
            default:
                return node;
            }
        }
        
        /// <summary>
        /// Called for each child after that child's Exit, with the value that Exit returned. Only
        /// TWEAK_COMMAND is routed; for any other parent id nothing in this method adds the child.
        /// </summary>
        public override void Child(Production node, Node child) {
            switch (node.Id) {
            case ((int)AdvancedTweakConstants.TWEAK_COMMAND):
                this.ChildTweakCommand(node, child);
                break;
            }
        }
        
        /// <summary>
        /// Token hooks follow one shape: each Enter hook is empty and each Exit hook returns its
        /// token as is. Overriding one of them therefore changes only that command kind and leaves
        /// every other kind's handling untouched.
        /// </summary>
        public virtual void EnterAbout(Token node) {
        }
        
        /// <summary>
        /// Returning node unchanged keeps the About token in the tree. An override can return
        /// another node to stand in for it.
        /// </summary>
        public virtual Node ExitAbout(Token node) {
            return node;
        }
        
        public virtual void EnterAddResourceAttribute(Token node) {
        }
        
        public virtual Node ExitAddResourceAttribute(Token node) {
            return node;
        }
        
        public virtual void EnterAddResourceValue(Token node) {
        }
        
        public virtual Node ExitAddResourceValue(Token node) {
            return node;
        }
        
        public virtual void EnterAddWeapon(Token node) {
        }
        
        public virtual Node ExitAddWeapon(Token node) {
            return node;
        }
        
        public virtual void EnterAssignment(Token node) {
        }
        
        public virtual Node ExitAssignment(Token node) {
            return node;
        }
        
        public virtual void EnterAssignmentAttribute(Token node) {
        }
        
        public virtual Node ExitAssignmentAttribute(Token node) {
            return node;
        }
        
        public virtual void EnterAuthor(Token node) {
        }
        
        public virtual Node ExitAuthor(Token node) {
            return node;
        }
        
        public virtual void EnterChildren(Token node) {
        }
        
        public virtual Node ExitChildren(Token node) {
            return node;
        }
        
        public virtual void EnterDelete(Token node) {
        }
        
        public virtual Node ExitDelete(Token node) {
            return node;
        }
        
        public virtual void EnterDirectEditAttribute(Token node) {
        }
        
        public virtual Node ExitDirectEditAttribute(Token node) {
            return node;
        }
        
        public virtual void EnterDirectEditValue(Token node) {
        }
        
        public virtual Node ExitDirectEditValue(Token node) {
            return node;
        }
        
        public virtual void EnterEdit(Token node) {
        }
        
        public virtual Node ExitEdit(Token node) {
            return node;
        }
        
        public virtual void EnterExport(Token node) {
        }
        
        public virtual Node ExitExport(Token node) {
            return node;
        }
        
        public virtual void EnterFile(Token node) {
        }
        
        public virtual Node ExitFile(Token node) {
            return node;
        }
        
        public virtual void EnterInput(Token node) {
        }
        
        public virtual Node ExitInput(Token node) {
            return node;
        }
        
        public virtual void EnterLog(Token node) {
        }
        
        public virtual Node ExitLog(Token node) {
            return node;
        }
        
        public virtual void EnterMove(Token node) {
        }
        
        public virtual Node ExitMove(Token node) {
            return node;
        }
        
        public virtual void EnterName(Token node) {
        }
        
        public virtual Node ExitName(Token node) {
            return node;
        }
        
        public virtual void EnterParse(Token node) {
        }
        
        public virtual Node ExitParse(Token node) {
            return node;
        }
        
        public virtual void EnterQuick(Token node) {
        }
        
        public virtual Node ExitQuick(Token node) {
            return node;
        }
        
        public virtual void EnterUpload(Token node) {
        }
        
        public virtual Node ExitUpload(Token node) {
            return node;
        }
        
        public virtual void EnterVersion(Token node) {
        }
        
        public virtual Node ExitVersion(Token node) {
            return node;
        }
        
        public virtual void EnterZip(Token node) {
        }
        
        public virtual Node ExitZip(Token node) {
            return node;
        }
        
        /// <summary>
        /// Runs before any child of the command is visited. State an override sets here is
        /// therefore already in place when the token hooks of its children run.
        /// </summary>
        public virtual void EnterTweakCommand(Production node) {
        }
        
        /// <summary>
        /// Runs after every child has gone through ChildTweakCommand, so node already holds the
        /// children that were kept.
        /// </summary>
        public virtual Node ExitTweakCommand(Production node) {
            return node;
        }
        
        /// <summary>
        /// This is the only place children are attached. An override that skips node.AddChild
        /// leaves the command without that child, and one that calls it only under a condition
        /// filters the tree.
        /// </summary>
        public virtual void ChildTweakCommand(Production node, Node child) {
            node.AddChild(child);
        }
    }
}
