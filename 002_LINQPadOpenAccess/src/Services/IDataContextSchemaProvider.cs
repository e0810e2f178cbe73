/*
 * Builds the explorer tree for a context type from its metadata, which the driver fetches from the
 * initialization service beforehand.
 */
using System;
using System.Collections.Generic;
using LINQPad.Extensibility.DataContext;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Services
{
    public interface IDataContextSchemaProvider
    {
        List<ExplorerItem> GetSchema(Type contextType, MetadataContainer contextMetadata);
    }
}
