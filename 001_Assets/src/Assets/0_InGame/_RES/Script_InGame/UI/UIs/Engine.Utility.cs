// Namespace that BoLi imports (the game's EquipUtil helpers are global); the project declares no type in it.
namespace Engine.Utility
{
}
