using System;
using System.Collections;
using System.Collections.Generic;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	public partial class DotNetProjectResolver : QuaneniaSoftware.ComponentModel.DisposableObject {

		/// <summary>
		/// Holds the state of one <see cref="GetBestMember"/> search: the first member found, the context item with the
		/// argument types, and the scoring of the overloads.
		/// </summary>
		private class BestMemberSearch {
			public DotNetProjectResolver Resolver;
			public IDomMember member;
			public DotNetContextItem item;
			public OverloadComparer comparer;
			public float highestScore;

			/// <summary>Gets whether the overload takes as many arguments as the item has (an extension method also without its target).</summary>
			public bool HasMatchingArgumentCount(IDomMember overload) {
				IDomParameter[] parameters = overload.Parameters;
				int parameterCount = (parameters != null ? parameters.Length : 0);
				int argumentCount = item.ResolvedArguments.Length;
				return ((parameterCount == argumentCount) || (overload.IsExtension && (parameterCount == argumentCount + 1)));
			}

			/// <summary>Scores how well an argument type fits a parameter type.</summary>
			public float ScoreTypes(IDomType argumentType, IDomType parameterType) {
				return comparer.Score(Resolver, argumentType, parameterType);
			}

			/// <summary>Gets whether the candidate has the highest score.</summary>
			public bool HasHighestScore(MatchCandidate candidate) {
				return (candidate.Score == highestScore);
			}
		}

		/// <summary>
		/// Enumerates the overloads whose every parameter accepts the argument of the same position, each with the sum of its parameter scores.
		/// </summary>
		private class CandidateEnumerator : IEnumerable<MatchCandidate> {
			public DotNetProjectResolver Resolver;
			public DotNetContextItem ContextItemSource;
			public IEnumerable<IDomMember> MembersSource;
			public Func<IDomType, IDomType, float> ParameterScorerSource;
			private int initialState;

			/// <summary>Initializes a new instance (state <c>-2</c>: not enumerated yet).</summary>
			public CandidateEnumerator(int state) {
				this.initialState = state;
			}

			public IEnumerator<MatchCandidate> GetEnumerator() {
				return this.Enumerate().GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator() {
				return this.GetEnumerator();
			}

			private IEnumerable<MatchCandidate> Enumerate() {
				IDomTypeReference[] arguments = ContextItemSource.ResolvedArguments;
				if ((initialState != -2) || (arguments == null))
					yield break;
				foreach (IDomMember overload in MembersSource) {
					IDomParameter[] parameters = overload.Parameters ?? new IDomParameter[0];
					int offset = ((overload.IsExtension && (parameters.Length == arguments.Length + 1)) ? 1 : 0);
					float score = 0;
					bool accepted = true;
					for (int index = 0; (index < arguments.Length) && (index + offset < parameters.Length); index++) {
						float parameterScore = Resolver.ScoreParameter(parameters[index + offset], arguments[index], ParameterScorerSource);
						if (float.IsNegativeInfinity(parameterScore)) {
							accepted = false;
							break;
						}
						score += parameterScore;
					}
					if (accepted) {
						MatchCandidate candidate = new MatchCandidate();
						candidate.Method = overload;
						candidate.Score = score;
						yield return candidate;
					}
				}
			}
		}

		/// <summary>
		/// Scores argument types against parameter types: the same type best, then a base type or interface of the argument
		/// (nearer ones higher), then an implicit numeric conversion, then <c>System.Object</c>.
		/// </summary>
		private class OverloadComparer {

			private static readonly string[] NumericTypes = {
				"System.SByte", "System.Byte", "System.Int16", "System.UInt16", "System.Int32", "System.UInt32",
				"System.Int64", "System.UInt64", "System.Char", "System.Single", "System.Double", "System.Decimal" };

			// For each type of NumericTypes, the types it converts to implicitly (C# and VB widening)
			private static readonly string[][] Widenings = {
				new string[] { "System.Int16", "System.Int32", "System.Int64", "System.Single", "System.Double", "System.Decimal" },
				new string[] { "System.Int16", "System.UInt16", "System.Int32", "System.UInt32", "System.Int64", "System.UInt64", "System.Single", "System.Double", "System.Decimal" },
				new string[] { "System.Int32", "System.Int64", "System.Single", "System.Double", "System.Decimal" },
				new string[] { "System.Int32", "System.UInt32", "System.Int64", "System.UInt64", "System.Single", "System.Double", "System.Decimal" },
				new string[] { "System.Int64", "System.Single", "System.Double", "System.Decimal" },
				new string[] { "System.Int64", "System.UInt64", "System.Single", "System.Double", "System.Decimal" },
				new string[] { "System.Single", "System.Double", "System.Decimal" },
				new string[] { "System.Single", "System.Double", "System.Decimal" },
				new string[] { "System.UInt16", "System.Int32", "System.UInt32", "System.Int64", "System.UInt64", "System.Single", "System.Double", "System.Decimal" },
				new string[] { "System.Double" },
				new string[0],
				new string[0] };

			public float Score(DotNetProjectResolver resolver, IDomType argumentType, IDomType parameterType) {
				if ((argumentType == null) || (parameterType == null) || argumentType.IsGenericParameter)
					return float.NegativeInfinity;
				if (argumentType.FullName == parameterType.FullName)
					return 100;
				IDomType[] hierarchy = resolver.CollectTypeHierarchy(argumentType);
				for (int index = 1; index < hierarchy.Length; index++) {
					if ((hierarchy[index].FullName == parameterType.FullName) && (parameterType.FullName != "System.Object"))
						return 50 - Math.Min(index, 40);
				}
				int numericIndex = Array.IndexOf(NumericTypes, argumentType.FullName);
				if (numericIndex != -1) {
					int widening = Array.IndexOf(Widenings[numericIndex], parameterType.FullName);
					if (widening != -1)
						return 9 - Math.Min(widening, 8);
				}
				if (parameterType.FullName == "System.Object")
					return 1;
				return float.NegativeInfinity;
			}
		}
	}
}
