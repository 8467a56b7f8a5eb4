// Namespace that LeftTopController imports; the project declares no type in it.
namespace MapEditor
{
}
