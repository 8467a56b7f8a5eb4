// Namespace that AttactButton, EightDiagramsNotification and FunctionVersion import; the project declares no type in it.
namespace DataStore
{
}
