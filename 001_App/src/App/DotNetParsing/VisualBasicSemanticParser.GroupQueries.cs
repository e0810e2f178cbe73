using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.DotNetParsing {
	/// <summary>
	/// Contains the semantic actions for the VB parser.
	/// </summary>
	internal partial class VisualBasicSemanticParser : RecursiveDescentSemanticParser {
		
		#region GetGroupByQueryOperator

		/// <summary>
		/// Returns whether a GroupByQueryOperator node matches at the current parser position.
		/// </summary>
		/// <param name="node">The node that matches, if any.</param>
		/// <returns>
		/// <c>true</c> if a GroupByQueryOperator node matches at the current parser position; otherwise, <c>false</c>.
		/// </returns>
		protected virtual bool MatchGroupByQueryOperator(out AstNode node) {
			node = new GroupQueryOperator();
			node.StartOffset = this.LookAheadToken.StartOffset;

			if (!Match(29))
				return false;
			VariableDeclarator variableDeclarator;
			if (!TokenIs(LookAheadToken, 24)) {
				if (!MatchExpressionRangeVariableDeclaration(out variableDeclarator))
					return false;
				((GroupQueryOperator)node).Groupings.Add(variableDeclarator);
				while (TokenIs(LookAheadToken, 205)) {
					if (!Match(205))
						return false;
					if (!MatchExpressionRangeVariableDeclaration(out variableDeclarator))
						return false;
					((GroupQueryOperator)node).Groupings.Add(variableDeclarator);
				}
			}

			if (!Match(24))
				return false;
			if (!MatchExpressionRangeVariableDeclaration(out variableDeclarator))
				return false;
			((GroupQueryOperator)node).GroupBys.Add(variableDeclarator);
			while (TokenIs(LookAheadToken, 205)) {
				if (!Match(205))
					return false;
				if (!MatchExpressionRangeVariableDeclaration(out variableDeclarator))
					return false;

				((GroupQueryOperator)node).GroupBys.Add(variableDeclarator);
			}
			if (!Match(30))
				return false;
			if (!MatchExpressionRangeVariableDeclaration(out variableDeclarator))
				return false;
			((GroupQueryOperator)node).TargetExpressions.Add(variableDeclarator);
			while (TokenIs(LookAheadToken, 205)) {
				if (!Match(205))
					return false;
				if (!MatchExpressionRangeVariableDeclaration(out variableDeclarator))
					return false;

				((GroupQueryOperator)node).TargetExpressions.Add(variableDeclarator);
			}
			node.EndOffset = this.Token.EndOffset;
			return true;
		}

		#endregion
		
		#region GetAggregateQueryOperator

		/// <summary>
		/// Returns whether an AggregateQueryOperator node matches at the current parser position.
		/// </summary>
		/// <param name="node">The node that matches, if any.</param>
		/// <returns>
		/// <c>true</c> if an AggregateQueryOperator node matches at the current parser position; otherwise, <c>false</c>.
		/// </returns>
		protected virtual bool MatchAggregateQueryOperator(out AstNode node) {
			node = new AggregateQueryOperator();
			node.StartOffset = this.LookAheadToken.StartOffset;

			CollectionRangeVariableDeclaration declaration = null;
			if (!Match(22))
				return false;
			if (!MatchCollectionRangeVariableDeclaration(out declaration))
				return false;
			((AggregateQueryOperator)node).CollectionRangeVariableDeclarations.Add(declaration);
			while (TokenIs(LookAheadToken, 205)) {
				if (!Match(205))
					return false;
				if (!MatchCollectionRangeVariableDeclaration(out declaration))
					return false;

				((AggregateQueryOperator)node).CollectionRangeVariableDeclarations.Add(declaration);
			}
			while (IsInMultiMatchSet(33, LookAheadToken) || IsTokenPairAhead(29, 31)) {
				AstNode innerNode;
				if (!MatchQueryOperator(out innerNode))
					return false;

				((AggregateQueryOperator)node).QueryOperators.Add(innerNode);
			}
			if (!Match(30))
				return false;
			VariableDeclarator variableDeclarator;
			if (!MatchExpressionRangeVariableDeclaration(out variableDeclarator))
				return false;
			((AggregateQueryOperator)node).TargetExpressions.Add(variableDeclarator);
			while (TokenIs(LookAheadToken, 205)) {
				if (!Match(205))
					return false;
				if (!MatchExpressionRangeVariableDeclaration(out variableDeclarator))
					return false;

				((AggregateQueryOperator)node).TargetExpressions.Add(variableDeclarator);
			}
			node.EndOffset = this.Token.EndOffset;
			return true;
		}

		#endregion
		
		#region GetGroupJoinQueryOperator
		
		/// <summary>
		/// Returns whether a GroupJoinQueryOperator node matches at the current parser position.
		/// </summary>
		/// <param name="node">The node that matches, if any.</param>
		/// <returns>
		/// <c>true</c> if a GroupJoinQueryOperator node matches at the current parser position; otherwise, <c>false</c>.
		/// </returns>
		protected virtual bool MatchGroupJoinQueryOperator(out AstNode node) {
			node = null;

			int startOffset = this.LookAheadToken.StartOffset;

			if (!Match(29))
				return false;
			if (!MatchJoinQueryOperator(out node))
				return false;

			node.StartOffset = startOffset;

			if (!Match(30))
				return false;
			VariableDeclarator variableDeclarator;
			if (!MatchExpressionRangeVariableDeclaration(out variableDeclarator))
				return false;
			((JoinQueryOperator)node).TargetExpressions.Add(variableDeclarator);
			while (TokenIs(LookAheadToken, 205)) {
				if (!Match(205))
					return false;
				if (!MatchExpressionRangeVariableDeclaration(out variableDeclarator))
					return false;

				((JoinQueryOperator)node).TargetExpressions.Add(variableDeclarator);
			}
			node.EndOffset = this.Token.EndOffset;
			return true;
		}
		
		#endregion
			
		/// <summary>
		/// Gets the multi-match sets.
		/// </summary>
		/// <value>A bool[,] matrix representing the multi-match sets.</value>
		protected override bool[,] MultiMatchSets {
			get {return expectationTable;}
		}

		/// <summary>
		/// Pairs a token ID with the node parsed for it.
		/// </summary>
		private class ParseFrame {
			public AstNode Node;
			public int TokenID;

			public ParseFrame(int tokenID, AstNode node) {
				TokenID = tokenID;
				Node = node;
			}
		}
	}
}
