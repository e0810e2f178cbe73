// Parser.Expressions.cs names this namespace in a using directive; no type of it is used.
namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.RuleSet
{
}
