/*
 * Reads and writes print page-setup values (header, footer and four margins) stored as values
 * under a fixed key in the current user's registry hive. Each property opens the key, reads or
 * writes one named value and closes it again, so nothing is cached between calls. CreateMemento
 * copies all six values into a PageSetupMemento, and RestoreMemento writes them back, which lets a
 * caller change the settings temporarily and put the earlier ones back afterwards.
 */
using Microsoft.Win32;

namespace DataDynamics.ActiveReports.WebBrowser
{
    internal class PageSetupSettings
    {
        public string Footer
        {
            get
            {
                // Returns the stored value converted to text.
                return GetValue("footer").ToString();
            }
            set
            {
                SetValue("footer", value);
            }
        }

        public string Header
        {
            get
            {
                return GetValue("header").ToString();
            }
            set
            {
                SetValue("header", value);
            }
        }

        public string MarginBottom
        {
            get
            {
                return GetValue("margin_bottom").ToString();
            }
            set
            {
                SetValue("margin_bottom", value);
            }
        }

        public string MarginLeft
        {
            get
            {
                return GetValue("margin_left").ToString();
            }
            set
            {
                SetValue("margin_left", value);
            }
        }

        public string MarginRight
        {
            get
            {
                return GetValue("margin_right").ToString();
            }
            set
            {
                SetValue("margin_right", value);
            }
        }

        public string MarginTop
        {
            get
            {
                return GetValue("margin_top").ToString();
            }
            set
            {
                SetValue("margin_top", value);
            }
        }

        /// <summary>
        /// Reads each of the six values from the registry once and stores them in a new memento.
        /// </summary>
        public PageSetupMemento CreateMemento()
        {
            return new PageSetupMemento
            {
                Footer = Footer,
                Header = Header,
                MarginBottom = MarginBottom,
                MarginLeft = MarginLeft,
                MarginRight = MarginRight,
                MarginTop = MarginTop
            };
        }

        /// <summary>
        /// Writes each saved value back, one registry write per property.
        /// </summary>
        public void RestoreMemento(PageSetupMemento memento)
        {
            Footer = memento.Footer;
            Header = memento.Header;
            MarginBottom = memento.MarginBottom;
            MarginLeft = memento.MarginLeft;
            MarginRight = memento.MarginRight;
            MarginTop = memento.MarginTop;
        }

        /// <summary>
        /// Opens the key for writing, sets the named value and closes the key after every single
        /// write.
        /// </summary>
        private void SetValue(string key, object val)
        {
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(pageSetupKey, true);
            regKey.SetValue(key, val);
            regKey.Close();
        }

        private object GetValue(string key)
        {
            object val = null;
            // The key is opened writable here too, although this method only reads from it.
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(pageSetupKey, true);
            val = regKey.GetValue(key);
            regKey.Close();
            return val;
        }

        private readonly string pageSetupKey = "Software\\Microsoft\\Internet Explorer\\PageSetup";

        public PageSetupSettings()
        {
        }
    }

    /// <summary>
    /// Plain value holder for the six page-setup strings; being a struct, each assignment of a
    /// memento copies all six fields.
    /// </summary>
    internal struct PageSetupMemento
    {
        private string footer;
        private string header;
        private string marginBottom;
        private string marginLeft;
        private string marginRight;
        private string marginTop;

        internal string Footer
        {
            get
            {
                return footer;
            }
            set
            {
                footer = value;
            }
        }

        internal string Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
            }
        }

        internal string MarginBottom
        {
            get
            {
                return marginBottom;
            }
            set
            {
                marginBottom = value;
            }
        }

        internal string MarginLeft
        {
            get
            {
                return marginLeft;
            }
            set
            {
                marginLeft = value;
            }
        }

        internal string MarginRight
        {
            get
            {
                return marginRight;
            }
            set
            {
                marginRight = value;
            }
        }

        internal string MarginTop
        {
            get
            {
                return marginTop;
            }
            set
            {
                marginTop = value;
            }
        }

        internal PageSetupMemento(string footer, string header, string marginBottom, string marginLeft, string marginRight, string marginTop)
        {
            this.footer = footer;
            this.header = header;
            this.marginBottom = marginBottom;
            this.marginLeft = marginLeft;
            this.marginRight = marginRight;
            this.marginTop = marginTop;
        }
    }
}
