/*
 * Declares an empty internal class with no members.
 */
namespace WindowTools
{
    internal class WindowTool
    {
    }
}
