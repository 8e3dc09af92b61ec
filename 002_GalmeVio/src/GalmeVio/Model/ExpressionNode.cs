/*
 * Builds filter condition text from a tree of filter nodes: each node's own compiled condition is
 * joined with AND to the OR of its children's conditions, recursing through the two Evaluate
 * overloads.
 */
using System;
using System.Collections.Generic;
using static GalmeVio.G;
using System.Linq;

namespace GalmeVio.Model
{
	public class ExpressionNode : Filter
	{
		public ExpressionNode()
		{
			Children = new List<ExpressionNode>();
		}

		public List<ExpressionNode> Children{get; set;}

		/// <summary>
		/// For a node A with children B and C this gives " A AND ( B OR C ) "; if A compiles to
		/// empty, only the children's "B OR C" is returned, and if the children give nothing, A
		/// alone.
		/// </summary>
		public static string Evaluate(ExpressionNode node, Type type)
		{
			string theWhere = Filters.CompileFilter(type, node);
			string theChildWhere = Evaluate(node.Children, type);
			if(!string.IsNullOrEmpty(theWhere) && !string.IsNullOrEmpty(theChildWhere))
			{
				theWhere = string.Format(" {0} AND ( {1} ) ", theWhere, theChildWhere);
			}
			else if(string.IsNullOrEmpty(theWhere) && !string.IsNullOrEmpty(theChildWhere))
			{
				theWhere = theChildWhere;
			}
			return theWhere;
		}

		
		/// <summary>
		/// A null list gives an empty string, and nodes whose condition is empty are dropped, so no
		/// dangling OR appears between entries.
		/// </summary>
		public static string Evaluate(List<ExpressionNode> nodes, Type type)
		{
			if(nodes==null)
				return "";

			List<string> separateNodeExpressions = new List<string>();

			foreach(ExpressionNode node in nodes)
			{
				string where = Evaluate(node, type);
				if(!string.IsNullOrEmpty(where))
					separateNodeExpressions.Add(where);	
			}

			return string.Join(" OR ", separateNodeExpressions.ToArray());
		}
	}
}
