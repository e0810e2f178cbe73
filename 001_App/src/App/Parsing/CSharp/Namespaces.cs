// CompletionContextResolver.cs names these namespaces in using directives; no type of theirs is used.
namespace QuaneniaSoftware.Drawing
{
}

namespace QuaneniaSoftware.Win32
{
}

namespace a.b.c.f.j
{
}
