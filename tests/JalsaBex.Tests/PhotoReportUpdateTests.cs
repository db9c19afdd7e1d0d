/*
 * Drives the app through a PhoneSession whose Do commands return a text dump of the resulting
 * screen, then checks both that text and the server's Store. The tests cover uploading and scaling
 * camera photos, the report web view and its login, and downloading an app update. SkiaSharp
 * helpers create JPEG pictures of a given size and describe stored bytes as format and pixel size.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JalsaBex.AppCode;
using MiteBex.Model;
using SkiaSharp;
using Xunit;

namespace JalsaBex.Tests
{
    /// <summary>
    /// Dispose deletes any APK a test offered, because the install directory is shared by all tests
    /// in the process.
    /// </summary>
    public class PhotoReportUpdateTests : IDisposable
    {
        private readonly PhoneSession s = new PhoneSession();
        /// <summary>
        /// Where the server serves the version 1.6 package from.
        /// </summary>
        private readonly string apk = Path.Combine(TestServer.InstallDir, "1.6", "Quaviza.Workshop.apk");

        public void Dispose()
        {
            s.Dispose();
            if (File.Exists(apk))
                File.Delete(apk);
        }

        /// <summary>
        /// Writes a solid JPEG at quality 90 into the session's data folder. The size in the file
        /// name keeps two pictures in one test apart.
        /// </summary>
        private string Picture(int width, int height)
        {
            var path = Path.Combine(s.Data, $"picture-{width}x{height}.jpg");
            using (var bitmap = new SKBitmap(width, height))
            using (var file = File.Create(path))
            {
                bitmap.Erase(SKColors.SteelBlue);
                bitmap.Encode(file, SKEncodedImageFormat.Jpeg, 90);
            }
            return path;
        }

        /// <summary>
        /// The camera command sets the picture the camera returns, and the click then takes and
        /// sends it. The screen after the click is returned.
        /// </summary>
        private string TakePhoto(string picture)
        {
            s.Do("camera " + picture);
            return s.Do("click #taskExecute_bottomBar_bt_createImage");
        }

        /// <summary>
        /// Copies the images to an array while holding the lock, so callers can inspect them after
        /// releasing it.
        /// </summary>
        private static TaskImage[] Images(int taskId)
        {
            lock (TestServer.Store)
                return TestServer.Store.Tasks.First(t => t.Task.Id == taskId).Images.ToArray();
        }

        /// <summary>
        /// Compares images by format and size, for example "Jpeg 2000x1500", since scaling
        /// re-encodes the bytes.
        /// </summary>
        private static string Jpeg(byte[] data)
        {
            using (var codec = SKCodec.Create(new MemoryStream(data)))
                return $"{codec.EncodedFormat} {codec.Info.Width}x{codec.Info.Height}";
        }

        /// <summary>
        /// Photos the app left in its pictures folder. A successful upload leaves none.
        /// </summary>
        private string[] PicturesLeft() => Directory.GetFiles(Path.Combine(s.Data, "sdcard", "Pictures", "QuavizaWorkshop"));

        [Fact]
        public void Photo_FromCamera_IsUploadedScaledTo2000px_PreviewShowsAQuarter_FileDeleted()
        {
            s.ExecuteTask(101);

            // The longer side, 4000, exceeds 2000, so the factor is 0.5 and the upload is
            // 2000x1500. The preview at 1000x750 is half of each side.
            var screen = TakePhoto(Picture(4000, 3000));

            Assert.Contains("Toast: Billedet er gemt", screen);
            Assert.Contains("ImageView #taskExecute_imageDisplay_bt_imageToDisplay bitmap 1000x750", screen);
            var image = Images(101).Single();
            Assert.Equal("Jpeg 2000x1500", Jpeg(image.BitmapData));
            Assert.Equal((101, 501, 1), (image.TaskId, image.JobId, image.EmployeeId));
            Assert.Matches(@"^Workshop_[0-9a-f-]{36}\.jpg$", image.Name);
            Assert.Empty(PicturesLeft());
        }

        [Fact]
        public void Photo_WithoutPicture_CameraIsCancelled_AndNothingIsSent()
        {
            s.ExecuteTask(101);

            // No camera command was given, so the camera returns no picture.
            var screen = s.Do("click #taskExecute_bottomBar_bt_createImage");

            Assert.StartsWith("== TaskExecuteActivity ==", screen);
            Assert.DoesNotContain("Toast:", screen);
            Assert.Empty(Images(101));
        }

        [Fact]
        public void Photo_LongerSideAbove2000_IsScaledKeepingAspect_SmallerIsSentUnscaled()
        {
            s.ExecuteTask(101);

            // 3000x4000 scales by 2000/4000 to 1500x2000. 640x480 is already within 2000 and is
            // sent as is, and images are stored in upload order.
            TakePhoto(Picture(3000, 4000));
            TakePhoto(Picture(640, 480));

            Assert.Equal(new[] { "Jpeg 1500x2000", "Jpeg 640x480" }, Images(101).Select(i => Jpeg(i.BitmapData)));
        }

        [Fact]
        public void Photo_FailedUpload_ToastsAndKeepsTheFile()
        {
            s.ExecuteTask(101);
            lock (TestServer.Store)
                TestServer.Store.Tasks.First(t => t.Task.Id == 101).Images = null;    // the server fails while storing it (500)

            var screen = TakePhoto(Picture(640, 480));

            Assert.Contains("Toast: Billedet kunne ikke gemmes", screen);
            Assert.DoesNotContain("bitmap", screen);
            // The kept file still decodes as the 640x480 JPEG that was taken.
            Assert.Equal("Jpeg 640x480", Jpeg(File.ReadAllBytes(PicturesLeft().Single())));
        }

        /// <summary>
        /// The button is looked up by its label, because its bracketed number on the screen is not
        /// fixed.
        /// </summary>
        private string OpenReport(string password = "anna123")
        {
            s.ExecuteTask(106, password);
            var button = Regex.Match(s.Screen, @"\[(\d+)\] Button ""Fugtrapport""").Groups[1].Value;
            return s.Do($"click [{button}]");
        }

        [Fact]
        public void Report_ShowsTheReportPageForTheEmployee_BackClosesItAndClearsTheReportId()
        {
            var screen = OpenReport();

            Assert.StartsWith("== ReportActivity ==", screen);
            Assert.Contains("WebView #webViewReport \"Fugtrapport\n    Rapport 702 (skabelon 3)\n    Opgave 106: Fugtmåling\n", screen);
            Assert.Contains("Medarbejder: Anna Jensen\"", screen);
            Assert.StartsWith("== TaskExecuteActivity ==", s.Do("back"));
            // Going back resets the report id to 0.
            Assert.Equal(0, DataManager.ReportId);
        }

        [Fact]
        public void Report_PasswordWithCharactersReservedInUrls_LogsIn()
        {
            // '&', space, '+' and '#' all carry meaning in URLs, so the password only works if the
            // app encodes it.
            lock (TestServer.Store)
                TestServer.Store.Employees.First(e => e.Username == "anna").Password = "a&b c+d#1";

            Assert.Contains("WebView #webViewReport \"Fugtrapport\n", OpenReport("a&b c+d#1"));
        }

        [Fact]
        public void Report_WithLoginTheReportSiteRefuses_ShowsItsRefusalPage()
        {
            // The task is opened with the valid password. The server then changes it, so the
            // report login fails afterwards.
            s.ExecuteTask(106);
            lock (TestServer.Store)
                TestServer.Store.Employees.First(e => e.Username == "anna").Password = "changed";

            var button = Regex.Match(s.Screen, @"\[(\d+)\] Button ""Fugtrapport""").Groups[1].Value;
            var screen = s.Do($"click [{button}]");

            Assert.Contains("WebView #webViewReport \"401 Adgang nægtet\n    Ukendt bruger eller rapport.\"", screen);
        }

        /// <summary>
        /// Seed 6 makes the bytes repeatable, and the download is compared byte for byte with this
        /// file.
        /// </summary>
        private void OfferVersion16(int size)
        {
            lock (TestServer.Store)
                TestServer.Store.AppVersion = "1.6";
            Directory.CreateDirectory(Path.GetDirectoryName(apk));
            var bytes = new byte[size];
            new Random(6).NextBytes(bytes);
            File.WriteAllBytes(apk, bytes);
        }

        [Fact]
        public void Update_DownloadsWithProgress_SavesUnderExternalStorage_OpensInstaller_CancelGoesToLogin()
        {
            OfferVersion16(200000);
            // With 1.6 offered, the app opens on the update screen instead of login.
            Assert.StartsWith("== UpdateAppActivity ==", s.Start());

            var screen = s.Do("click #btnDownload");

            var saved = Path.Combine(s.Data, "sdcard", "Quaviza", "1.6", "Quaviza.Workshop.apk");
            Assert.Equal($"== PackageInstaller ==\n[1] TextView \"{saved}\n    200000 bytes\"\n", screen);
            Assert.Equal(File.ReadAllBytes(apk), File.ReadAllBytes(saved));
            // Back from the installer, the progress bar shows the download as complete.
            Assert.Contains("ProgressBar #progressBar1 progress 10000/10000", s.Do("back"));
            Assert.StartsWith("== LoginActivity ==", s.Do("click #btnCancel"));
        }

        [Fact]
        public void Update_FileMissingOrServerUnreachable_ShowsTheErrorOnTheScreen()
        {
            lock (TestServer.Store)
                TestServer.Store.AppVersion = "1.6";
            s.Start();

            // Version 1.6 is offered, but no package file exists, so the server answers 404.
            var screen = s.Do("click #btnDownload");    // no file for 1.6 on the server

            Assert.StartsWith("== UpdateAppActivity ==", screen);
            Assert.Contains("#result \"System.Net.Http.HttpRequestException: Response status code does not indicate success: 404", screen);
            // A failed download leaves no version folder behind.
            Assert.False(Directory.Exists(Path.Combine(s.Data, "sdcard", "Quaviza", "1.6")));

            // This time the file exists, but the server is stopped, so the connection is refused
            // and progress stays at 0/100.
            OfferVersion16(10);
            TestServer.Stop();

            screen = s.Do("click #btnDownload");

            Assert.StartsWith("== UpdateAppActivity ==", screen);
            Assert.Contains("#result \"System.Net.Http.HttpRequestException: Connection refused", screen);
            Assert.Contains("ProgressBar #progressBar1 progress 0/100", screen);
        }

    }
}
