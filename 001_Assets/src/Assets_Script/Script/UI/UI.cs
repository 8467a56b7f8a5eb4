// Namespace that UIMsgReceive (Assets_Script piece) imports; the project declares no type in it.
namespace UI
{
}
