// Stand-in for the host client framework: only what the add-in calls, and what a host needs to run it.
using System;
using System.Collections.Generic;
using System.Xml;
using LanveTec.ENFramework.Client;

namespace LanveTec.ENFramework
{
    /// <summary>A field of a section.</summary>
    public interface IField
    {
        string Name { get; }
    }

    /// <summary>A piece of a section's content, such as a table row.</summary>
    public interface IENContentObject
    {
    }

    public enum AnnotationLevel
    {
        None,
        Annotated
    }

    public class CollectionState
    {
        public AnnotationLevel ExistingAnnotationLevel { get; set; }
    }

    /// <summary>The notebook page that holds the sections.</summary>
    public interface ICollection
    {
        bool IsEditable { get; }
        CollectionState State { get; }
        string OwnerKey { get; }
        ENCConnection Connection { get; }
    }

    public class ENCollection : ICollection
    {
        public bool IsEditable { get; set; }
        public CollectionState State { get; set; }
        public string OwnerKey { get; set; }
        public ENCConnection Connection { get; set; }
    }

    /// <summary>What the client gives an add-in: its name, the object it listens to and the connection.</summary>
    public class AddinHost
    {
        public string Name { get; set; }
        public object Container { get; set; }
        public ENCConnection Connection { get; set; }
    }

    public abstract class ENAddin
    {
        protected ENAddin(AddinHost host)
        {
            this.Host = host;
        }

        public AddinHost Host { get; private set; }

        public ENCConnection Connection
        {
            get { return this.Host.Connection; }
        }
    }

    /// <summary>An add-in whose configuration is one XML element named NodeName.</summary>
    public abstract class XmlConfigAddin : ENAddin
    {
        protected XmlConfigAddin(AddinHost host) : base(host)
        {
            this.ConfigXmlElement = new XmlDocument().CreateElement(this.NodeName);
        }

        /// <summary>Hands the saved configuration to UpdateMembers.</summary>
        protected XmlConfigAddin(AddinHost host, XmlElement initialData) : this(host)
        {
            this.UpdateMembers(initialData);
        }

        public XmlElement ConfigXmlElement { get; set; }

        protected abstract string NodeName { get; }

        protected abstract void UpdateMembers(XmlElement contents);
    }

    public class FrameworkException : Exception
    {
        public FrameworkException(string message) : base(message) { }
    }

    public static class ENLogWriter
    {
        public static void Log(ENCConnection connection, string message)
        {
            connection.WriteLogStream(message);
        }
    }

    /// <summary>Builds the command documents that ENCConnection.DoCommands carries.</summary>
    public static class XmlCommand
    {
        private static readonly List<object> objects = new List<object>();

        public static XmlElement AppendCommand(XmlDocument doc, string verb)
        {
            XmlNode commands = doc.DocumentElement ?? doc.AppendChild(doc.CreateElement("commands"));
            return (XmlElement)commands.AppendChild(doc.CreateElement(verb));
        }

        /// <summary>Names the object that handles the command.</summary>
        public static void AppendObjectNode(object obj, XmlElement node)
        {
            int id = objects.IndexOf(obj);
            if (id < 0)
            {
                id = objects.Count;
                objects.Add(obj);
            }
            XmlElement objectNode = (XmlElement)node.AppendChild(node.OwnerDocument.CreateElement("object"));
            objectNode.SetAttribute("id", id.ToString());
        }

        internal static object GetObject(XmlElement node)
        {
            return objects[int.Parse(((XmlElement)node.SelectSingleNode("object")).GetAttribute("id"))];
        }
    }
}
