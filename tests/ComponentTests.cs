/*
 * Tests brirevan_twain through its public members: scanning with the stubbed TWAIN and WIA
 * classes, an ASP.NET form post against a local HttpListener, saving Base64 bytes, RTF to HTML,
 * and merging and resizing images. The scanner tests pick their scanners through the process-wide
 * TWAIN_SOURCES variable that the Twain32 stub's OpenDSM reads, so the assembly attribute turns
 * off parallel runs.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using WIA;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SOLVEDOR.Tests
{
    public class ScannerTests
    {
        /// <summary>
        /// The variable is set before construction because devices is already filled when the
        /// constructor returns; null deletes it, so OpenDSM throws.
        /// </summary>
        static brirevan_twain Create(string sources)
        {
            Environment.SetEnvironmentVariable("TWAIN_SOURCES", sources);
            return new brirevan_twain { wiaOrTwain = "twain" };
        }

        [Fact]
        public void CreatingTheComponentListsTheScanners()
        {
            // Each name is followed by ';', so two scanners give "Canon A;Epson B;", and a missing
            // variable gives text starting "Hata-001: " instead of an exception.
            Assert.Equal("Canon A;Epson B;", Create("Canon A;Epson B").devices);
            Assert.StartsWith("Hata-001: ", Create(null).devices);
        }

        [Fact]
        public void SelectSourceOpensOnlyAKnownTwainScanner()
        {
            brirevan_twain scan = Create("Canon A;Epson B");
            // An unknown name gives an error text and a listed name gives "0"; once wiaOrTwain is
            // "wia", the same name answers with text starting "Hata: Wia ".
            Assert.Equal("Hata: Belirtilen tarayıcı bulunamadı.", scan.selectSource("Nikon C"));
            Assert.Equal("0", scan.selectSource("Epson B"));
            scan.wiaOrTwain = "wia";
            Assert.StartsWith("Hata: Wia ", scan.selectSource("Epson B"));
        }

        [Fact]
        public void CheckDataSourceTellsWhetherAScannerIsOpenUntilCloseDSM()
        {
            brirevan_twain scan = Create("Epson B");
            // The answers are bool texts: "False" before selectSource, "True" after it, and
            // "False" again once closeDSM has answered "0".
            Assert.Equal("False", scan.checkDataSource());
            scan.selectSource("Epson B");
            Assert.Equal("True", scan.checkDataSource());
            Assert.Equal("0", scan.closeDSM());
            Assert.Equal("False", scan.checkDataSource());
        }

        [Fact]
        public void SetPropTakesOnlyAKnownPixelType()
        {
            brirevan_twain scan = Create("Epson B");
            // A leading digit comes first, then "Hata: " and the exception's text: 8 with no
            // source open (the stub's CheckOpen), and 9 for "Sepia", which TwPixelType lacks.
            Assert.Equal("8Hata: No data source is open.", scan.setProp("300", "RGB"));
            scan.selectSource("Epson B");
            Assert.Equal("0", scan.setProp("300", "RGB"));
            Assert.Equal("Epson B;", scan.devices);
            Assert.StartsWith("9Hata: ", scan.setProp("300", "Sepia"));
        }

        [Fact]
        public void AScanEndsWithItsPagesOrAnError()
        {
            brirevan_twain scan = Create("Epson B");
            // Acquire runs on the component's own _twain32, and its AcquireCompleted sets sonuc:
            // with no open source the stub keeps no image, so sonuc is an error, while one blank
            // page gives "0".
            scan._twain32.Acquire();
            Assert.Equal("Hata: Taranan resim bulunamadı.", scan.sonuc);
            scan.selectSource("Epson B");
            scan._twain32.Acquire();
            Assert.Equal("0", scan.sonuc);
        }

        // WIA's property ids: document handling capabilities 3086, document handling select 3088, pages 3096.
        static Device WiaScanner(int capabilities)
        {
            // The stub Device holds just these three properties, and select and pages start at 2
            // and 0.
            Device device = new Device();
            device.Properties.Add(new Property(3086, capabilities));
            device.Properties.Add(new Property(3088, 2));
            device.Properties.Add(new Property(3096, 0));
            return device;
        }

        [Fact]
        public void TheFeederIsSelectedOnlyWhereTheScannerHasOne()
        {
            // Traced: with capabilities 3 the feeder call sets select to 1 and pages to 1, while
            // with 2 nothing changes and they stay 2 and 0.
            Device feeder = WiaScanner(3), flatbed = WiaScanner(2);
            brirevan_twain.SelectDeviceDocumentHandling(feeder, brirevan_twain.DeviceDocumentHandling.Feeder);
            brirevan_twain.SelectDeviceDocumentHandling(flatbed, brirevan_twain.DeviceDocumentHandling.Feeder);
            Assert.Equal(new object[] { 1, 1 }, new[] { brirevan_twain.GetDeviceProperty(feeder, 3088), brirevan_twain.GetDeviceProperty(feeder, 3096) });
            Assert.Equal(new object[] { 2, 0 }, new[] { brirevan_twain.GetDeviceProperty(flatbed, 3088), brirevan_twain.GetDeviceProperty(flatbed, 3096) });
        }
    }

    public class DocumentTests
    {
        [Fact]
        public void OpenAspUrlPostsTheFormWithItsHiddenFields()
        {
            // Binding port 0 lets the system pick a free port, and stopping at once frees it for
            // the HttpListener.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            brirevan_twain scan = new brirevan_twain();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                // Exactly two requests are served: the GET, whose hidden fields OpenASPURL must
                // read, then the POST, whose form the page echoes.
                Task.Run(() => { Serve(listener.GetContext()); Serve(listener.GetContext()); });
                // The answer is the text of the ContentPlaceHolder1_sonuc cell: the three hidden
                // values carried over, btnAra as __EVENTTARGET, then each field value in order.
                Assert.Equal("vs1|ev2|tsm3|btnAra|123|Ali Veli|2024",
                    scan.OpenASPURL(url + "Belge.aspx", "btnAra", "tc", "123", "ad", "Ali Veli", "yil", "2024"));
            }
            // The listener is disposed by now, so the request fails, yet OpenASPURL still returns
            // non-empty text rather than throwing.
            Assert.NotEmpty(scan.OpenASPURL(url + "Belge.aspx", "btnAra", "tc", "123", "ad", "Ali Veli", "yil", "2024"));
        }

        static void Serve(HttpListenerContext context)
        {
            string page = "<form>\n<input type=\"hidden\" name=\"__VIEWSTATE\" id=\"__VIEWSTATE\" value=\"vs1\" />\n"
                + "<input type=\"hidden\" name=\"__EVENTVALIDATION\" id=\"__EVENTVALIDATION\" value=\"ev2\" />\n"
                + "<input type=\"hidden\" name=\"RadScriptManager1_TSM\" id=\"RadScriptManager1_TSM\" value=\"tsm3\" />\n</form>";
            if (context.Request.HttpMethod == "POST")
            {
                NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                page = "<table><tr><td id=\"ContentPlaceHolder1_sonuc\">" + string.Join("|", form["__VIEWSTATE"], form["__EVENTVALIDATION"],
                    form["RadScriptManager1_TSM"], form["__EVENTTARGET"], form["tc"], form["ad"], form["yil"]) + "</td></tr></table>";
            }
            byte[] body = Encoding.UTF8.GetBytes(page);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        [Fact]
        public void GetFileFromByteSavesTheDecodedBytes()
        {
            string workFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string currentFolder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = workFolder;
            try
            {
                // On Windows this is that drive folder, but elsewhere the backslashed name is
                // relative and lands inside the temporary working folder.
                string folder = Directory.CreateDirectory(Path.GetFullPath(@"c:\brirevan\baro9\")).FullName;
                brirevan_twain scan = new brirevan_twain();
                // The saved file is opened next, which throws where the system has no program for it (Mono).
                Record.Exception(() => scan.getFileFromByte(Convert.ToBase64String(new byte[] { 37, 80, 68, 70, 0, 255 }), "dilekce", "pdf"));
                // The bytes come back unchanged, including 0 and 255, and input that is not Base64
                // answers "1".
                Assert.Equal(new byte[] { 37, 80, 68, 70, 0, 255 }, File.ReadAllBytes(Path.Combine(folder, "dilekce.pdf")));
                Assert.Equal("1", scan.getFileFromByte("not base64!", "dilekce", "pdf"));
            }
            finally
            {
                Environment.CurrentDirectory = currentFolder;
                Directory.Delete(workFolder, true);
            }
        }

        [Fact]
        public void ConvertRtfToHtmlKeepsBoldText()
        {
            brirevan_twain scan = new brirevan_twain();
            // Bold RTF becomes <strong>, and text that is not RTF gives an answer starting "HATA :
            // ".
            Assert.Contains("<strong>kalin</strong> yazi", scan.ConvertRtfToHtml(@"{\rtf1\ansi {\b kalin} yazi}"));
            Assert.StartsWith("HATA : ", scan.ConvertRtfToHtml("RTF olmayan metin"));
        }
    }

    public class ImageTests
    {
        static Bitmap Filled(int width, int height, Color color)
        {
            Bitmap image = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(image))
                graphics.Clear(color);
            return image;
        }

        [Fact]
        public void MergeTwoImagesStacksTheFirstAboveTheSecond()
        {
            // Traced: the width is the larger one, 5, and the height is 2 + one transparent gap
            // row + 4 = 7, so the second image starts at row 3 and pixels right of the narrower
            // image stay transparent.
            Bitmap merged = brirevan_twain.MergeTwoImages(Filled(3, 2, Color.Red), Filled(5, 4, Color.Blue));
            Assert.Equal(new Size(5, 7), merged.Size);
            Assert.Equal(Color.Red.ToArgb(), merged.GetPixel(2, 1).ToArgb());
            Assert.Equal(0, merged.GetPixel(4, 0).A);
            Assert.Equal(0, merged.GetPixel(0, 2).A);
            Assert.Equal(Color.Blue.ToArgb(), merged.GetPixel(0, 3).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), merged.GetPixel(4, 6).ToArgb());
        }

        [Fact]
        public void ResizeImageGivesTheNewSize()
        {
            // Both sides follow the requested size, so a 10x10 square becomes 4x6 and no aspect
            // ratio is kept.
            Assert.Equal(new Size(4, 6), new brirevan_twain().resizeImage(Filled(10, 10, Color.Red), new Size(4, 6)).Size);
        }
    }
}
