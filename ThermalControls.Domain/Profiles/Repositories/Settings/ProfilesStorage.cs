using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace GarriVel.ThermalControls.Domain.Profiles.Repositories.Settings
{
    [XmlRoot("ThermalProfiles")]
    public class ProfilesDocument
    {
        public ProfilesDocument()
        {
            Profiles = new List<Profile>();
        }

        [XmlAttribute]
        public Guid Active { get; set; }

        [XmlElement("Profile")]
        public List<Profile> Profiles { get; set; }
    }

    /// <summary>
    /// The user's profiles file: Profiles.xml in the folder named by GARRIVEL_THERMAL_PROFILES, else in
    /// the user's application data under GarriVel/ThermalControls.
    /// </summary>
    public static class ProfilesStorage
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(ProfilesDocument));

        public static string FilePath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("GARRIVEL_THERMAL_PROFILES");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GarriVel", "ThermalControls");
                return Path.Combine(folder, "Profiles.xml");
            }
        }

        /// <summary>
        /// A missing or unreadable file reads as no profiles.
        /// </summary>
        public static ProfilesDocument Read()
        {
            try
            {
                using (var stream = File.OpenRead(FilePath))
                    return (ProfilesDocument)serializer.Deserialize(stream);
            }
            catch (Exception)
            {
                return new ProfilesDocument();
            }
        }

        public static void Write(ProfilesDocument document)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            string temporary = FilePath + "." + Guid.NewGuid().ToString("N") + ".tmp";
            using (var stream = File.Create(temporary))
                serializer.Serialize(stream, document);
            if (File.Exists(FilePath))
                File.Replace(temporary, FilePath, null);
            else
                File.Move(temporary, FilePath);
        }
    }
}
