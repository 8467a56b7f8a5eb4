// Namespace that UIJoystick, GamePanelController and GuildRewardItem import; the project declares no type in it.
namespace TableTool
{
}
