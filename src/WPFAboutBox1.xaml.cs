/*
 * Supplies application information for display on this page. Each text value comes from the
 * executing assembly's attributes first. When that gives an empty string, it falls back to an XML
 * document held in the page resource "aboutProvider", queried by XPath under ApplicationInfo. The
 * version is taken from the assembly name, and the XML is read only when that has none. The XML
 * document is looked up lazily and cached once it is found.
 */
using System;
using System.Reflection;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace UniLogNav
{
	public partial class WPFAboutBox1:Page
	{
        private const string propertyNameTitle = "Title";
        private const string propertyNameDescription = "Description";
        private const string propertyNameProduct = "Product";
        private const string propertyNameCopyright = "Copyright";
        private const string propertyNameCompany = "Company";

        private const string xPathRoot = "ApplicationInfo/";
        private const string xPathTitle = xPathRoot + propertyNameTitle;
        private const string xPathVersion = xPathRoot + "Version";
        private const string xPathDescription = xPathRoot + propertyNameDescription;
        private const string xPathProduct = xPathRoot + propertyNameProduct;
        private const string xPathCopyright = xPathRoot + propertyNameCopyright;
        private const string xPathCompany = xPathRoot + propertyNameCompany;
        private const string xPathLink = xPathRoot + "Link";
        /// <summary>
        /// Selects the Uri attribute of the Link element, which GetLogicalResourceString reads
        /// through node.Value rather than InnerText.
        /// </summary>
        private const string xPathLinkUri = xPathLink + "/@Uri";

        #region Private Fields
        /// <summary>
        /// Stays null until ResourceXmlDocument finds a loaded provider; while it is null, each
        /// read repeats the resource lookup.
        /// </summary>
        private XmlDocument xmlDoc = null;
        #endregion

        #region Construction
        public WPFAboutBox1()
		{
			this.InitializeComponent();
		}
        #endregion

        #region Public Properties
        public string ProductTitle
        {
            get
            {
                string value = CalculatePropertyValue<AssemblyTitleAttribute>(propertyNameTitle, xPathTitle);

                // If no AssemblyTitle attribute was found in the assembly, return the .EXE's name.
                if (string.IsNullOrEmpty(value))
                {
                    value = System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
                }

                return value;
            }
        }

        public string Version
        {
            get
            {
                string version = string.Empty;

                System.Version v = Assembly.GetExecutingAssembly().GetName().Version;
                if (null != v)
                {
                    version = v.ToString();
                }
                else
                {
                    version = GetLogicalResourceString(xPathVersion);
                }

                return version;
            }
        }

        public string Description
        {
            get { return CalculatePropertyValue<AssemblyDescriptionAttribute>(propertyNameDescription, xPathDescription); }
        }

        public string Product
        {
            get { return CalculatePropertyValue<AssemblyProductAttribute>(propertyNameProduct, xPathProduct); }
        }

        public string Copyright
        {
            get { return CalculatePropertyValue<AssemblyCopyrightAttribute>(propertyNameCopyright, xPathCopyright); }
        }

        public string Company
        {
            get { return CalculatePropertyValue<AssemblyCompanyAttribute>(propertyNameCompany, xPathCompany); }
        }

        public string LinkText
        {
            get { return GetLogicalResourceString(xPathLink); }
        }

        public string LinkUri
        {
            get { return GetLogicalResourceString(xPathLinkUri); }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// We obtain the exe version info based on our current assembly attributes.
        /// If that is not the way we want to go about this then we need to perform the appropriate calls here
        /// to obtain the assembly title.
        /// </summary>
        /// <typeparam name="T">Type of the Assembly attribute we are seeking.</typeparam>
        /// <param name="propertyName">The string name of the property that this type of attribute exposes.</param>
        /// <param name="xpathQuery">The string XPath query used to seek the appropriate value in the logical resource in case the actual assembly attribute will not provide us being met.</param>
        /// <returns>The string value of the requested property.</returns>
        private string CalculatePropertyValue<T>(string propertyName, string xpathQuery)
        {
            string value = string.Empty;
            // GetCustomAttributes(false) returns every assembly-level attribute; the loop stops at
            // the first one of type T even if it lacks the named property.
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(false);
            foreach (object o in attributes)
            {
                if (o is T)
                {
                    T aT = (T)o;
                    PropertyInfo pi = aT.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
                    if (null != pi)
                    {
                        // A non-string property value makes this null, and null is not equal to
                        // string.Empty, so the XML fallback below is then skipped.
                        value = pi.GetValue(aT, null) as string;
                    }

                    break;
                }
            }

            // Only an exactly empty result, which also covers the case where no matching attribute
            // exists, falls back to the XML resource.
            if (string.Empty == value)
            {
                value = GetLogicalResourceString(xpathQuery);
            }

            return value;
        }

        protected virtual XmlDocument ResourceXmlDocument
        {
            get
            {
                if (null == xmlDoc)
                {
                    // TryFindResource searches this element, its ancestors and the application
                    // resources, and returns null instead of throwing when the key is absent.
                    XmlDataProvider xmlProvider = this.TryFindResource("aboutProvider") as XmlDataProvider;
                    if (null != xmlProvider)
                    {
                        // Document stays null until the provider has loaded its data, so an early
                        // read leaves xmlDoc null and a later read tries again.
                        xmlDoc = xmlProvider.Document;
                    }
                }

                return xmlDoc;
            }
        }

        protected virtual string GetLogicalResourceString(string xpathQuery)
        {
            string value = string.Empty;
            XmlDocument doc = ResourceXmlDocument;
            if (null != doc)
            {
                XmlNode node = doc.SelectSingleNode(xpathQuery);
                if (null != node)
                {
                    // An attribute node, as from the /@Uri query, gives its value; an element
                    // gives the joined text of all its descendants.
                    if (node is XmlAttribute)
                    {
                        value = node.Value;
                    }
                    else
                    {
                        value = node.InnerText;
                    }
                }
            }

            return value;
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
		{

		}

	}
}
