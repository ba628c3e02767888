using System;
using System.Security.Principal;
using System.Runtime.InteropServices;

namespace FunctionLibrary
{
    /// <summary>
    /// Detects whether another process already made a named mutex with the given id.
    /// </summary>
    public abstract class OneInstance
    {

        private enum OpenMutexFlags : uint
        {
            MUTEX_ALL_ACCESS = 0x1F0001,
        }

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr OpenMutex(uint dwFlags, int bInheritHandle, string lpName);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, int bInitialOwner, string lpName);

        protected OneInstance()
        {
        }

        /// <summary>
        /// The created mutex handle is never closed, so the name stays held until the process
        /// exits; two processes that start at once can both see true.
        /// </summary>
        public static bool IsFirst(string appId)
        {
            bool created = false;
            IntPtr hMutex = OpenMutex((uint)OpenMutexFlags.MUTEX_ALL_ACCESS, 0, appId);
            if (hMutex == IntPtr.Zero)
            {
                CreateMutex(IntPtr.Zero, 0, appId);
                created = true;
            }
            return created;
        }
    }
}
