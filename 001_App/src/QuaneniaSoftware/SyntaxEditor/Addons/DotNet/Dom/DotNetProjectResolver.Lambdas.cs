using System;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	public partial class DotNetProjectResolver : QuaneniaSoftware.ComponentModel.DisposableObject {

		/// <summary>
		/// Gets the type of a parameter of the delegate that a method takes as an argument (the type of a lambda parameter),
		/// with the generic arguments that the call binds from its target.
		/// </summary>
		/// <param name="member">The called method.</param>
		/// <param name="targetType">The type the method is called on (for an extension method, its first argument), or <c>null</c>.</param>
		/// <param name="argumentIndex">The index of the argument that holds the lambda.</param>
		/// <param name="delegateParameterIndex">The index of the lambda parameter.</param>
		/// <param name="contextType">The type that contains the call.</param>
		/// <returns>The parameter type, or <c>null</c>.</returns>
		internal IDomTypeReference GetDelegateParameterType(IDomMember member, IDomType targetType, int argumentIndex, int delegateParameterIndex, IDomType contextType) {
			IDomParameter[] parameters = (member != null ? member.Parameters : null);
			if ((parameters == null) || (argumentIndex < 0) || (delegateParameterIndex < 0))
				return null;
			bool isCalledOnTarget = member.IsExtension && (targetType != null) && ((member.DeclaringType == null) || (targetType.FullName != member.DeclaringType.FullName));
			int parameterIndex = argumentIndex + (isCalledOnTarget ? 1 : 0);
			if (parameterIndex >= parameters.Length)
				return null;

			// Bind the method's generic parameters from the target (TSource of IEnumerable<TSource>)
			if (isCalledOnTarget && member.IsGenericMethodDefinition && (member.GenericTypeArguments != null) && (member.GenericTypeArguments.Count > 0)) {
				IDomTypeReference[] typeArguments = new IDomTypeReference[member.GenericTypeArguments.Count];
				member.GenericTypeArguments.CopyTo(typeArguments, 0);
				for (int index = 0; index < typeArguments.Length; index++) {
					IDomType inferredType = this.FindGenericParameterType(parameters[0].ParameterType, targetType, typeArguments[index].Name, null, contextType);
					if (inferredType != null)
						typeArguments[index] = inferredType;
				}
				member = new ConstructedGenericMember(member, typeArguments);
				parameters = member.Parameters;
			}

			IDomType declaringType = (member.DeclaringType != null ? member.DeclaringType.Resolve(this) : null);
			IDomType delegateType = this.ResolveTypeReference(parameters[parameterIndex].ParameterType, this.FindGenericBaseType(declaringType, targetType));
			if ((delegateType == null) || (delegateType.Type != DomTypeType.Delegate))
				return null;
			IDomMember invokeMethod = delegateType.GetMember(new IDomType[] { delegateType }, "Invoke", DomBindingFlags.Public | DomBindingFlags.Instance);
			if ((invokeMethod == null) || (invokeMethod.Parameters == null) || (delegateParameterIndex >= invokeMethod.Parameters.Length))
				return null;
			IDomTypeReference parameterType = invokeMethod.Parameters[delegateParameterIndex].ParameterType;
			return (this.ResolveTypeReference(parameterType, delegateType) ?? parameterType);
		}
	}
}
