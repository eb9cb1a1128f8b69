// Stand-in for the Velnelix.NET library, whose namespace MissionGUI imports without using anything in it.
namespace Velnelix.NET
{
}
