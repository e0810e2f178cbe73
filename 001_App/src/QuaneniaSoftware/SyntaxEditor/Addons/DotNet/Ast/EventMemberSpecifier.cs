using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST event member specifier node: an event named in a <c>Handles</c> clause.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class EventMemberSpecifier : AstNode {

		/// <summary>
		/// A context ID representing the <c>EventObject</c> child node.
		/// </summary>
		public const byte EventObjectContextID = 5;

		/// <summary>
		/// A context ID representing the <c>EventName</c> child node.
		/// </summary>
		public const byte EventNameContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="EventMemberSpecifier"/> class.
		/// </summary>
		/// <param name="eventObject">The <see cref="QualifiedIdentifier"/> that names the object or interface raising the event.</param>
		/// <param name="eventName">The <see cref="QualifiedIdentifier"/> that names the event, or <see langword="null"/>.</param>
		public EventMemberSpecifier(QualifiedIdentifier eventObject, QualifiedIdentifier eventName) {
			EventObject = eventObject;
			EventName = eventName;
			if (eventObject != null)
				TextRange = new TextRange(eventObject.StartOffset, (eventName != null ? eventName.EndOffset : eventObject.EndOffset));
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			bool childVisit = visitor.OnVisiting(this);
			if (childVisit) {
				if (ChildNodeCount > 0)
					AcceptChildren(visitor, ChildNodes);
			}

			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the name of the event.
		/// </summary>
		/// <value>The event name.</value>
		public QualifiedIdentifier EventName {
			get { return GetChildNode(EventMemberSpecifier.EventNameContextID) as QualifiedIdentifier; }
			set { ChildNodes.Replace(value, EventMemberSpecifier.EventNameContextID); }
		}

		/// <summary>
		/// Gets or sets the name of the object or interface that raises the event.
		/// </summary>
		/// <value>The event object name.</value>
		public QualifiedIdentifier EventObject {
			get { return GetChildNode(EventMemberSpecifier.EventObjectContextID) as QualifiedIdentifier; }
			set { ChildNodes.Replace(value, EventMemberSpecifier.EventObjectContextID); }
		}

		/// <summary>
		/// Returns the text associated with the current node for display purposes.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage" /> that should be used for highlighting purposes.</param>
		/// <param name="detailLevel">A <see cref="DisplayTextDetailLevel" /> indicating which level of detail to display.</param>
		/// <returns>The text associated with the current node for display purposes.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			QualifiedIdentifier eventObject = this.EventObject;
			QualifiedIdentifier eventName = this.EventName;
			if ((eventObject != null) && (eventName != null))
				return eventObject.Text + "." + eventName.Text;
			if (eventObject != null)
				return eventObject.Text;
#if PUBLISH
			return "?";
#else
			return "<error>";
#endif
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.EventMemberSpecifier; }
		}
	}
}
