// Stand-in for the Windows hardware queries that tell a virtual machine: a plain answer that
// lets the program run here.
namespace MultiCourse
{
    internal static class VirtualMachine
    {
        internal static bool IsVirtualMachine()
        {
            return false;
        }
    }
}
