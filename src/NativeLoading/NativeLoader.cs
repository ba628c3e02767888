using System;
using System.Text;

namespace NativeLoading
{
    /// <summary>
    /// Calls into native helper libraries and decodes Base64 strings stored as UTF-16 text.
    /// </summary>
    class NativeLoader
    { [System.Runtime.InteropServices.DllImportAttribute(@"FunctionLibrary_nat.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
extern static public bool VerifyModule(String fileName, int baseAddress);
         [System.Runtime.InteropServices.DllImportAttribute(@"FunctionLibrary_app_nat.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
extern static public bool VerifyModuleFallback(String fileName, int baseAddress);
         [System.Runtime.InteropServices.DllImportAttribute(@"FunctionLibrary_m_nat.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
extern static public void RegisterAssembly(string fileName);
static bool lockMessageShown = false;
static bool registered = false;
static bool verified = false;
/// <summary>
/// The flag is set before the native call, so a failing call is not retried.
/// </summary>
internal static void RegisterOnce() { if (!registered) { registered = true; RegisterAssembly(typeof(NativeLoader).Assembly.Location); } }
internal static void SetLockState(bool locked) { }
/// <summary>
/// Each character is mapped to 255 minus its low byte, so any character above 255 loses its high
/// byte.
/// </summary>
internal static string InvertCharacters(string value) { string result = ""; for (int c = 0; c < value.Length; c++) result += (char)(255 - (byte)value[c]); return result; }
internal static string DecodeBase64Unicode(string value)
{
    byte[] bytes = System.Convert.FromBase64String(value);
    // Encoding.Unicode is UTF-16 little-endian, so the Base64 text must decode to an even number
    // of bytes.
    return System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
}
internal static void ShowLockMessage() { if (!lockMessageShown) { lockMessageShown = true; try { System.Windows.Forms.MessageBox.Show("", "Lock System"); } catch { } } }
internal static void VerifyCurrentModule()
{
    // This runs once per process, even if verification throws.
    if (!verified)
    {
        verified = true; string location = typeof(NativeLoader).Assembly.Location.ToString();
        int baseAddress = 0; System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess();
        for (int index = 0; index < process.Modules.Count; index++)
        {
            try
            {
                if ((process.Modules[index].FileName.ToString() == location.ToString()))
                {
                    // ToInt32 throws on a 64-bit address above the int range; that exception is
                    // not a DllNotFoundException and is not caught here.
                    baseAddress = process.Modules[index].BaseAddress.ToInt32(); try
                    {
                        // The Cdecl library is tried first; the StdCall one is tried only if that
                        // DLL is missing, and the user is told and the app exits only when both
                        // are missing.
                        VerifyModuleFallback(location, baseAddress);
                    }
                    catch (System.DllNotFoundException) { try { VerifyModule(location, baseAddress); } catch (System.DllNotFoundException) { try { System.Windows.Forms.MessageBox.Show("Can't find native library!  Please install the  native library to your local directory or to your system(32) directory.", ("'FunctionLibrary" + "_nat.dll' not found!")); System.Windows.Forms.Application.Exit(); System.Windows.Forms.Application.DoEvents(); } catch { } } }
                    break;
                }
            }
            catch (System.DllNotFoundException)
            { }
        }
    }
}
    }
}
