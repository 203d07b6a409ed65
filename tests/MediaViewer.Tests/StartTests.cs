/*
 * Tests for the startup steps: reading userconfig.xml into UserConfig, reading the settings file
 * through MediaSettings.Initialize, and SingleInstance stopping a second launch. Each config test
 * writes the file at the path the code reads, runs the load, then deletes the file in a finally so
 * the next test starts without it. The UserConfig tests share UserConfig.Instance, so one load can
 * leave values behind for the next. The single-instance test starts each claim on its own thread
 * and joins it, which fixes the order of the calls.
 */
using System.IO;
using System.Threading;
using MediaViewer;
using Xunit;

namespace MediaViewer.Tests
{
    /// <summary>
    /// The start reads userconfig.xml beside the exe, as PQMain.Main does.
    /// </summary>
    public class UserConfigTests
    {
        private const string ValidConfig =
            "<UserConfig><EnableStartAnimation>false</EnableStartAnimation>" +
            "<IsMediaViewOnly>true</IsMediaViewOnly><ShowPQLogo>false</ShowPQLogo></UserConfig>";

        private static void LoadFile(string text)
        {
            File.WriteAllText(UserConfig.USERCONFIG_PATH, text);
            try
            {
                UserConfig.Instance.LoadConfig();
            }
            finally
            {
                File.Delete(UserConfig.USERCONFIG_PATH);
            }
        }

        [Fact]
        public void ValidFileBecomesTheSharedInstance()
        {
            LoadFile(ValidConfig);

            Assert.False(UserConfig.Instance.EnableStartAnimation);
            Assert.True(UserConfig.Instance.IsMediaViewOnly);
            Assert.False(UserConfig.Instance.ShowPQLogo);
        }

        /// <summary>
        /// Both inputs must leave the defaults: the first is cut off before its closing tag, and
        /// the second would set IsMediaViewOnly to true only if its entity were expanded.
        /// </summary>
        [Theory]
        [InlineData("<UserConfig><IsMediaViewOnly>true</IsMediaViewOnly>")]
        [InlineData("<!DOCTYPE UserConfig [<!ENTITY on \"true\">]><UserConfig><IsMediaViewOnly>&on;</IsMediaViewOnly></UserConfig>")]
        public void MalformedFileOrOneWithADtdLeavesTheDefaults(string text)
        {
            // A valid load runs first, so the asserts below pass only if the bad file resets every
            // value rather than keeping the earlier ones.
            LoadFile(ValidConfig);

            LoadFile(text);

            Assert.True(UserConfig.Instance.EnableStartAnimation);
            Assert.False(UserConfig.Instance.IsMediaViewOnly);
            Assert.True(UserConfig.Instance.ShowPQLogo);
        }
    }

    /// <summary>
    /// The settings file beside the exe, read by MediaSettings.Initialize as PQMain.Main does.
    /// </summary>
    public class MediaSettingsTests
    {
        private static Config Initialize(string text)
        {
            // Deleting first means the null case really runs with no file on disk.
            File.Delete(MediaSettings.SETTINGS_PATH);
            if (text != null)
                File.WriteAllText(MediaSettings.SETTINGS_PATH, text);
            try
            {
                // Initialize takes a fresh MediaSettings, and its result is read back from the
                // static ConfigInstance.
                MediaSettings.Initialize(new MediaSettings());
                return MediaSettings.ConfigInstance;
            }
            finally
            {
                File.Delete(MediaSettings.SETTINGS_PATH);
            }
        }

        [Fact]
        public void FileIsReadAndChecked()
        {
            Config config = Initialize(
                "<Config><MaxCachedBigPhoto>-1</MaxCachedBigPhoto><MaxCachedSmallPhoto>0</MaxCachedSmallPhoto>" +
                "<ThumbnailWidth>200</ThumbnailWidth><PhotoFormatSupportedList />" +
                "<VideoFormatSupportedList><VideoFormat>.MKV</VideoFormat></VideoFormatSupportedList></Config>");

            // -1 is expected to fall back to the default while 0 below is kept, an empty photo
            // list still gives the default formats, and a non-empty video list replaces the
            // defaults.
            Assert.Equal(Config.DEFAULT_MAX_BIGPHOTO_COUNT, config.MaxCachedBigPhoto);
            Assert.Equal(0, config.MaxCachedSmallPhoto);
            Assert.Equal(200, config.ThumbnailWidth);
            Assert.Contains(".JPG", config.PhotoFormatSupported);
            Assert.Contains(".PNG", config.PhotoFormatSupported);
            Assert.Equal(new[] { ".MKV" }, config.VideoFormatSupported);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("<Config><MaxCachedBigPhoto>3</MaxCachedBigPhoto>")]
        public void WithoutAReadableFileAllIsDefault(string text)
        {
            Config config = Initialize(text);

            Assert.Equal(Config.DEFAULT_MAX_BIGPHOTO_COUNT, config.MaxCachedBigPhoto);
            Assert.Equal(Config.DEFAULT_MAX_THUMBNAIL_COUNT, config.MaxCachedSmallPhoto);
            Assert.Equal(Config.DEFAULT_THUMBNAIL_WIDTH, config.ThumbnailWidth);
            Assert.Equal(Config.DEFAULT_THUMBNAIL_HEIGHT, config.ThumbnailHeight);
            Assert.Contains(".JPG", config.PhotoFormatSupported);
            Assert.Contains(".MP4", config.VideoFormatSupported);
        }

        [Fact]
        public void ListEmptiedByALimitOfZeroStillTakesANewPath()
        {
            Config config = Initialize(null);
            // With a limit of zero the list keeps nothing, yet the added path is still expected as
            // its only entry.
            config.NumberOfRecentFiles = 0;

            config.AddRecentDirectoryPath("Photos");

            Assert.Equal(new[] { "Photos" }, config.RecentDirectoryPaths);
        }
    }

    /// <summary>
    /// A second launch returns at SingleInstance while the first still runs.
    /// </summary>
    public class SingleInstanceTests
    {
        /// <summary>
        /// The result is read only after Join, so it holds the value the other thread set.
        /// </summary>
        private static bool OnThread(System.Func<bool> action)
        {
            bool result = false;
            Thread thread = new Thread(() => result = action());
            thread.Start();
            thread.Join();
            return result;
        }

        [Fact]
        public void SecondInstanceIsStoppedUntilTheFirstCleansUp()
        {
            // Each flag starts at the opposite of its expected value, so an assert passes only if
            // the call really set it.
            bool first = false;
            bool second = true;
            Thread holder = new Thread(() =>
            {
                first = SingleInstance.InitializeAsFirstInstance();
                // This claim comes from another thread while the first claim is still held, so it
                // is expected to fail.
                second = OnThread(SingleInstance.InitializeAsFirstInstance);
                SingleInstance.Cleanup();
            });
            holder.Start();
            holder.Join();
            // This runs after the holder cleaned up and ended, so a new claim is expected to
            // succeed, and it is cleaned up in turn.
            bool afterCleanup = OnThread(() =>
            {
                bool isFirst = SingleInstance.InitializeAsFirstInstance();
                SingleInstance.Cleanup();
                return isFirst;
            });

            Assert.True(first);
            Assert.False(second);
            Assert.True(afterCleanup);
        }
    }
}
