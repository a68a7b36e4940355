/*
 * Keeps a list of media renderers in an XML file in the user's application directory and builds
 * icon lists for them. A single shared instance, created with the class, makes sure the file
 * exists with a DMRList root. The add methods turn a discovered Renderer into a RendererItem,
 * choose an icon name from its model or device name, and append a DMR element keyed by MAC
 * address. Other methods read, update or count those elements. Icon lookups merge entries from the
 * embedded IconList.xml resource with image files found in the Icon folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using DMCStack.MediaRenderer;
using DMCStack.Common;
using DMCStack.Utils;
using System.Windows;
using Evravel.Models;
using System.Windows.Resources;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;

namespace Evravel.ViewUtils
{

    public class RendererListManager
    {
        /// <summary>
        /// Holds the icon name, the normal image path and the image path used for the "over" state.
        /// </summary>
        public class IconData
        {
            public string IconName { get; set; }
            public string IconFullPath { get; set; }
            public string OverIconFullPath { get; set; }
            public IconData()
            {
            }
        }

        /// <summary>
        /// Raised by UpdataRendererItem after the file has been saved.
        /// </summary>
        public event DMREventHandler DmrItemPropertiesChanged;

        /// <summary>
        /// The static initializer runs this constructor. The instance field initializers run first,
        /// so DMRListXmlFileName is already set when CreateRendererListXmlFile runs.
        /// </summary>
        private static RendererListManager instance = new RendererListManager();
        private string iconFolder = UserSettings.Instance.UserApplicationDirectory + "\\Icon\\";

        /// <summary>
        /// Replaced on every read of IconList, so it only ever holds the most recently built list.
        /// </summary>
        public List<IconData> iconList;

        public string IconFolder
        {
            // Reading this property creates the folder if it is missing, so callers can list its
            // files without checking first.
            get
            {
                if (!Directory.Exists(iconFolder))
                {
                    Directory.CreateDirectory(iconFolder);
                }
                return iconFolder;
            }
        }

        /// <summary>
        /// Public, and also used as the lock object by AddRendererItem(RendererItem).
        /// </summary>
        public string DMRListXmlFileName = UserSettings.Instance.UserApplicationDirectory +
            "\\DmrItemList.xml";

        private RendererListManager()
        {
            CreateRendererListXmlFile();
        }

        public static RendererListManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Called from the constructor so every later XElement.Load has a file with a root element
        /// to read.
        /// </summary>
        public void CreateRendererListXmlFile()
        {


            // Opening with ReadWrite only checks that the file can be opened. The flush and close
            // change nothing in it.
            try
            {
                FileStream fs = new FileStream(DMRListXmlFileName,
                                               FileMode.Open, FileAccess.ReadWrite);
                fs.Flush();
                fs.Close();
            }
            catch
            {

                // Any failure to open reaches this branch, not just a missing file. It writes a
                // new file holding only an empty DMRList root element.
                XmlTextWriter writer = null;

                writer = new XmlTextWriter(DMRListXmlFileName, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartElement("DMRList");
                writer.WriteEndElement();
                writer.Flush();
                writer.Close();

            }
        }

        /// <summary>
        /// When either the model name or the name contains the lower-case text, the last " ("
        /// suffix is cut from the name. For example, "Living Room (PC)" has " (" at index 11, which
        /// gives "Living Room". In every other case the name is returned unchanged.
        /// </summary>
        public string DmrNickName(string modelName, string name)
        {
            Match match = Regex.Match(modelName.ToLower(), "windows media player");
            if (match.Success)
            {
                // RightToLeft finds the last " (", so only the final parenthesised part is
                // removed.
                Match paren = Regex.Match(name, " \\(", RegexOptions.RightToLeft);
                return paren.Success ? name.Substring(0, paren.Index) : name;
            }
            match = Regex.Match(name.ToLower(), "windows media player");
            if (match.Success)
            {
                Match paren = Regex.Match(name, " \\(", RegexOptions.RightToLeft);
                return paren.Success ? name.Substring(0, paren.Index) : name;
            }
            return name;
        }

        /// <summary>
        /// Any exception here, for example from looking up the MAC for the renderer's IP address,
        /// makes the method return false instead of throwing.
        /// </summary>
        public Boolean AddRendererItem(Renderer renderer)
        {
            try
            {

                RendererItem item = new RendererItem(DmrNickName(renderer.ModelName, renderer.Name), renderer.Name, renderer.UniqueDeviceName, true, "", "", Helper.GetMacAddress(renderer.IPAddress.ToString()), renderer.ModelName);

                return AddRendererItem(item);

            }

            catch
            {

                return false;
            }

        }

        /// <summary>
        /// Builds an item the same way AddRendererItem(Renderer) does, but with an empty MAC
        /// address, and stores nothing. AddRendererItem(RendererItem) rejects blank MACs, so this
        /// item cannot be added as it is.
        /// </summary>
        public RendererItem GetTempRendererItem(Renderer renderer)
        {

            RendererItem item = new RendererItem(Instance.DmrNickName(renderer.ModelName, renderer.Name), renderer.Name, renderer.UniqueDeviceName, true, "", "", "", renderer.ModelName);

            // Four checks run in order and stop at the first that returns something other than
            // icon11, the name both icon helpers return when no pattern matches. For a model
            // "Media Box" and device "Bedroom TV", the first check gives icon11 and the second
            // gives icon7.
            string activeIconName = Instance.GetDefaultIcon(item.ModelName);
            if (activeIconName == "icon11")
            {
                activeIconName = Instance.GetDefaultIcon(item.DeviceName);
                if (activeIconName == "icon11")
                {
                    activeIconName = Instance.GetEctIcon(item.ModelName);
                    if (activeIconName == "icon11")
                    {
                        activeIconName = Instance.GetEctIcon(item.DeviceName);
                    }
                }
            }
            item.ActiveIconName = activeIconName;
            item.DefaultIconName = activeIconName;

            return item;
        }

        /// <summary>
        /// Returns true only when a new DMR element was written. It returns false for a MAC already
        /// in the file, a blank MAC, or any exception.
        /// </summary>
        public Boolean AddRendererItem(RendererItem item)
        {



            // Only this method takes this lock. The other methods here read and write the file
            // without it.
            lock (DMRListXmlFileName)
            {
                try
                {

                    var e = from el in XElement.Load(DMRListXmlFileName).Elements("DMR")
                            select el;

                    // The duplicate check runs before the blank check, and it compares exact
                    // strings. If any stored DMR element lacks a MacAddress attribute, this throws
                    // and the method returns false.
                    foreach (XElement ele in e)
                    {
                        if (ele.Attribute("MacAddress").Value == item.MacAddress)
                        {
                            return false;
                        }
                    }
                    // Trim means a MAC made only of spaces also counts as blank.
                    if (item.MacAddress.Trim() == "")
                    {
                        return false;
                    }

                    // The file is loaded a second time, as an XmlDocument, to append to it. The
                    // XElement above was only used for the duplicate check.
                    XmlDocument addXMLDoc = new XmlDocument();
                    addXMLDoc.Load(DMRListXmlFileName);

                    XmlElement root = addXMLDoc.DocumentElement;

                    XmlElement node = addXMLDoc.CreateElement("DMR");

                    // Same four-step fallback as in GetTempRendererItem. The chosen name is stored
                    // as both the active and the default icon, and it is also written back onto
                    // the caller's item.
                    string activeIconName = GetDefaultIcon(item.ModelName);
                    if (activeIconName == "icon11")
                    {
                        activeIconName = GetDefaultIcon(item.DeviceName);
                        if (activeIconName == "icon11")
                        {
                            activeIconName = GetEctIcon(item.ModelName);
                            if (activeIconName == "icon11")
                            {
                                activeIconName = GetEctIcon(item.DeviceName);
                            }

                        }

                    }
                    item.ActiveIconName = activeIconName;
                    item.DefaultIconName = activeIconName;

                    SharingService sharingService = new SharingService();

                    node.SetAttribute("NickName", item.NickName);
                    node.SetAttribute("DeviceName", item.DeviceName);
                    node.SetAttribute("MacAddress", item.MacAddress);
                    // The stored sharing status comes from SharingService at the time of adding,
                    // not from item.SharingStatus. The readers treat only the text "True" as
                    // sharing enabled.
                    node.SetAttribute("SharingStatus", sharingService.GetSharing().ToString());
                    node.SetAttribute("UID", item.UID);
                    node.SetAttribute("ActiveIconName", item.ActiveIconName);
                    node.SetAttribute("DefaultIconName", item.DefaultIconName);
                    node.SetAttribute("ModelName", item.ModelName);




                    root.AppendChild(node);
                    addXMLDoc.Save(DMRListXmlFileName);

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Matches by MAC address and rewrites the nickname, device name, sharing status and active
        /// icon. UID, DefaultIconName, ModelName and MacAddress stay as stored.
        /// </summary>
        public void UpdataRendererItem(RendererItem item)
        {

            try
            {
                XElement load = XElement.Load(DMRListXmlFileName);

                var e = from el in load.Elements("DMR")
                        where (string)el.Attribute("MacAddress") == item.MacAddress
                        select el;

                foreach (XElement ele in e)
                {
                    ele.Attribute("NickName").Value = item.NickName;
                    ele.Attribute("DeviceName").Value = item.DeviceName;
                    ele.Attribute("SharingStatus").Value = item.SharingStatus.ToString();
                    ele.Attribute("ActiveIconName").Value = item.ActiveIconName;

                    // Only the first element with this MAC address is changed.
                    break;

                }
                // The file is saved and the event raised even when no element matched. Any
                // exception from loading, saving or raising the event is swallowed.
                load.Save(DMRListXmlFileName);

                DmrItemPropertiesChanged(item, new EventArgs());
            }
            catch
            { }
        }

        /// <summary>
        /// A failure to load the file is not caught here and reaches the caller.
        /// </summary>
        public List<RendererItem> GetRendererItems()
        {

            // Lets pending UI work run before the file is read.
            Evravel.ViewUtils.WpfApplication.DoEvents();
            XElement load = XElement.Load(DMRListXmlFileName);


            IEnumerable<XElement> e = from el in load.Elements("DMR")
                                          select el;
            List<RendererItem> rendererItemList = new List<RendererItem>();

            foreach (XElement ele in e)
            {
                // If an element lacks any of the eight attributes, it is skipped without notice
                // and the others are still returned.
                try
                {

                    rendererItemList.Add(new RendererItem(ele.Attribute("NickName").Value, ele.Attribute("DeviceName").Value, ele.Attribute("UID").Value, (ele.Attribute("SharingStatus").Value == "True"), ele.Attribute("ActiveIconName").Value, ele.Attribute("DefaultIconName").Value, ele.Attribute("MacAddress").Value, ele.Attribute("ModelName").Value));

                }
                catch
                {
                }
            }
            return rendererItemList;
        }

        /// <summary>
        /// Returns the first element whose MacAddress equals mac. If an attribute is missing on
        /// that element, the exception reaches the caller.
        /// </summary>
        public RendererItem GetRendererItem(string mac)
        {

            XElement load = XElement.Load(DMRListXmlFileName);

            IEnumerable<XElement> e = from el in load.Elements("DMR")
                                      where (string)el.Attribute("MacAddress") == mac
                                      select el;
            foreach (XElement ele in e)
            {
                return new RendererItem(ele.Attribute("NickName").Value, ele.Attribute("DeviceName").Value, ele.Attribute("UID").Value, (ele.Attribute("SharingStatus").Value == "True"), ele.Attribute("ActiveIconName").Value, ele.Attribute("DefaultIconName").Value, ele.Attribute("MacAddress").Value, ele.Attribute("ModelName").Value);
            }
            // With no match, the caller gets a default-constructed item instead of null.
            return new RendererItem();

        }

        /// <summary>
        /// Checked after GetDefaultIcon. The patterns are tested in order on the lower-cased name,
        /// and icon11 is returned when neither matches.
        /// </summary>
        public string GetEctIcon(string dName)
        {
            Match match = Regex.Match(dName.ToLower(), "sonos");
            if (match.Success)
            {
                return "icon6";
            }
            match = Regex.Match(dName.ToLower(), "dsm-210");
            if (match.Success)
            {
                return "icon10";
            }
            return "icon11";
        }

        /// <summary>
        /// Each pattern matches as a substring, so the order decides ties. A name containing both
        /// "windows media player" and "tv" gets icon1.
        /// </summary>
        public string GetDefaultIcon(string dName)
        {
            Match match = Regex.Match(dName.ToLower(), "windows media player");
            if (match.Success)
            {
                return "icon1";
            }
            // "tv" matches anywhere in the name, including inside longer words.
            match = Regex.Match(dName.ToLower(), "tv");
            if (match.Success)
            {
                return "icon7";
            }
            match = Regex.Match(dName.ToLower(), "phone");
            if (match.Success)
            {
                return "icon8";
            }
            return "icon11";
        }

        /// <summary>
        /// With state true, this returns whether any stored renderer has sharing "False". With
        /// state false, it returns whether any has "True". Elements without the attribute count
        /// toward neither, and an empty list gives false.
        /// </summary>
        public Boolean ConnectStatus(Boolean state)
        {


            Int32 count = 0;

            if (state)
            {
                XElement load = XElement.Load(DMRListXmlFileName);

                IEnumerable<XElement> e = from el in load.Elements("DMR")
                                          where (string)el.Attribute("SharingStatus") == "False"
                                          select el;

                foreach (XElement ele in e)
                {
                    count++;
                }

                if (count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            else
            {
                XElement load = XElement.Load(DMRListXmlFileName);

                IEnumerable<XElement> e = from el in load.Elements("DMR")
                                          where (string)el.Attribute("SharingStatus") == "True"
                                          select el;
                count = 0;

                foreach (XElement ele in e)
                {
                    count++;
                }
                if (count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }


        /// <summary>
        /// Rebuilds the list on every read: first the built-in entries from the resource, then
        /// every image file in IconFolder. Objects changed through one read are therefore not seen
        /// by the next read.
        /// </summary>
        public List<IconData> IconList
        {
            get
            {
                iconList = LoadIconData();

                DirectoryInfo info = new DirectoryInfo(IconFolder);
                FileInfo[] files = info.GetFiles();

                foreach (FileInfo iconFile in files)
                {
                    // The extension check ignores case. A file "Cat.PNG" is kept with IconName
                    // "Cat.PNG", including its extension, and its path serves as both the normal
                    // and the over image.
                    if (iconFile.Extension.ToLower() == ".jpg" ||
                        iconFile.Extension.ToLower() == ".gif" ||
                        iconFile.Extension.ToLower() == ".png" ||
                        iconFile.Extension.ToLower() == ".bmp" ||
                        iconFile.Extension.ToLower() == ".ico")
                    {
                        iconList.Add(new IconData { IconFullPath = iconFile.FullName, OverIconFullPath = iconFile.FullName, IconName = iconFile.Name });
                    }

                }
                return iconList;
            }

        }


        /// <summary>
        /// Returns a fresh empty IconData, with all fields null, when no icon has this name.
        /// </summary>
        public IconData GetIconToName(string name)
        {
            foreach (IconData data in IconList)
            {
                if (data.IconName == name)
                {
                    return data;
                }
            }

            return new IconData();
        }

        public IconData GetIconToPath(string path)
        {
            foreach (IconData data in IconList)
            {
                if (data.IconFullPath == path)
                {
                    return data;
                }
            }

            return new IconData();
        }

        /// <summary>
        /// For built-in icons only, the over path gets a prefix that depends on the media type.
        /// Icons from the folder are returned unchanged.
        /// </summary>
        public IconData GetIconToName(string name, string type)
        {
            foreach (IconData data in IconList)
            {

                if (data.IconName == name)
                {
                    if (DefaultIconList(data.IconName))
                    {
                        // With type "Photo", the prefix is the photo attribute from the resource,
                        // added in front of the item's IconOver value. Any type other than Movie
                        // or Photo uses the music attribute.
                        data.OverIconFullPath = DefaultIconOverPath(type) + data.OverIconFullPath;
                        return data;
                    }
                    else
                    {
                        return data;
                    }
                }
            }
            return new IconData();
        }

        /// <summary>
        /// Does nothing if an icon with this name already exists. Otherwise it appends to the list
        /// built by this read of IconList.
        /// </summary>
        public void AddIconData(string name, string path)
        {
            foreach (IconData data in IconList)
            {
                if (data.IconName == name)
                    return;
            }
            IconList.Add(new IconData { IconName = name, IconFullPath = path, OverIconFullPath = path });
        }

        /// <summary>
        /// True only for names defined as Item entries in the resource. The resource is re-read on
        /// every call.
        /// </summary>
        public Boolean DefaultIconList(string name)
        {
            List<IconData> iconList = LoadIconData();

            foreach (IconData data in iconList)
            {

                if (data.IconName == name)
                {
                    return true;
                }
            }
            return false;
        }

        private string DefaultIconOverPath(string type)
        {
            if ("Movie".Equals(type))
            {
                return LoadIconPath("Movie");
            }
            if ("Photo".Equals(type))
            {
                return LoadIconPath("Photo");
            }
            return LoadIconPath("Music");
        }

        /// <summary>
        /// Collects every element named Item, at any depth, reading its Name, Icon and IconOver
        /// attributes. Missing attributes give null values.
        /// </summary>
        private List<IconData> LoadIconData()
        {
            XmlReader xml = null;
            List<IconData> list = new List<IconData>();
            try
            {
                StreamResourceInfo sri = Application.GetResourceStream(new Uri("pack://application:,,,/Resources/IconList.xml"));
                xml = new XmlTextReader(sri.Stream);
                // If reading fails partway, the catch keeps the items read so far, and finally
                // closes the reader.
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        var elementName = xml.Name;
                        switch (elementName)
                        {
                            case "Item":
                                list.Add(new IconData { IconName = xml.GetAttribute("Name"), IconFullPath = xml.GetAttribute("Icon"), OverIconFullPath = xml.GetAttribute("IconOver") });
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch
            {

            }
            finally
            {
                if (xml != null)
                {
                    xml.Close();
                }
            }
            return list;
        }

        /// <summary>
        /// Takes the prefix from the first iconList element in the resource, choosing the movie,
        /// photo or music attribute by type.
        /// </summary>
        private string LoadIconPath(string type)
        {
            XmlReader xml = null;
            try
            {
                StreamResourceInfo sri = Application.GetResourceStream(new Uri("pack://application:,,,/Resources/IconList.xml"));
                xml = new XmlTextReader(sri.Stream);
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        var elementName = xml.Name;
                        switch (elementName)
                        {
                            case "iconList":
                                if ("Movie".Equals(type))
                                {
                                    return xml.GetAttribute("movie");
                                }
                                if ("Photo".Equals(type))
                                {
                                    return xml.GetAttribute("photo");
                                }
                                return xml.GetAttribute("music");
                            default:
                                break;
                        }
                    }
                }
            }
            catch
            {

            }
            finally
            {
                if (xml != null)
                {
                    xml.Close();
                }
            }
            // Returned when the resource has no iconList element or cannot be read.
            return "";
        }
    }
}
