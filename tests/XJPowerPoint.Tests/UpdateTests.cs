/*
 * Checks Utils.hasNewVersion and getUpgradePacket against the server's version 2.0.0 by writing
 * the installed version into Setting. The constructor keeps K_VERSION and Dispose writes it back.
 * Both clear Utils' private static updateData, so each test asks the server again.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace XJPowerPoint.Tests
{
    /// <summary>
    /// The update check behind the About button's picture and the install question.
    /// </summary>
    [Collection("AddIn")]
    public class UpdateTests : IDisposable
    {
        private readonly AddInFixture f;
        private readonly string installed;

        public UpdateTests(AddInFixture fixture)
        {
            f = fixture;
            installed = Setting.Read("K_VERSION");
            forgetAnswer();
        }

        public void Dispose()
        {
            Setting.Write("K_VERSION", installed);
            forgetAnswer();
        }

        private static void forgetAnswer()
        {
            typeof(Utils).GetField("updateData", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        [Fact]
        public void NewerVersionOnServerDownloadsItsPacket()
        {
            Setting.Write("K_VERSION", "1.0.0");
            // The MD5 setting is emptied, and after the download it must equal the packet's hash.
            Setting.Write("K_VERSION_NEW_MD5", "");

            Assert.True(Utils.hasNewVersion());

            string packet = Utils.getUpgradePacket();
            Assert.StartsWith(IProduct.instance().appDir(), packet);
            Assert.Equal(File.ReadAllBytes(Path.Combine(AddInFixture.BinDir, "setup-2.0.0.msi")), File.ReadAllBytes(packet));
            Assert.Equal(Setting.Read("K_VERSION_NEW_MD5"), Utils.getMD5Hash(packet));

            // Once the installed version is 2.0.0, no update is reported.
            Setting.Write("K_VERSION", "2.0.0");
            Assert.False(Utils.hasNewVersion());
        }

        [Fact]
        public void UnreachableServerMeansNoUpdate()
        {
            Setting.Write("K_VERSION", "1.0.0");
            // With the server down no update is reported; finally restarts it, and the next check
            // reports the update again, so the failed answer was not kept.
            f.Server.Stop();
            try
            {
                Assert.False(Utils.hasNewVersion());
            }
            finally
            {
                f.Server.Start(IProduct.instance().getBaseUrl());
            }
            Assert.True(Utils.hasNewVersion());
        }
    }
}
