using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Configuration
{
    // Ayar deposu: programın yanındaki Settings.xml içinde bölüm ve anahtara göre değerler.
    // PushNotifySQL de bu dosyayı derler.
    public class XmlSettingsStore
    {
        private readonly string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.xml");

        public string ReadSetting(string section, string key)
        {
            if (!File.Exists(path))
                return "";
            XElement item = XDocument.Load(path).Root.Elements("Section").Where(s => (string)s.Attribute("Name") == section)
                .Elements("Key").FirstOrDefault(k => (string)k.Attribute("Name") == key);
            return item == null ? "" : item.Value;
        }

        public void WriteSetting(string section, string key, string value)
        {
            XDocument doc = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("Settings"));
            XElement sect = doc.Root.Elements("Section").FirstOrDefault(s => (string)s.Attribute("Name") == section);
            if (sect == null)
                doc.Root.Add(sect = new XElement("Section", new XAttribute("Name", section)));
            XElement item = sect.Elements("Key").FirstOrDefault(k => (string)k.Attribute("Name") == key);
            if (item == null)
                sect.Add(item = new XElement("Key", new XAttribute("Name", key)));
            item.Value = value ?? "";
            doc.Save(path);
        }
    }
}
