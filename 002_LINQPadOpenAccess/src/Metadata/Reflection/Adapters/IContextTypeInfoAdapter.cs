/*
 * Turns a context Type into the IContextTypeInfo description used during metadata discovery.
 */
using System;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Metadata.Reflection.Adapters
{
    public interface IContextTypeInfoAdapter
    {
        IContextTypeInfo Adapt(Type contextType);
    }
}
