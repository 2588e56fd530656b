using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace MultiCourse
{
    /// <summary>
    /// Kept as DataContract JSON in the file at AppState.SettingsPath().
    /// </summary>
    [DataContract]
    internal sealed class Settings
    {
        private static readonly DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Settings));

        [DataMember]
        public Ads Ads { get; set; }

        [DataMember]
        public List<string> Movies { get; set; }

        [DataMember]
        public List<Course> Courses { get; set; }

        [DataMember]
        public List<Notify> Notifies { get; set; }

        [DataMember]
        public UserInfo UserData { get; set; }

        [DataMember]
        public List<License> Licenses { get; set; }

        [DataMember]
        public List<string> Serials { get; set; }

        /// <summary>
        /// A missing file gives new settings.
        /// </summary>
        internal static Settings Load()
        {
            if (!File.Exists(AppState.SettingsPath()))
                return new Settings();

            using (FileStream stream = File.OpenRead(AppState.SettingsPath()))
                return (Settings)serializer.ReadObject(stream);
        }

        /// <summary>
        /// Gives the lists that the callers read an empty value where the file had none.
        /// </summary>
        internal void Initialize()
        {
            Courses ??= new List<Course>();
            Notifies ??= new List<Notify>();
            Licenses ??= new List<License>();
            Serials ??= new List<string>();
        }

        internal void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(AppState.SettingsPath()));
            using (FileStream stream = File.Create(AppState.SettingsPath()))
                serializer.WriteObject(stream, this);
        }
    }
}
