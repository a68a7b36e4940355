/*
 * Stores user options in an XML file in the user application directory. The root holds Title, an
 * Option section of boolean and numeric values, and an Others section of free text. A single
 * instance is built on first use of the type, and it writes a default file when the existing one
 * cannot be opened. Every getter and setter reloads the whole file, and every setter saves it
 * again, so the file is the only shared state. Setters first make sure the element exists and then
 * overwrite its value; getters fall back to defaults when the file or element is missing.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml;
using System.ComponentModel;
using DMCStack.Utils;

namespace Evravel.ViewUtils
{
    /// <summary>
    /// Exposes the options as bindable properties; each property setter writes through to the file
    /// and then raises PropertyChanged.
    /// </summary>
    public class OptionProperties : INotifyPropertyChanged
    {
        /// <summary>
        /// Built by the static initializer, so the file check in the constructor runs once, the
        /// first time the type is used.
        /// </summary>
        private static OptionProperties instance = new OptionProperties();
         /// <summary>
         /// Instance field initializers run before the constructor body, so this path is already
         /// set when the constructor calls CreateOptionXmlFile; being public and writable, changing
         /// it redirects every later read and write.
         /// </summary>
         public string OptionXmlFileName = UserSettings.Instance.UserApplicationDirectory + "\\OptionProperties.xml";
        #region Privates

        /// <summary>
        /// Private, so Instance is the only way to reach the options.
        /// </summary>
        private OptionProperties()
        {
            CreateOptionXmlFile();
        }


        #endregion


        #region Publics

        public static OptionProperties Instance
        {
            get 
            {
                return OptionProperties.instance;
            }
        }

        /// <summary>
        /// Create an option xml file if there is no file.
        /// </summary>
        public void CreateOptionXmlFile()
        {
            try
            {
                // FileMode.Open throws when the file is absent; that exception, or any other
                // failure to open it for read-write, moves control to the catch block, which
                // writes a fresh default document at the path.
                System.IO.FileStream fs1 = new System.IO.FileStream(OptionXmlFileName, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite);
                fs1.Flush();
                fs1.Close();
            }
            catch
            {
                XmlTextWriter writer = null;

                writer = new XmlTextWriter(OptionXmlFileName, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                // Default layout: Title set to Media, plus empty Option and Others sections that
                // the Add...Element methods fill on demand.
                writer.WriteStartElement("root");

                writer.WriteStartElement("Title");
                writer.WriteValue("Media");
                writer.WriteEndElement();

                writer.WriteStartElement("Option");
                writer.WriteEndElement();

                writer.WriteStartElement("Others");
                writer.WriteEndElement();

             

           

                writer.WriteEndElement();
                writer.Flush();
                writer.Close();
            }


        }

        /// <summary>
        /// Get an option value
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool GetOptionProperties(string name)
        {
            try
            {
                // Reads the first element with this name under Option; only the exact text True
                // gives true, so the True or False written by bool.ToString round-trips and any
                // other text reads as false.
                XElement xml = XElement.Load(OptionXmlFileName);
                XElement xmlRoot = xml.Element("Option");
                var properties = from el in xmlRoot.Elements(name)
                                 select el;

                foreach (XElement el in properties)
                {
                    return (el.Value == "True") ? true : false;
                }

            }
            catch
            {

            }
            // Reached when the file, the Option section or the element is missing. Sound and
            // RefreshOn default to true, and that default is written so later reads find it; any
            // other name returns false without writing. This AddOptionElement call is outside the
            // try, so its load failures reach the caller.
            if (name.Equals("Sound"))
            {
                AddOptionElement(name, true);
                return true;
            }
            else if (name.Equals("RefreshOn"))
            {
                AddOptionElement(name, true);
                return true;
            }

            return false;
        }

        public int GetOptionIntProperties(string name)
        {
            try
            {
                XElement xml = XElement.Load(OptionXmlFileName);
                XElement xmlRoot = xml.Element("Option");
                var properties = from el in xmlRoot.Elements(name)
                                 select el;

                foreach (XElement el in properties)
                {
                    // An empty element reads as 1; text that is not a valid Int32 throws into the
                    // catch and falls through to the defaults below.
                    if (el.Value == "")
                        return 1;

                    return Convert.ToInt32(el.Value);
                }

            }
            catch
            {

            }
            // For RefreshInterval a missing element is created before returning; other names
            // return 0 without writing anything.
            if (name.Equals("RefreshInterval"))
            {
                AddOptionElement(name, 10);
                return 10;
            }

            return 0;
        }

        public void SetOptionProperties(string name, bool data)
        {
            try
            {
                // Creates the element with the new value if it is absent, then the reload below
                // overwrites the first match and saves; any failure is swallowed and the caller is
                // not told.
                AddOptionElement(name, data);
                XElement xml = XElement.Load(OptionXmlFileName);
                XElement xmlRoot = xml.Element("Option");
                var properties = from el in xmlRoot.Elements(name)
                                 select el;

                foreach (XElement el in properties)
                {

                    String value;
                    if (data)
                        value = "True";
                    else
                        value = "False";
                    el.Value = value;
                    xml.Save(OptionXmlFileName);

                    break;
                }
            }
            catch (Exception)
            {
            }
        }

        public void SetOptionIntProperties(string name, int data)
        {
            try
            {
                AddOptionElement(name, data);
                XElement xml = XElement.Load(OptionXmlFileName);
                XElement xmlRoot = xml.Element("Option");
                var properties = from el in xmlRoot.Elements(name)
                                 select el;

                foreach (XElement el in properties)
                {

                    String value;
                    // Values of zero or below are stored as 1, e.g. 0 and -5 both become 1 while
                    // 15 stays 15; this overwrites the raw value that AddOptionElement may have
                    // written just before.
                    if (data > 0)
                        value = data.ToString();
                    else
                        value = "1";                    
                    el.Value = value;
                    xml.Save(OptionXmlFileName);

                    break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends an element with this name to the last Option section only when none exists, so
        /// repeated calls never duplicate it. The first load and lookup are outside the try, so a
        /// missing file or Option section throws to the caller; only the append and save are
        /// guarded.
        /// </summary>
        private void AddOptionElement(String name, int value)
        {
            XElement xml = XElement.Load(OptionXmlFileName);
            XElement xmlRoot = xml.Element("Option");
            var properties = from el in xmlRoot.Elements(name)
                             select el;

            int cnt = 0;
            foreach (XElement el in properties)
            {
                cnt++;
            }

            if (cnt > 0)
                return;

            try
            {
                xml = XElement.Load(OptionXmlFileName);
                xml.Elements("Option").Last().Add(new XElement(name, value.ToString()));
                
                xml.Save(OptionXmlFileName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the int overload, storing the value as True or False text.
        /// </summary>
        private void AddOptionElement(String name, Boolean value)
        {
            XElement xml = XElement.Load(OptionXmlFileName);
            XElement xmlRoot = xml.Element("Option");
            var properties = from el in xmlRoot.Elements(name)
                             select el;

            int cnt = 0;
            foreach (XElement el in properties)
            {
                cnt++;
            }

            if (cnt > 0)
                return;

            try
            {
                xml = XElement.Load(OptionXmlFileName);
                xml.Elements("Option").Last().Add(new XElement(name, value.ToString()));

                xml.Save(OptionXmlFileName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same check-then-append, but in the Others section and with free text.
        /// </summary>
        private void AddOthersElement(String name, String value)
        {
            XElement xml = XElement.Load(OptionXmlFileName);
            XElement xmlRoot = xml.Element("Others");
            var properties = from el in xmlRoot.Elements(name)
                             select el;

            int cnt = 0;
            foreach (XElement el in properties)
            {
                cnt++;
            }

            if (cnt > 0)
                return;

            try
            {
                xml = XElement.Load(OptionXmlFileName);
                xml.Elements("Others").Last().Add(new XElement(name, value.ToString()));

                xml.Save(OptionXmlFileName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the text of the first matching element under Others, or an empty string when the
        /// file, section or element is missing; it never writes a default.
        /// </summary>
        public String GetStringOptionProperties(string name)
        {
            try
            {
                XElement xml = XElement.Load(OptionXmlFileName);
                XElement xmlRoot = xml.Element("Others");
                var properties = from el in xmlRoot.Elements(name)
                                 select el;

                foreach (XElement el in properties)
                {
                    return el.Value;
                }

            }
            catch
            {

            }
            return "";
        }

        public void SetStringOptionProperties(string name, String data)
        {
            try
            {
                // Ensures the element exists, then overwrites the first match and saves; failures
                // are swallowed.
                AddOthersElement(name, data);
                XElement xml = XElement.Load(OptionXmlFileName);
                XElement xmlRoot = xml.Element("Others");
                var properties = from el in xmlRoot.Elements(name)
                                 select el;

                foreach (XElement el in properties)
                {
                    el.Value = data;
                    xml.Save(OptionXmlFileName);

                    break;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// The setter writes to the file before notifying, so a handler that reads the property
        /// sees the new value.
        /// </summary>
        public Boolean RefreshOnStatus
        {
            set
            {
                SetOptionProperties("RefreshOn", value);
                this.OnPropertyChanged("RefreshOnStatus");
            }
            get
            {
                return GetOptionProperties("RefreshOn");
            }
        }

        /// <summary>
        /// Reads go through GetOptionIntProperties, which converts to Int32, so every value the
        /// setter stores reads back.
        /// </summary>
        public int RefreshIntervalVal
        {
            set
            {                
                SetOptionIntProperties("RefreshInterval", value);
                this.OnPropertyChanged("RefreshIntervalVal");
            }

            get
            {
                return GetOptionIntProperties("RefreshInterval");                
            }
        }

        public Boolean SoundStatus
        {
            set
            {
                SetOptionProperties("Sound", value);
                this.OnPropertyChanged("SoundStatus");
            }
            get
            {
                return GetOptionProperties("Sound");
            }
        }
        public Boolean UserTitleStatus
        {
            set
            {
                SetOptionProperties("UserTitle", value);
                this.OnPropertyChanged("UserTitleStatus");
            }
            get
            {
                return GetOptionProperties("UserTitle");
            }
        }


        /// <summary>
        /// Title sits directly under the root, not in Option. The setter raises PropertyChanged
        /// only after a successful save; the getter returns Media when the file or element cannot
        /// be read.
        /// </summary>
        public String Title
        {
            set
            {
                try
                {
                    XElement xml = XElement.Load(OptionXmlFileName);

                    XElement xmlTitle = xml.Element("Title");
                    xmlTitle.Value = value;

                    xml.Save(OptionXmlFileName);
                    this.OnPropertyChanged("Title");
                }
                catch (Exception)
                {
                }
            }
            get
            {
                try
                {
                    XElement xml = XElement.Load(OptionXmlFileName);

                    XElement xmlTitle = xml.Element("Title");
                    return xmlTitle.Value;
                }
                catch
                {
                    return "Media";
                }

            }
        }


		/// <summary>
		/// Stored as True or False text in the Others section rather than in Option; the getter
		/// treats an empty or any other value as false and may read the file twice.
		/// </summary>
		public Boolean EvravelStartShareingStatus
        {
			set
			{
				SetStringOptionProperties("EvravelStartShareingStatus", value.ToString());
			}
            get
            {
				if (GetStringOptionProperties("EvravelStartShareingStatus") == "")
				{
					
					return false;
				} else if (GetStringOptionProperties("EvravelStartShareingStatus") == "True")
					return true;
				else
                    return false;
            }
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			// With no subscribers the event is null and nothing is raised.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
	
}
