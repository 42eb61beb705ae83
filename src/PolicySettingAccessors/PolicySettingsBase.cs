using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Win32;

namespace Obrotro.GroupPolicy.Accessors
{
    /// <summary>
    /// The group of policy settings that a setting belongs to
    /// </summary>
    public enum Phase
    {
        PrintingSettings
    }

    /// <summary>
    /// Whether an accessor reads every setting once, at Init
    /// </summary>
    public enum CacheSetting
    {
        None,
        LocalServer
    }

    /// <summary>
    /// Whether a setting keeps its first read value
    /// </summary>
    public enum LockSetting
    {
        None,
        Locked
    }

    /// <summary>
    /// Where a policy setting is stored in HKEY_LOCAL_MACHINE, and what stands for it when it is not
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PolicySettingAttribute : Attribute
    {
        public Phase Phase { get; set; }
        public string Path { get; set; }
        public string Value { get; set; }
        public string BasePath { get; set; }
        public object Default { get; set; }
        public object SecureDefault { get; set; }
    }

    /// <summary>
    /// Reads the settings that a derived class declares with PolicySettingAttribute
    /// </summary>
    public abstract class PolicySettingsBase
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public int? ExplicitSession { get; protected set; }
        public Guid? ExplicitSessionKey { get; protected set; }
        public LockSetting Locking { get; protected set; }
        public CacheSetting Caching { get; protected set; }

        /// <summary>
        /// Reads every setting ahead when Caching is LocalServer
        /// </summary>
        protected void Init()
        {
            // Without LocalServer caching nothing is read here, and FindSetting reads each setting
            // on demand.
            if (Caching != CacheSetting.LocalServer)
                return;
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                PolicySettingAttribute attribute = property.GetCustomAttribute<PolicySettingAttribute>();
                if (attribute != null)
                    values[property.Name] = Read(attribute);
            }
        }

        /// <summary>
        /// The value of the setting that the property of this name declares, as T
        /// </summary>
        protected T FindSetting<T>(string name)
        {
            PolicySettingAttribute attribute = GetType().GetProperty(name).GetCustomAttribute<PolicySettingAttribute>();
            object value;
            // The dictionary holds raw registry values, filled by Init under LocalServer or on
            // first read under Locked. Otherwise every call reads the registry again.
            if (!values.TryGetValue(name, out value))
            {
                value = Read(attribute);
                if (Locking == LockSetting.Locked)
                    values[name] = value;
            }
            // Conversion runs on every call, even for a cached value. A stored value that won't
            // convert gives SecureDefault, not Default.
            try
            {
                return ConvertTo<T>(value);
            }
            catch (Exception)
            {
                return ConvertTo<T>(attribute.SecureDefault);
            }
        }

        private object Read(PolicySettingAttribute attribute)
        {
            string key = "HKEY_LOCAL_MACHINE\\" + attribute.BasePath + "\\";
            object value = null;
            // A session key takes precedence over a session id; with both set, the id is never
            // read. For example BasePath\Session\{guid}\Path, with the guid in braces, or
            // BasePath\Session\5\Path.
            if (ExplicitSessionKey.HasValue)
                value = Registry.GetValue(key + "Session\\" + ExplicitSessionKey.Value.ToString("B") + "\\" + attribute.Path, attribute.Value, null);
            else if (ExplicitSession.HasValue)
                value = Registry.GetValue(key + "Session\\" + ExplicitSession.Value + "\\" + attribute.Path, attribute.Value, null);
            // A session without its own value, or no session at all, falls back to the
            // machine-wide path. Default covers a value missing from both.
            if (value == null)
                value = Registry.GetValue(key + attribute.Path, attribute.Value, null);
            return value ?? attribute.Default;
        }

        private static T ConvertTo<T>(object value)
        {
            // Convert.ChangeType cannot produce an enum, so enums go through Enum.ToObject, which
            // takes the stored integer. A string there throws and so leads to SecureDefault.
            if (typeof(T).IsEnum)
                return (T)Enum.ToObject(typeof(T), value);
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
