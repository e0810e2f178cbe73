// The files name these namespaces in using directives; no type of theirs is used.
namespace QuaneniaSoftware.Text
{
}

namespace QuaneniaSoftware.Text.Ast
{
}
