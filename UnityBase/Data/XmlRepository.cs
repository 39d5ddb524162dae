// UnityBase framework: a table read from an XML text asset, one row per element under the root element.
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace UnityBase.Data
{
    public abstract class XmlRepository<T>
    {
        protected List<T> DataList = new List<T>();

        /// <summary>Adds one row, made by CreateData from the element's attributes, for each element under the root.</summary>
        protected void Load(TextAsset m_Xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(m_Xml.text);
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    DataList.Add(CreateData(node.Attributes));
                }
            }
        }

        protected abstract T CreateData(XmlAttributeCollection m_node);
    }
}
