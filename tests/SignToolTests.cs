/*
 * Exercises the ImportDll calls of each device family through reflection, checking return codes
 * and the files each call reads or writes in the current folder. Open gives each run a fresh
 * temporary folder and writes pad.txt, which holds the device settings, the two strokes and two
 * button lines. Call builds each import's name from the family and the call name, puts the
 * family's device id first and copies ref and out results back. Most tests open a family and drain
 * its packets with ReadAll before they save, encode, calibrate or count. Images are checked by
 * reading the saved 24-bit BMP directly.
 */
namespace LanbeVex.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using Xunit;
    using static LanbeVex.ImportDll;

    /// <summary>
    /// The calls of ImportDll against the stand-in in stubs/, each through every family that declares
    /// it. The tests share the stand-in's state and the current folder, so they stay in this one
    /// class, which xunit runs one test at a time.
    /// </summary>
    public class SignToolTests
    {
        /// <summary>
        /// All five families; Pads are the two whose InitialDevice takes the canvas rectangle and
        /// which the pad-only tests (IDs, calibration, LED, device data, callback) run against.
        /// </summary>
        private static readonly string[] All = { "PPL10B", "PPL398", "PPL500", "PPMouse", "PPNature" };
        private static readonly string[] Pads = { "PPL398", "PPL500" };

        // Two strokes on a 60 x 50 canvas: an L at full pressure, then a bar at half pressure inside it.
        private const string Strokes = "1 10 10 1024 0 t0\n1 10 40 1024 0 t1\n1 30 40 1024 1 t2\n1 20 20 512 0 t3\n1 30 20 512 1 t4\n";
        /// <summary>
        /// Key lines give the values the tests expect back (pad and pen IDs, version, status 3,
        /// vendor, x maximum 9999), and each stroke line reads as button, X, Y, pressure,
        /// stroke-end flag, time, as the packet and time checks show.
        /// </summary>
        private const string Pad = "pad PAD0000001\npen PEN-42\nversion V1.2.3\nstatus 3\nvendor Vendor Co\nx 0 9999\npressure 0 1024\n"
            + "button 7\n" + Strokes + "button 2\n";

        /// <summary>
        /// Kept in a field rather than a local so the delegate stays reachable while it is
        /// registered with SignatureStatusCallback.
        /// </summary>
        private CallBackMyFun1 status;

        /// <summary>
        /// Calls the family's import of that name with the family's device, converting numbers to the
        /// declared types, and copies ref and out arguments back into args.
        /// </summary>
        private static long Call(string family, string name, params object[] args)
        {
            // IgnoreCase lets tests write names such as getPackets or GetHWPadID whatever the
            // import's casing; an unknown name gives a null method and GetParameters then throws.
            MethodInfo method = typeof(ImportDll).GetMethod(family + "_" + name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            ParameterInfo[] parameters = method.GetParameters();
            // "PPMouse" maps to the enum member of that name and the others to family + "_DEVICE",
            // e.g. PPL398 to PPL398_DEVICE. Only primitive parameters are converted; by-ref types
            // such as int& are not primitive, so ref and out arguments must already have the exact
            // type, hence 0u and IntPtr.Zero in the tests.
            object[] all = args.Prepend(Enum.Parse<DEVICE_TYPE_ID>(family == "PPMouse" ? family : family + "_DEVICE"))
                .Select((arg, i) => parameters[i].ParameterType.IsPrimitive ? Convert.ChangeType(arg, parameters[i].ParameterType) : arg)
                .ToArray();
            // Invoke writes ref and out results back into the all array, not into args.
            object result = method.Invoke(null, all);
            // Skips index 0, the device id, so args[i] gets the value for the caller's i-th
            // argument.
            Array.Copy(all, 1, args, 0, args.Length);
            // Pointers come back as longs so tests can cast them back to IntPtr, true and false
            // become 1 and 0, and a void import gives 0.
            return result switch { IntPtr p => (long)p, bool b => b ? 1 : 0, null => 0, _ => Convert.ToInt64(result) };
        }

        /// <summary>
        /// Nonzero means the pad was opened; the two pad families also get the 60 x 50 canvas here.
        /// </summary>
        private static long InitialDevice(string family) => Pads.Contains(family)
            ? Call(family, "InitialDevice", IntPtr.Zero, 0, 0, 60, 50)
            : Call(family, "InitialDevice", IntPtr.Zero);

        /// <summary>Writes pad.txt into a new current folder and opens the family's pad on a 60 x 50 canvas.</summary>
        private static void Open(string family, string pad = Pad)
        {
            // A new folder per Open keeps pad.txt and the files written by one family out of the
            // next loop pass.
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            File.WriteAllText("pad.txt", pad);
            Assert.NotEqual(0, InitialDevice(family));
            if (!Pads.Contains(family))
            {
                // The families without a canvas rectangle in InitialDevice get the same 60 x 50
                // size here.
                Assert.Equal(0, Call(family, "SetCanvasSize", 0, 0, 60, 50));
            }
        }

        private static List<tagPACKETS> ReadAll(string family)
        {
            var packets = new List<tagPACKETS>();
            // A one-element array so Call copies the filled out struct back into report[0] on each
            // pass.
            object[] report = { new tagPACKETS() };
            // Any return other than 1 ends the loop, so an empty queue gives an empty list.
            while (Call(family, "getPackets", report) == 1)
            {
                packets.Add((tagPACKETS)report[0]);
            }

            return packets;
        }

        /// <summary>The BMP's width and height and a reader of its pixels, as 0xRRGGBB from the top left.</summary>
        private static (int Width, int Height, Func<int, int, int> Pixel) ReadBmp(string path)
        {
            byte[] bmp = File.ReadAllBytes(path);
            // Width and height sit at offsets 18 and 22 of the header, and rows are padded to four
            // bytes: width 33 gives 99 bytes, padded to 100.
            int width = BitConverter.ToInt32(bmp, 18), height = BitConverter.ToInt32(bmp, 22), row = (width * 3 + 3) & ~3;
            return (width, height, (x, y) =>
            {
                // Pixel data starts at 54 for a 24-bit image without a palette, and rows are
                // stored bottom up, so y 0 reads the last stored row.
                int at = 54 + (height - 1 - y) * row + x * 3;
                // Bytes are stored blue, green, red, so they are reassembled in reverse to get
                // 0xRRGGBB.
                return bmp[at + 2] << 16 | bmp[at + 1] << 8 | bmp[at];
            });
        }

        [Fact]
        public void OpensAndClosesEveryFamily()
        {
            foreach (string family in All)
            {
                Open(family);
                Assert.Equal(0, Call(family, "UnInitialDevice"));
                // A second close is rejected with -1, and so is the packet count once the device
                // is closed.
                Assert.Equal(-1, Call(family, "UnInitialDevice"));
                Assert.Equal(-1, Call(family, "GetTotalPacketsNumber"));
            }
        }

        [Fact]
        public void InitialDeviceReportsNoPadWithoutPadTxt()
        {
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            // Without pad.txt, InitialDevice returns 0 for each family.
            Assert.All(All, family => Assert.Equal(0, InitialDevice(family)));
        }

        [Fact]
        public void CanvasAndPenSettingsShowInTheImage()
        {
            foreach (string family in All)
            {
                Open(family);
                // Zero width, a colour component of 256 and pen width 0 are each rejected with -1
                // before the valid settings are applied.
                Assert.Equal(-1, Call(family, "SetCanvasSize", 0, 0, 0, 50));
                Assert.Equal(-1, Call(family, "SetPenColor", 256, 0, 0));
                Assert.Equal(-1, Call(family, "SetPenWidth", 0));
                // Red 200 is what the pixel checks later expect as 0xC80000.
                Assert.Equal(0, Call(family, "SetPenColor", 200, 0, 0));
                Assert.Equal(0, Call(family, "SetPenWidth", 3));
                // From the expected size, 5 is the left and right margin and 4 the top and bottom
                // one.
                Assert.Equal(0, Call(family, "SetSaveCenterImageClip", 1, 5, 4));
                // PPMouse is never given SetPenStyle here, and its image is expected to draw the
                // half-pressure bar at the full width of 3.
                bool pressurePen = family != "PPMouse";
                if (pressurePen)
                {
                    Assert.Equal(0, Call(family, "SetPenStyle", 1));
                }

                // Packets are drained first so the strokes are in the drawing when it is saved.
                ReadAll(family);
                Assert.Equal(0, Call(family, "SaveDrawingImage", 0, new StringBuilder("clip.bmp"), 0));

                // The L at width 3 spans x 9 to 31 and y 9 to 41; with the margins the image starts at (4, 5).
                var (width, height, pixel) = ReadBmp("clip.bmp");
                // Width is the L's 23 columns plus 2 x 5, and height its 33 rows plus 2 x 4, so
                // the origin is (9 - 5, 9 - 4).
                Assert.Equal((33, 41), (width, height));
                Assert.Equal(0xC80000, pixel(10 - 4, 25 - 5));
                Assert.Equal(0xC80000, pixel(25 - 4, 20 - 5));
                // Row 21 is the edge of the bar at y 20: with pen style 1 the half-pressure bar is
                // thinner and leaves it white, while PPMouse's width-3 bar covers rows 19 to 21.
                Assert.Equal(pressurePen ? 0xFFFFFF : 0xC80000, pixel(25 - 4, 21 - 5));
                Assert.Equal(0xFFFFFF, pixel(20 - 4, 30 - 5));
            }
        }

        [Fact]
        public void CapturesThePenPackets()
        {
            foreach (string family in All)
            {
                Open(family);
                List<tagPACKETS> packets = ReadAll(family);
                // Five packets, one per stroke line; the button lines give none.
                Assert.Equal(5, packets.Count);
                // The last stroke line, with its end flag 1 read as true.
                Assert.Equal((1, 30, 20, 512, true), (packets[4].btn, packets[4].X, packets[4].Y, packets[4].Press, packets[4].bStrokeEnd));
                Assert.False(packets[3].bStrokeEnd);
                Assert.Equal(5, Call(family, "GetTotalPacketsNumber"));
                // Clear empties the packet queue, so the count drops to 0.
                Assert.Equal(0, Call(family, "Clear"));
                Assert.Equal(0, Call(family, "GetTotalPacketsNumber"));
            }
        }

        [Fact]
        public void SavesTheSignatureAsABmp()
        {
            foreach (string family in All)
            {
                Open(family);
                ReadAll(family);
                // Format 1 with a .png name returns -1 for each family; format 0 writes the BMP.
                Assert.Equal(-1, Call(family, "SaveDrawingImage", 1, new StringBuilder("signature.png"), 96));
                Assert.Equal(0, Call(family, "SaveDrawingImage", 0, new StringBuilder("signature.bmp"), 96));
                var (width, height, pixel) = ReadBmp("signature.bmp");
                Assert.Equal((60, 50), (width, height));
                // Offset 38 is the horizontal pixels per metre; 96 dpi / 0.0254 is about 3779.5,
                // stored as 3780.
                Assert.Equal(3780, BitConverter.ToInt32(File.ReadAllBytes("signature.bmp"), 38));
                // No pen colour is set in this test, so stroke pixels are black.
                Assert.Equal(0, pixel(10, 25));
                Assert.Equal(0, pixel(25, 20));
                Assert.Equal(0xFFFFFF, pixel(20, 30));
            }
        }

        [Fact]
        public void EncodesTheSignatureAsBase64()
        {
            foreach (string family in All)
            {
                Open(family);
                ReadAll(family);
                // The result is a native ANSI string that is copied out and then handed back to
                // PacketsBase64EncodeFree.
                var text = (IntPtr)Call(family, "PacketsBase64Encode", 0);
                string encoded = Marshal.PtrToStringAnsi(text);
                Call(family, "PacketsBase64EncodeFree", text);
                // The encoding holds exactly the stroke lines, with no button or key lines.
                Assert.Equal(Strokes, Encoding.ASCII.GetString(Convert.FromBase64String(encoded)));
            }
        }

        [Fact]
        public void DecodesBase64IntoAnImageAndPoints()
        {
            string encoded = Convert.ToBase64String(Encoding.ASCII.GetBytes(Strokes));
            foreach (string family in All)
            {
                // This pad.txt has only the pressure range, so points and image come only from the
                // decoded text.
                Open(family, "pressure 0 1024\n");
                // Text that is not Base64 is rejected with -1.
                Assert.Equal(-1, Call(family, "Base64Decode", 0, new StringBuilder("not Base64!"), new StringBuilder("bad.bmp")));
                Assert.Equal(0, Call(family, "Base64Decode", 0, new StringBuilder(encoded), new StringBuilder("decoded.bmp")));
                var (width, _, pixel) = ReadBmp("decoded.bmp");
                Assert.Equal(60, width);
                Assert.Equal(0, pixel(10, 25));
                // Index 4 is the last stroke line, at (30, 20) with pressure 512; a vendor query
                // per point is rejected with -1.
                Assert.Equal(5, Call(family, "GetTotalDecodePacketsNumber"));
                Assert.Equal(30, Call(family, "GetDecodePacketsData", 4, HW_GET_AXIS_X));
                Assert.Equal(20, Call(family, "GetDecodePacketsData", 4, HW_GET_AXIS_Y));
                Assert.Equal(512, Call(family, "GetDecodePacketsData", 4, HW_GET_PRESSURE));
                Assert.Equal(-1, Call(family, "GetDecodePacketsData", 4, HW_GET_VENDOR));
                // Index 3 gives the fourth line's time, returned as a native string that must be
                // freed.
                var time = (IntPtr)Call(family, "GetInkPointTime", 3);
                Assert.Equal("t3", Marshal.PtrToStringAnsi(time));
                Call(family, "FreeInkPointTime", time);
                // Index 5 is past the last of the five points, so a null pointer comes back.
                Assert.Equal(0, Call(family, "GetInkPointTime", 5));
            }
        }

        [Fact]
        public void ReadsTheDeviceInformation()
        {
            // PPL10B and PPMouse are left out of the device-information calls.
            foreach (string family in new[] { "PPL398", "PPL500", "PPNature" })
            {
                Open(family);
                // The second slot is the out value, matching "status 3" in pad.txt.
                object[] status = { HW_GET_STATUS, IntPtr.Zero };
                Assert.Equal(0, Call(family, "getDeviceInfo", status));
                Assert.Equal((IntPtr)3, status[1]);
                object[] axis = { HW_GET_AXIS_X, new tagPPAXIS() };
                Assert.Equal(0, Call(family, "getDeviceInfoPPAXIS", axis));
                // axMax comes from the "x 0 9999" line.
                Assert.Equal(9999, ((tagPPAXIS)axis[1]).axMax);
                var vendor = new StringBuilder(64);
                Assert.Equal(0, Call(family, "getDeviceInfoString", HW_GET_VENDOR, vendor));
                Assert.Equal("Vendor Co", vendor.ToString());
                // pad.txt has no product line, so the product query returns -1.
                Assert.Equal(-1, Call(family, "getDeviceInfoString", HW_GET_PRODUCT, vendor));
            }
        }

        [Fact]
        public void ReadsTheIdsAndShowsTheVersion()
        {
            foreach (string family in Pads)
            {
                Open(family);
                var padId = new StringBuilder(PPL398_SIGN_API_ID_BUFFER_LENGTH);
                var version = new StringBuilder(PPL398_SIGN_API_ID_BUFFER_LENGTH);
                Assert.Equal(0, Call(family, "GetHWPadID", padId));
                Assert.Equal(0, Call(family, "GetHWVersionID", version));
                Assert.Equal(("PAD0000001", "V1.2.3"), (padId.ToString(), version.ToString()));
                // Buffer, its capacity and the out length; 0u because the out parameter is not
                // converted.
                object[] pen = { new StringBuilder(32), 32, 0u };
                Assert.Equal(0, Call(family, "GetHWPenID", pen));
                Assert.Equal(("PEN-42", 6u), (pen[0].ToString(), pen[2]));
                // A capacity of just the ID's six characters is rejected, yet the needed length 6
                // is still reported.
                object[] tooSmall = { new StringBuilder(6), 6, 0u };
                Assert.Equal(-1, Call(family, "GetHWPenID", tooSmall));
                Assert.Equal(6u, tooSmall[2]);
                // Displaying writes the version to screen.txt and hiding empties it.
                Assert.Equal(0, Call(family, "DisplayHWVersion", 1));
                Assert.Equal("V1.2.3", File.ReadAllText("screen.txt"));
                Assert.Equal(0, Call(family, "DisplayHWVersion", 0));
                Assert.Equal(string.Empty, File.ReadAllText("screen.txt"));
            }
        }

        [Fact]
        public void CalibratesThePad()
        {
            foreach (string family in Pads)
            {
                Open(family);
                // Ending calibration before it has begun returns -1.
                Assert.Equal(-1, Call(family, "EndCalibrate", true));
                object[] report = { new tagPACKETS() };
                // One packet is read before calibration begins, so only the remaining lines land
                // in calibration.txt.
                Call(family, "getPackets", report);
                Assert.Equal(0, Call(family, "BeginCalibrate"));
                ReadAll(family);
                Assert.Equal(0, Call(family, "EndCalibrate", true));
                // The expected text is Strokes without its first line, the packet read above.
                Assert.Equal(Strokes.Substring(Strokes.IndexOf('\n') + 1), File.ReadAllText("calibration.txt"));
            }
        }

        [Fact]
        public void SwitchesTheLed()
        {
            foreach (string family in Pads)
            {
                Open(family);
                Assert.Equal(0, Call(family, "OpenLed"));
                Assert.Equal("on", File.ReadAllText("led.txt"));
                Assert.Equal(0, Call(family, "CloseLed"));
                Assert.Equal("off", File.ReadAllText("led.txt"));
            }
        }

        [Fact]
        public void KeepsDataAndAnImageOnThePad()
        {
            foreach (string family in Pads)
            {
                Open(family);
                File.WriteAllText("cert.pem", "certificate");
                // Saved into slot 2 and read back as a path to a file with the same contents;
                // after ClearDeviceData the same read fails.
                Assert.Equal(0, Call(family, "SaveDeviceData", new StringBuilder("cert.pem"), 2));
                var path = new StringBuilder(1024);
                Assert.Equal(0, Call(family, "ReadDeviceData", path, 2));
                Assert.Equal("certificate", File.ReadAllText(path.ToString()));
                Assert.Equal(0, Call(family, "ClearDeviceData", 2));
                Assert.Equal(-1, Call(family, "ReadDeviceData", path, 2));
                Assert.Equal(0, Call(family, "SaveDeviceImage", new StringBuilder("cert.pem")));
                Assert.Equal("certificate", File.ReadAllText("image"));
            }
        }

        [Fact]
        public void CallsTheStatusCallbackForEachButton()
        {
            foreach (string family in Pads)
            {
                Open(family);
                var buttons = new List<int>();
                // The button lines, 7 before the strokes and 2 after, are reported in that order
                // as packets are read.
                status = buttons.Add;
                Assert.Equal(0, Call(family, "SignatureStatusCallback", status));
                ReadAll(family);
                Assert.Equal(new[] { 7, 2 }, buttons);
            }
        }

        [Fact]
        public void ShowsTheAboutBoxOfEveryFamily()
        {
            // Only checks that the about box of each family returns without throwing.
            PPL10B_AboutBox();
            PPL398_AboutBox();
            PPL500_AboutBox();
            PPMouse_AboutBox();
            PPNature_AboutBox();
        }
    }
}
