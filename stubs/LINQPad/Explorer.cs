// Stand-in for the host program's schema tree and query types (ExplorerItem, ExplorerItemKind, ExplorerIcon,
// ParameterDescriptor, QueryExecutionManager, ICustomMemberProvider).
using System;
using System.Collections.Generic;
using System.IO;

namespace LINQPad.Extensibility.DataContext
{
    public enum ExplorerItemKind
    {
        QueryableObject,
        Property,
        ReferenceLink,
        CollectionLink
    }

    public enum ExplorerIcon
    {
        Column,
        OneToOne,
        OneToMany,
        ManyToOne,
        ManyToMany,
        Key,
        Table
    }

    public class ExplorerItem
    {
        public ExplorerItem(string text, ExplorerItemKind kind, ExplorerIcon icon)
        {
            Text = text;
            Kind = kind;
            Icon = icon;
        }

        public string Text { get; set; }

        public ExplorerItemKind Kind { get; set; }

        public ExplorerIcon Icon { get; set; }

        public bool IsEnumerable { get; set; }

        public string ToolTipText { get; set; }

        public object Tag { get; set; }

        public ExplorerItem HyperlinkTarget { get; set; }

        public List<ExplorerItem> Children { get; set; }
    }

    public class ParameterDescriptor
    {
        public ParameterDescriptor(string parameterName, string fullTypeName)
        {
            ParameterName = parameterName;
            FullTypeName = fullTypeName;
        }

        public string ParameterName { get; private set; }

        public string FullTypeName { get; private set; }
    }

    /// <summary>What the host hands a driver while a query runs.</summary>
    public class QueryExecutionManager
    {
        public QueryExecutionManager(TextWriter sqlTranslationWriter)
        {
            SqlTranslationWriter = sqlTranslationWriter;
        }

        public TextWriter SqlTranslationWriter { get; private set; }
    }

    /// <summary>The members the host shows for an object, in place of its public properties.</summary>
    public interface ICustomMemberProvider
    {
        IEnumerable<string> GetNames();

        IEnumerable<Type> GetTypes();

        IEnumerable<object> GetValues();
    }
}
