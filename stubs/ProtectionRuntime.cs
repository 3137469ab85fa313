// Stand-in for the protection runtime that the shipped add-in carries and that is not part of
// this source. Its string table hides the add-in's own texts; here every id n gives the neutral
// text "_" + n, never the hidden text. The two start-up hooks do nothing.
namespace ResourceStrings
{
    internal static class StringTable
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string GetString(int id)
        {
            return "_" + id;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string eHJNYN113(int id)
        {
            return GetString(id);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string Get(int id)
        {
            return GetString(id);
        }
    }
}

namespace StartupHost
{
    internal static class AppHost
    {
        internal static void SpOMb5lzbs6F0()
        {
        }
    }
}

namespace Bootstrap
{
    internal static class AppStartup
    {
        internal static void kLjw4iIsCLsZtxc4lksN0j()
        {
        }
    }
}
