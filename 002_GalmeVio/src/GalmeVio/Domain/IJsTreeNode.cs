using System.Collections.Generic;

namespace GalmeVio.Domain
{
    /// <summary>
    /// Member names are lowercase. Default serializers use property names as JSON keys, so renaming
    /// a member changes the output.
    /// </summary>
    public interface IJsTreeNode : IJsTreeNodeBase
    {
        /// <summary>
        /// Parent 
        /// </summary>
        string parent { get; set; }
        IJsTreeNodeState state { get; set; }

        /// <summary>
        /// This object holds other attributes related to the <li>
        /// </summary>
        Dictionary<string, string> li_attr { get; set; }

        /// <summary>
        /// This object holds attributes related to <a> in the node
        /// </summary>
        Dictionary<string, string> a_attr { get; set; }
    }

    public interface IJsTreeNodeBase
    {
        string id { get; set; }
        string text { get; set; }
        /// <summary>
        /// Children are typed as full nodes, so every nested node can carry its own state, parent
        /// and attributes.
        /// </summary>
        List<IJsTreeNode> children { get; set; }

        /// <summary>
        /// This field can be an URL/base64-encoded image or a class name. 
        /// The default icon can be removed by setting this property to false, any other falsy value will be ignored and the default icon will be shown.
        /// </summary>
        string icon { get; set; }
    }

    public interface IJsTreeNodeState
    {
        /// <summary>
        /// Whether the node is open or not.
        /// </summary>
        bool opened { get; set; }

        /// <summary>
        /// Whether the node is disabled (not selectable) or not.
        /// </summary>
        bool disabled { get; set; }

        /// <summary>
        /// Whether the node is selected or not.
        /// </summary>
        bool selected { get; set; }
    }
}
