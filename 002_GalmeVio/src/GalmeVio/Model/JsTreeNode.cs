using GalmeVio.Domain;
using System.Collections.Generic;

namespace GalmeVio.Model
{
    /// <summary>
    /// Node for a jsTree.
    /// </summary>
    public class JsTreeNode : IJsTreeNode, IJsTreeNodeBase
    {
        /// <summary>
        /// jsTree node ID.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// jsTree node leaf text.
        /// </summary>
        public string text { get; set; }

        /// <summary>
        /// jsTree children.
        /// </summary>
        public List<IJsTreeNode> children { get; set; }

        /// <summary>
        /// jsTree parent icon.
        /// </summary>
        public string icon { get; set; }

        /// <summary>
        /// jsTree parent ID.
        /// </summary>
        public string parent { get; set; }
        
        /// <summary>
        /// A boolean flag.
        /// </summary>
        public IJsTreeNodeState state { get; set; }
        
        /// <summary>
        /// jsTree node LI attributes.
        /// </summary>
        public Dictionary<string, string> li_attr { get; set; }
        
        /// <summary>
        /// jsTree node anchor attributes.
        /// </summary>
        public Dictionary<string, string> a_attr { get; set; }
    }

    /// <summary>
    /// State.
    /// </summary>
    public class JsTreeNodeState : IJsTreeNodeState
    {
        /// <summary>
        /// Is it opened?
        /// </summary>
        public bool opened { get; set; }
        
        /// <summary>
        /// Is it disabled?
        /// </summary>
        public bool disabled { get; set; }
        
        /// <summary>
        /// Is it selected?
        /// </summary>
        public bool selected { get; set; }
    }
}
