/*
 * Declares an internal guard type with no members of its own beyond GuardBase.
 */
using B0Gd5Xvcb9xGfrtLVL;

namespace StartupGuards
{
    internal class StartupGuard : GuardBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public StartupGuard()
        {
        }
    }
}
