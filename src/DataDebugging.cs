/*
 * Declares an empty internal class that holds no members.
 */
namespace UniLogNav
{
    internal class DataDebugging
    {
    }
}
