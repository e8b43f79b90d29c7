/*
 * Runs one signature session through ImportDll in a fixed order: initialize the pad, set the pen,
 * drain packets, save the image, print the count and Base64 text, free the encoded buffer, then
 * uninitialize.
 */
namespace LanbeVex.Example
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Opens a PPL398 pad, reads its signature, saves it as the BMP named by the first argument and
    /// prints the packet count and the signature as Base64 text.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            const ImportDll.DEVICE_TYPE_ID device = ImportDll.DEVICE_TYPE_ID.PPL398_DEVICE;
            // Defaults to signature.bmp when no argument is given, and extra arguments are
            // ignored.
            string image = args.Length > 0 ? args[0] : "signature.bmp";
            if (!ImportDll.PPL398_InitialDevice(device, IntPtr.Zero, 0, 0, 400, 200))
            {
                Console.WriteLine("No pad: no pad.txt in the folder that PPSIGN_PAD names.");
                return 1;
            }

            ImportDll.PPL398_SetPenColor(device, 0, 0, 160);
            ImportDll.PPL398_SetPenWidth(device, 3);
            var packet = new ImportDll.tagPACKETS();
            // Repeats while getPackets returns 1, and any other value ends the read.
            while (ImportDll.PPL398_getPackets(device, ref packet) == 1)
            {
            }

            // A nonzero result is reported, and the run continues either way.
            if (ImportDll.PPL398_SaveDrawingImage(device, 0, new StringBuilder(image), 96) != 0)
            {
                Console.WriteLine("Could not save " + image);
            }

            Console.WriteLine(ImportDll.PPL398_GetTotalPacketsNumber(device) + " packets, saved to " + image);
            IntPtr text = ImportDll.PPL398_PacketsBase64Encode(device, 0);
            Console.WriteLine(Marshal.PtrToStringAnsi(text));
            // The native pointer is freed only after PtrToStringAnsi has copied it into a managed
            // string.
            ImportDll.PPL398_PacketsBase64EncodeFree(device, text);
            ImportDll.PPL398_UninitialDevice(device);
            return 0;
        }
    }
}
