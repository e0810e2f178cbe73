/*
 * Resolves members, overload sets, nested types, standard modules and quick-info text by walking
 * type inheritance hierarchies. Member lookups build a "left" hierarchy from the declaring type
 * (just that type when DeclaredOnly is set) and a "right" hierarchy from the start type. When the
 * declaring type appears in the right hierarchy they add ContextIsTargetFamily, then query each
 * left type with the right hierarchy as context. GetBestMember builds on GetMember and
 * GetMemberOverloads, narrowing overloads by argument count and then by parameter-type scoring.
 * Nested-type and module lookups gather results from every external reference's project content
 * and then the source content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QuaneniaSoftware.ComponentModel;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {
  public partial class DotNetProjectResolver : DisposableObject {
    /// <summary>
    /// Returns the first non-null member found while walking the left hierarchy in the order
    /// GetTypeInheritanceHierarchy produces, or null when no type yields one.
    /// </summary>
    public IDomMember GetMember(IDomType start, IDomType declaringType, string name, DomBindingFlags bindingFlags) {
      IDomType[] leftHierarchy = bindingFlags.HasFlag(DomBindingFlags.DeclaredOnly)
          ? new IDomType[1] {declaringType}
          : this.GetTypeInheritanceHierarchy(declaringType);
      IDomType[] rightHierarchy = this.GetTypeInheritanceHierarchy(start);
      if (rightHierarchy != null)
        for (int index = 0; index < rightHierarchy.Length; ++index) {
          // Types that have a project content are matched by reference, others by FullName; the
          // loop stops at the first match, so the flag is added once.
          if (declaringType.ProjectContent != null && rightHierarchy[index] == declaringType ||
              declaringType.ProjectContent == null && string.Equals(rightHierarchy[index].FullName, declaringType.FullName)) {
            bindingFlags |= DomBindingFlags.ContextIsTargetFamily;
            break;
          }
        }
      foreach (IDomType domType in leftHierarchy) {
        // The right hierarchy is passed as-is, so it may be null here when the start type has no
        // hierarchy.
        IDomMember domMember = domType.GetMember(rightHierarchy, name, bindingFlags);
        if (domMember != null)
          return domMember;
      }
      return null;
    }

    public IDomMember[] GetMemberOverloads(IDomType start, IDomType declaringType, string name,
      DomBindingFlags bindingFlags) {
      IDomType[] leftHierarchy = bindingFlags.HasFlag(DomBindingFlags.DeclaredOnly)
          ? new IDomType[1] {declaringType}
          : this.GetTypeInheritanceHierarchy(declaringType);
      IDomType[] rightHierarchy = this.GetTypeInheritanceHierarchy(start);
      if (rightHierarchy != null)
        for (int index1 = 0; index1 < rightHierarchy.Length; ++index1) {
          if (declaringType.ProjectContent != null && rightHierarchy[index1] == declaringType ||
              declaringType.ProjectContent == null && string.Equals(rightHierarchy[index1].FullName, declaringType.FullName)) {
            bindingFlags |= DomBindingFlags.ContextIsTargetFamily;
            break;
          }
        }
      // Keys are parameter signatures, so overloads with identical parameter lists from different
      // hierarchy levels collapse to one entry.
      Hashtable hashtable = new Hashtable();
      // Walking from the last type back to the first lets earlier types in the hierarchy overwrite
      // entries with the same signature.
      for (int index2 = leftHierarchy.Length - 1; index2 >= 0; --index2) {
        IDomType domType = leftHierarchy[index2];
        IDomMember[] members = domType.GetMembers(rightHierarchy, name, bindingFlags);
        if (members != null)
          foreach (IDomMember domMember in members) {
            // Each parameter contributes "-" plus a type name, e.g. (int, string) gives
            // "-System.Int32-System.String" when both resolve and a parameterless member gives the
            // empty key.
            StringBuilder stringBuilder = new StringBuilder();
            if (domMember.Parameters != null)
              foreach (IDomParameter parameter in domMember.Parameters) {
                stringBuilder.Append("-");
                IDomType parameterType = parameter.ParameterType != null
                    ? parameter.ParameterType.Resolve(this)
                    : null;
                // Falls back to the unresolved RawFullName, or ">" when the parameter has no type
                // reference, so unresolved parameters still produce distinct keys.
                if (parameterType != null)
                  stringBuilder.Append(parameterType.FullName);
                else if (parameter.ParameterType != null)
                  stringBuilder.Append(parameter.ParameterType.RawFullName);
                else
                  stringBuilder.Append(">");
              }
            hashtable[stringBuilder.ToString()] = domMember;
          }
      }
      // Hashtable value order is not defined, so callers cannot rely on the order of the returned
      // overloads.
      IDomMember[] domMemberArray = new IDomMember[hashtable.Values.Count];
      hashtable.Values.CopyTo(domMemberArray, 0);
      return domMemberArray;
    }

    /// <summary>
    /// Every early exit returns the plain GetMember result, so a non-method member or an
    /// unresolvable call still yields something.
    /// </summary>
    public IDomMember GetBestMember(IDomType start, IDomType declaringType, string name, DomBindingFlags bindingFlags,
      DotNetContext context, int itemIndex) {
      BestMemberSearch search = new BestMemberSearch();
      search.Resolver = this;
      search.member = this.GetMember(start, declaringType, name, bindingFlags);
      if (search.member == null || search.member.MemberType != DomMemberType.Method)
        return search.member;
      search.item = context.Items[itemIndex];
      // Overloads are looked up by the context item's text rather than by name, and itemIndex must
      // be a valid index into context.Items.
      IDomMember[] overloads = this.GetMemberOverloads(start, declaringType, search.item.Text, bindingFlags);
      if (overloads.Length < 2)
        return search.member;
      // Fills item.ResolvedArguments, which the argument-count filter and both scoring passes
      // read.
      context.ResolveArguments(search.item, start);
      IDomTypeReference[] resolvedArguments = search.item.ResolvedArguments;
      if (resolvedArguments == null)
        return search.member;
      List<IDomMember> matchingOverloads = overloads
          .Where<IDomMember>(search.HasMatchingArgumentCount).ToList<IDomMember>();
      if (matchingOverloads.Count == 0)
        return search.member;
      if (matchingOverloads.Count == 1)
        return matchingOverloads[0];
      // The scorer delegates are cached in fields on first use.
      if (similarityScorer == null)
        similarityScorer = ScoreTypeMatch;
      // A candidate from the ScoreTypeMatch pass wins outright, and the first one produced is
      // taken.
      List<MatchCandidate> exactMatches = this.CreateCandidates(search.item, matchingOverloads, similarityScorer)
          .ToList<MatchCandidate>();
      if (exactMatches.Count > 0)
        return exactMatches[0].Method;
      // Only reached when no candidate came out of the first pass; the comparer is assigned before
      // the second pass is enumerated by ToList.
      search.comparer = new OverloadComparer();
      List<MatchCandidate> scoredCandidates = this
          .CreateCandidates(search.item, matchingOverloads, search.ScoreTypes)
          .ToList<MatchCandidate>();
      // With no scored candidate, the first overload with a matching argument count is returned.
      if (scoredCandidates.Count == 0)
        return matchingOverloads[0];
      if (scoredCandidates.Count == 1)
        return scoredCandidates[0].Method;
      if (candidateScorer == null)
        candidateScorer = GetScore;
      // The maximum is stored on the search object so HasHighestScore can compare against it;
      // First then returns the earliest candidate reaching it, so ties go to enumeration order.
      search.highestScore = scoredCandidates.Max<MatchCandidate>(candidateScorer);
      return scoredCandidates.First<MatchCandidate>(search.HasHighestScore).Method;
    }

    private IEnumerable<MatchCandidate> CreateCandidates(
      DotNetContextItem item,
      IEnumerable<IDomMember> overloads,
      Func<IDomType, IDomType, float> scorer)
    {
      // The enumerator receives its inputs through fields, and the callers materialize it with
      // ToList.
      CandidateEnumerator candidates = new CandidateEnumerator(-2);
      candidates.Resolver = this;
      candidates.ContextItemSource = item;
      candidates.MembersSource = overloads;
      candidates.ParameterScorerSource = scorer;
      return candidates;
    }

    /// <summary>
    /// Scores an argument type against a parameter type, passing the argument type first to the
    /// scorer.
    /// </summary>
    private float ScoreParameter(IDomParameter param, IDomTypeReference def, Func<IDomType, IDomType, float> scorer) {
      // Missing parameters, missing types or types that fail to resolve score negative infinity,
      // so any real score beats them.
      if (param == null || param.ParameterType == null || def == null)
        return float.NegativeInfinity;
      IDomType defType = def.Resolve(this);
      IDomType paramType = param.ParameterType.Resolve(this);
      if (defType == null || paramType == null)
        return float.NegativeInfinity;
      return scorer(defType, paramType);
    }

    /// <summary>
    /// Concatenates the members of every hierarchy type, starting from the last entry; unlike
    /// GetMemberOverloads no duplicates are removed.
    /// </summary>
    public IDomMember[] GetMembers(IDomType start) {
      IDomType[] hierarchy = this.GetTypeInheritanceHierarchy(start);
      ArrayList arrayList = new ArrayList();
      for (int index = hierarchy.Length - 1; index >= 0; --index) {
        IDomType domType = hierarchy[index];
        IDomMember[] members = domType.GetMembers();
        if (members != null)
          arrayList.AddRange(members);
      }
      return (IDomMember[]) arrayList.ToArray(typeof(IDomMember));
    }

    /// <summary>
    /// Same left/right hierarchy setup as GetMember, but collects every matching member from each
    /// left type into one array without deduplication.
    /// </summary>
    public IDomMember[] GetMembers(IDomType start, IDomType declaringType, string name,
      DomBindingFlags bindingFlags) {
      IDomType[] leftHierarchy = bindingFlags.HasFlag(DomBindingFlags.DeclaredOnly)
          ? new IDomType[1] {declaringType}
          : this.GetTypeInheritanceHierarchy(declaringType);
      IDomType[] rightHierarchy = this.GetTypeInheritanceHierarchy(start);
      if (rightHierarchy != null)
        for (int index1 = 0; index1 < rightHierarchy.Length; ++index1) {
          if (declaringType.ProjectContent != null && rightHierarchy[index1] == declaringType ||
              declaringType.ProjectContent == null && string.Equals(rightHierarchy[index1].FullName, declaringType.FullName)) {
            bindingFlags |= DomBindingFlags.ContextIsTargetFamily;
            break;
          }
        }
      ArrayList arrayList = new ArrayList();
      for (int index2 = leftHierarchy.Length - 1; index2 >= 0; --index2) {
        IDomType domType = leftHierarchy[index2];
        IDomMember[] members = domType.GetMembers(rightHierarchy, name, bindingFlags);
        if (members != null)
          arrayList.AddRange(members);
      }
      return (IDomMember[]) arrayList.ToArray(typeof(IDomMember));
    }

    /// <summary>
    /// Looks types up only in the project content found for the partial name "mscorlib"; returns
    /// null when that content is not available.
    /// </summary>
    public IDomType GetNativeType(string typeName) {
      IProjectContent contentWithPartialName =
          AssemblyCodeRepository.GetProjectContentWithPartialName("mscorlib");
      if (contentWithPartialName != null)
        return contentWithPartialName.GetType(null, typeName, DomBindingFlags.Default);
      return null;
    }

    /// <summary>
    /// External references are searched before the source content and all results are appended, so
    /// duplicates across contents are kept.
    /// </summary>
    public ICollection GetNestedTypes(IDomType start, string name, DomBindingFlags bindingFlags) {
      IDomType[] inheritanceHierarchy = this.GetTypeInheritanceHierarchy(start);
      ArrayList arrayList = new ArrayList();
      foreach (string stringReference in this.externalReferences) {
        // References with no loaded project content are skipped.
        IProjectContent projectContent = AssemblyCodeRepository.GetProjectContent(stringReference);
        if (projectContent != null) {
          ICollection nestedTypes = projectContent.GetNestedTypes(inheritanceHierarchy, name, bindingFlags);
          foreach (IDomType domType in nestedTypes)
            arrayList.Add(domType);
        }
      }
      if (this.sourceContent != null) {
        ICollection nestedTypes = this.sourceContent.GetNestedTypes(inheritanceHierarchy, name, bindingFlags);
        foreach (IDomType domType in nestedTypes)
          arrayList.Add(domType);
      }
      return arrayList;
    }

    /// <summary>
    /// Returns null when the context or target item is missing or the context and item type pair
    /// has no case below.
    /// </summary>
    public string GetQuickInfo(DotNetLanguage language, DotNetContext context) {
      if (context != null && context.TargetItem != null)
        switch (context.Type) {
          case DotNetContextType.AsType:
          case DotNetContextType.BaseMemberAccess:
          case DotNetContextType.IsTypeOfType:
          case DotNetContextType.NamespaceTypeOrMember:
          case DotNetContextType.NewObjectDeclaration:
          case DotNetContextType.ThisMemberAccess:
          case DotNetContextType.TryCastType:
          case DotNetContextType.TypeOfType:
            switch (context.TargetItem.Type) {
              case DotNetContextItemType.Namespace:
              case DotNetContextItemType.NamespaceAlias:
                return context.ProjectResolver.BuildNameMarkup(language, context.TargetItem.ResolvedInfo.ToString(), true);
              case DotNetContextItemType.Type:
              case DotNetContextItemType.ArrayItem:
                return context.ProjectResolver.BuildTypeDescription(language, (IDomType) context.TargetItem.ResolvedInfo, true);
              case DotNetContextItemType.Parameter:
                return context.ProjectResolver.BuildMemberDescription(language, context, (IDomType) context.TargetItem.ResolvedInfo,
                  context.TargetItem.Text, true);
              case DotNetContextItemType.Variable:
              case DotNetContextItemType.Constant:
                return context.ProjectResolver.BuildDocumentationMarkup(language, context,
                  (IDomType) context.TargetItem.ResolvedInfo, context.TargetItem.Text, true);
              case DotNetContextItemType.Member:
                IDomType domType = null;
                // The member's declaring type comes from the item just before the target, e.g. for
                // items [a, b] it uses a's resolved type; with a single item it stays null.
                if (context.Items.Length > 1) {
                  domType = context.Items[context.Items.Length - 2].ResolvedInfo as IDomType;
                  // When the preceding item's resolved info is not a type, its type is resolved
                  // through the context instead.
                  if (domType == null)
                    domType = context.ProjectResolver.ResolveItemType(context, context.Items.Length - 2);
                }
                return context.ProjectResolver.BuildMemberDisplayText(language, context, domType,
                  (IDomMember) context.TargetItem.ResolvedInfo, -1, true);
              default:
                return null;
            }
          case DotNetContextType.BaseAccess:
          case DotNetContextType.NativeType:
          case DotNetContextType.ThisAccess:
            return context.ProjectResolver.BuildTypeDescription(language, (IDomType) context.TargetItem.ResolvedInfo, true);
          case DotNetContextType.DecimalIntegerLiteral:
            // The final argument tells FormatLiteralType whether the text is hexadecimal: false
            // for decimal literals here, true in the next case.
            return context.ProjectResolver.FormatLiteralType(language, context.TargetItem.Text, false);
          case DotNetContextType.HexadecimalIntegerLiteral:
            return context.ProjectResolver.FormatLiteralType(language, context.TargetItem.Text, true);
          case DotNetContextType.UsingDeclaration:
            return context.ProjectResolver.BuildNameMarkup(language, context.TargetItem.ResolvedInfo.ToString(), true);
        }
      return null;
    }

    /// <summary>
    /// Mirrors GetNestedTypes: external references first, then the source content, with all results
    /// appended.
    /// </summary>
    public ICollection GetStandardModules(IDomType start, string name, DomBindingFlags bindingFlags) {
      IDomType[] inheritanceHierarchy = this.GetTypeInheritanceHierarchy(start);
      ArrayList arrayList = new ArrayList();
      foreach (string stringReference in this.externalReferences) {
        IProjectContent projectContent = AssemblyCodeRepository.GetProjectContent(stringReference);
        if (projectContent != null) {
          ICollection standardModules = projectContent.GetStandardModules(inheritanceHierarchy, name, bindingFlags);
          foreach (IDomType domType in standardModules)
            arrayList.Add(domType);
        }
      }
      if (this.sourceContent != null) {
        ICollection standardModules = this.sourceContent.GetStandardModules(inheritanceHierarchy, name, bindingFlags);
        foreach (IDomType domType in standardModules)
          arrayList.Add(domType);
      }
      return arrayList;
    }
  }
}
