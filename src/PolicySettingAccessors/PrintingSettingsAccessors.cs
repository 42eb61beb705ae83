/*
 * Exposes a fixed set of printing policy values as typed, read-only properties on a
 * PolicySettingsBase subclass. Each property carries a PolicySettingAttribute giving its path,
 * value name and defaults, and each is read through FindSetting. A process-wide instance is
 * created once through Initialize, which rejects a second call. The public constructors instead
 * build separate instances bound to a session id, a session key, or explicit locking and caching
 * choices. Every path sets its options before Init runs, and two enums define the numeric codes
 * behind the compression settings.
 */
using System;
 using Obrotro.GroupPolicy.Accessors;
 
 namespace Obrotro.ICA
 {
     public class PrintingSettingsAccessors : PolicySettingsBase
     {
         /// <summary>
         /// Stays null until Initialize runs. The private setter keeps assignment inside this
         /// class, and the check in Initialize stops it from being replaced once set.
         /// </summary>
         public static PrintingSettingsAccessors Settings { get; private set; }
 
         public static void Initialize()
         {
             // Behaves the same as Initialize(false), so the shared instance keeps whatever
             // caching the private constructor leaves in place.
             Initialize(false);
         }
 
         public static void Initialize(bool preload)
         {
             // A second call throws rather than swapping out an instance that callers may already
             // hold.
             if (Settings != null)
                 throw new InvalidOperationException("PrintingSettingsAccessors.Initialize called repeatedly");
             // The private constructor does not call Init, which leaves room to adjust Caching
             // before initialization.
             Settings = new PrintingSettingsAccessors();
             // Preloading sets caching to LocalServer before Init, so the choice is already in
             // place when Init runs.
             if (preload)
                 Settings.Caching = CacheSetting.LocalServer;
             Settings.Init();
         }
 
         public PrintingSettingsAccessors(int sessionId)
         {
             // As in every constructor, the option is assigned before Init so that Init sees it.
             ExplicitSession = sessionId;
             Init();
         }
 
         public PrintingSettingsAccessors(Guid sessionKey)
         {
             ExplicitSessionKey = sessionKey;
             Init();
         }
 
         public PrintingSettingsAccessors(LockSetting locking, CacheSetting caching)
         {
             Locking = locking;
             Caching = caching;
             Init();
         }
 
         /// <summary>
         /// Used only by Initialize. Unlike the public constructors it skips Init, so Initialize
         /// can set Caching first and then call Init itself.
         /// </summary>
         private PrintingSettingsAccessors() {}
         
         /// <summary>
         /// PrintCompressionLevel
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="PrintCompressionLevel", BasePath="Software\\Obrotro\\Ica", Default=CtxprnCompressionLevelEnum.Extreme, SecureDefault=CtxprnCompressionLevelEnum.Extreme)]
         public CtxprnCompressionLevelEnum PrintCompressionLevel
         {
             // The string key matches both the property name and the attribute's Value, and every
             // getter below keeps these three names identical.
             get { return FindSetting<CtxprnCompressionLevelEnum>("PrintCompressionLevel"); }
         }
         /// <summary>
         /// ImageCompressionType
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="ImageCompressionType", BasePath="Software\\Obrotro\\Ica", Default=CompressionTypeEnum.MediumCompression, SecureDefault=CompressionTypeEnum.MediumCompression)]
         public CompressionTypeEnum ImageCompressionType
         {
             get { return FindSetting<CompressionTypeEnum>("ImageCompressionType"); }
         }
         /// <summary>
         /// PrintRequestTimeout
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="PrintRequestTimeout", BasePath="Software\\Obrotro\\Ica", Default=54000, SecureDefault=54000)]
         public int PrintRequestTimeout
         {
             // The declared default is 54000. The getter does no range check, so any stored int,
             // including zero or a negative number, is returned unchanged.
             get { return FindSetting<int>("PrintRequestTimeout"); }
         }
         /// <summary>
         /// DocumentPropertiesRequestTimeout
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="DocumentPropertiesRequestTimeout", BasePath="Software\\Obrotro\\Ica", Default=180000, SecureDefault=180000)]
         public int DocumentPropertiesRequestTimeout
         {
             get { return FindSetting<int>("DocumentPropertiesRequestTimeout"); }
         }
         /// <summary>
         /// PrintSessionCloseTimeout
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="PrintSessionCloseTimeout", BasePath="Software\\Obrotro\\Ica", Default=60, SecureDefault=60)]
         public int PrintSessionCloseTimeout
         {
             get { return FindSetting<int>("PrintSessionCloseTimeout"); }
         }
         /// <summary>
         /// PrintDebugFlags
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="PrintDebugFlags", BasePath="Software\\Obrotro\\Ica", Default=0, SecureDefault=0)]
         public int PrintDebugFlags
         {
             // Returned as a raw int with a default of 0, and no individual flag bits are
             // interpreted here.
             get { return FindSetting<int>("PrintDebugFlags"); }
         }
         /// <summary>
         /// RequiredPrinterDataKeys
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="RequiredPrinterDataKeys", BasePath="Software\\Obrotro\\Ica", Default="", SecureDefault="")]
         public string RequiredPrinterDataKeys
         {
             // The string is returned exactly as found, with no splitting, trimming or validation
             // of its contents.
             get { return FindSetting<string>("RequiredPrinterDataKeys"); }
         }
         /// <summary>
         /// DebugCPViewer
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="DebugCPViewer", BasePath="Software\\Obrotro\\Ica", Default="", SecureDefault="")]
         public string DebugCPViewer
         {
             get { return FindSetting<string>("DebugCPViewer"); }
         }
         /// <summary>
         /// DisableNetworkPrinterAutoConnect
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="DisableNetworkPrinterAutoConnect", BasePath="Software\\Obrotro\\Ica", Default=false, SecureDefault=false)]
         public bool DisableNetworkPrinterAutoConnect
         {
             // The value is read as an int rather than a bool. Any nonzero stored value, such as 1
             // or -1, yields true, while 0 yields false.
             get { return FindSetting<int>("DisableNetworkPrinterAutoConnect") != 0; }
         }
         /// <summary>
         /// DisableNetworkPrinterDisconnect
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="DisableNetworkPrinterDisconnect", BasePath="Software\\Obrotro\\Ica", Default=false, SecureDefault=false)]
         public bool DisableNetworkPrinterDisconnect
         {
             get { return FindSetting<int>("DisableNetworkPrinterDisconnect") != 0; }
         }
         /// <summary>
         /// CreateStandardAndLegacyPrinterPorts
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="CreateStandardAndLegacyPrinterPorts", BasePath="Software\\Obrotro\\Ica", Default=false, SecureDefault=false)]
         public bool CreateStandardAndLegacyPrinterPorts
         {
             get { return FindSetting<int>("CreateStandardAndLegacyPrinterPorts") != 0; }
         }
         /// <summary>
         /// CreatePortsForAutoCreatedPrintersOnly
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="CreatePortsForAutoCreatedPrintersOnly", BasePath="Software\\Obrotro\\Ica", Default=false, SecureDefault=false)]
         public bool CreatePortsForAutoCreatedPrintersOnly
         {
             get { return FindSetting<int>("CreatePortsForAutoCreatedPrintersOnly") != 0; }
         }
         /// <summary>
         /// AdminsCanManageClientPrinters
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="AdminsCanManageClientPrinters", BasePath="Software\\Obrotro\\Ica", Default=true, SecureDefault=true)]
         public bool AdminsCanManageClientPrinters
         {
             // This is the only boolean here whose declared default is true, and a stored 0 is the
             // only value that turns it off.
             get { return FindSetting<int>("AdminsCanManageClientPrinters") != 0; }
         }
         /// <summary>
         /// UsersCanManageClientPrinters
         /// </summary>
         [PolicySettingAttribute(Phase=Phase.PrintingSettings, Path="PrintingSettings", Value="UsersCanManageClientPrinters", BasePath="Software\\Obrotro\\Ica", Default=false, SecureDefault=false)]
         public bool UsersCanManageClientPrinters
         {
             // Uses the same nonzero test, but defaults to false, unlike the admin setting above.
             get { return FindSetting<int>("UsersCanManageClientPrinters") != 0; }
         }
     }
 
     /// <summary>
     /// ImageCompressionType
     /// </summary>
     public enum CompressionTypeEnum
     {
             /// <summary>
             /// These numbers are the stored codes, so renumbering them would change which member a
             /// stored value maps to. The declared default, MediumCompression, is 2.
             /// </summary>
             LosslessCompression = 0,
             MinimumCompression = 1,
             MediumCompression = 2,
             MaximumCompression = 3
     }
     /// <summary>
     /// PrintCompressionLevel
     /// </summary>
     public enum CtxprnCompressionLevelEnum
     {
             /// <summary>
             /// Every level other than None is negative, running from -1 for Standard to -3 for
             /// Extreme. Extreme, at -3, is the declared default for PrintCompressionLevel.
             /// </summary>
             None = 0,
             Standard = -1,
             High = -2,
             Extreme = -3
     }
 }
