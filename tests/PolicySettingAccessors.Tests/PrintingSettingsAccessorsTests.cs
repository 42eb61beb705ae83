/*
 * Writes values under HKEY_LOCAL_MACHINE\Software\Obrotro\Ica and checks what
 * PrintingSettingsAccessors returns: conversion to each property's type, defaults for absent
 * values, secure defaults for values that fail conversion, session keys over the machine key, and
 * how locking and caching decide when the registry is read. The constructor and Dispose both
 * delete the Software\Obrotro tree, so each test starts and ends with nothing stored.
 */
using System;
using Microsoft.Win32;
using Obrotro.GroupPolicy.Accessors;
using Xunit;

namespace Obrotro.ICA.Tests
{
    /// <summary>
    /// Stores real values under HKEY_LOCAL_MACHINE\Software\Obrotro and reads them through PrintingSettingsAccessors
    /// </summary>
    public class PrintingSettingsAccessorsTests : IDisposable
    {
        /// <summary>
        /// The machine-wide key; session keys insert "Session\&lt;id or {guid}&gt;\" before this
        /// path.
        /// </summary>
        private const string Machine = "PrintingSettings";

        public PrintingSettingsAccessorsTests()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Passing false means no exception is thrown when the tree does not exist yet.
            Registry.LocalMachine.DeleteSubKeyTree("Software\\Obrotro", false);
        }

        private static void Store(string key, string name, object value)
        {
            // SetValue creates missing keys; an int is stored as a DWORD and a string as a string
            // value.
            Registry.SetValue("HKEY_LOCAL_MACHINE\\Software\\Obrotro\\Ica\\" + key, name, value);
        }

        [Fact]
        public void InitializeWithPreloadKeepsTheValuesOfInitAndRefusesASecondCall()
        {
            Store(Machine, "PrintRequestTimeout", 30000);
            PrintingSettingsAccessors.Initialize(true);
            // The test expects Initialize(true) to keep the 30000 read at initialization, so this
            // later value is not seen.
            Store(Machine, "PrintRequestTimeout", 1);
            Assert.Equal(30000, PrintingSettingsAccessors.Settings.PrintRequestTimeout);
            Assert.Throws<InvalidOperationException>(() => PrintingSettingsAccessors.Initialize());
        }

        [Fact]
        public void SettingsConvertToTheirTypesAndFallBackToTheirDefaults()
        {
            // With no caching Init reads nothing, and without locking nothing is kept, so every
            // property read goes to the registry.
            PrintingSettingsAccessors settings = new PrintingSettingsAccessors(LockSetting.None, CacheSetting.None);
            // Nothing is stored yet, so these come from each attribute's Default.
            Assert.Equal(CtxprnCompressionLevelEnum.Extreme, settings.PrintCompressionLevel);
            Assert.Equal("", settings.DebugCPViewer);
            Assert.True(settings.AdminsCanManageClientPrinters);
            Store(Machine, "PrintCompressionLevel", -2);
            Store(Machine, "PrintDebugFlags", 7);
            Store(Machine, "DebugCPViewer", "viewer");
            Store(Machine, "AdminsCanManageClientPrinters", 0);
            Store(Machine, "UsersCanManageClientPrinters", 5);
            // The integer goes through Enum.ToObject, which the test expects to give High.
            Assert.Equal(CtxprnCompressionLevelEnum.High, settings.PrintCompressionLevel);
            Assert.Equal(7, settings.PrintDebugFlags);
            Assert.Equal("viewer", settings.DebugCPViewer);
            Assert.False(settings.AdminsCanManageClientPrinters);
            // Convert.ChangeType turns any nonzero integer, such as 5, into true.
            Assert.True(settings.UsersCanManageClientPrinters);
        }

        [Fact]
        public void ASessionsKeyWinsAndTheMachineKeyFillsWhatItLacks()
        {
            Guid sessionKey = Guid.NewGuid();
            Store(Machine, "PrintRequestTimeout", 1);
            Store(Machine, "PrintDebugFlags", 7);
            Store("Session\\5\\PrintingSettings", "PrintRequestTimeout", 2);
            Store("Session\\" + sessionKey.ToString("B") + "\\PrintingSettings", "PrintRequestTimeout", 3);
            PrintingSettingsAccessors byId = new PrintingSettingsAccessors(5);
            PrintingSettingsAccessors byKey = new PrintingSettingsAccessors(sessionKey);
            // Read tries the session key first, but PrintDebugFlags exists only under the machine
            // key, so the fallback supplies 7.
            Assert.Equal(2, byId.PrintRequestTimeout);
            Assert.Equal(7, byId.PrintDebugFlags);
            Assert.Equal(3, byKey.PrintRequestTimeout);
            Assert.Equal(7, byKey.PrintDebugFlags);
        }

        [Fact]
        public void LockingAndCachingDecideWhenTheRegistryIsRead()
        {
            Store(Machine, "PrintRequestTimeout", 1);
            PrintingSettingsAccessors locked = new PrintingSettingsAccessors(LockSetting.Locked, CacheSetting.None);
            PrintingSettingsAccessors live = new PrintingSettingsAccessors(LockSetting.None, CacheSetting.None);
            PrintingSettingsAccessors preloaded = new PrintingSettingsAccessors(LockSetting.None, CacheSetting.LocalServer);
            Assert.Equal(1, locked.PrintRequestTimeout);
            Store(Machine, "PrintRequestTimeout", 2);
            // The locked accessor kept its first read in the values dictionary, so it ignores the
            // new 2.
            Assert.Equal(1, locked.PrintRequestTimeout);
            Assert.Equal(2, live.PrintRequestTimeout);
            // The preloaded accessor is expected to return the value it read when it was
            // constructed.
            Assert.Equal(1, preloaded.PrintRequestTimeout);
            Registry.LocalMachine.OpenSubKey("Software\\Obrotro\\Ica\\PrintingSettings", true).DeleteValue("PrintRequestTimeout");
            // Once the value is deleted, Registry.GetValue returns null and the attribute's
            // Default of 54000 is used.
            Assert.Equal(54000, live.PrintRequestTimeout);
        }

        [Fact]
        public void AStoredValueOfTheWrongTypeGivesTheSecureDefault()
        {
            Store(Machine, "PrintRequestTimeout", "soon");
            Store(Machine, "PrintCompressionLevel", "high");
            PrintingSettingsAccessors settings = new PrintingSettingsAccessors(LockSetting.None, CacheSetting.None);
            // "soon" cannot be converted to int and "high" makes Enum.ToObject throw, so both
            // readings fall back to SecureDefault.
            Assert.Equal(54000, settings.PrintRequestTimeout);
            Assert.Equal(CtxprnCompressionLevelEnum.Extreme, settings.PrintCompressionLevel);
        }
    }
}
