// Namespace that LoadingPanel imports; the project declares no type in it.
namespace MuGame
{
}
