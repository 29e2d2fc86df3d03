// Stand-in for the host client framework: only what the add-in calls, and what a host needs to raise its events.
using System;
using System.Collections.Generic;
using System.Xml;
using LanveTec.ENFramework.Server;

namespace LanveTec.ENFramework.Client
{
    public class ENSession
    {
        /// <summary>The user's sign-on ticket.</summary>
        public object Tag { get; set; }
    }

    public class ENCConnection
    {
        public ENCConnection()
        {
            this.Session = new ENSession();
        }

        public ENSession Session { get; private set; }

        public string LoggedInUserKey { get; set; }

        public void WriteLogStream(string message)
        {
            Console.Error.WriteLine(message);
        }

        /// <summary>Hands each command to the handler its object node names, in this process.</summary>
        public XmlElement DoCommands(XmlDocument commands)
        {
            XmlDocument resultDoc = new XmlDocument();
            XmlElement result = null;
            foreach (XmlElement verbNode in commands.DocumentElement.ChildNodes)
                result = ((IENCommandHandler)XmlCommand.GetObject(verbNode)).DoCommand(verbNode, resultDoc);
            return result;
        }
    }

    public interface IENCConfigurableAddin
    {
        /// <summary>Shows the add-in's properties dialog; true when the configuration changed.</summary>
        bool Properties();
    }

    public class SectionSet
    {
        public ICollection Collection { get; set; }
    }

    /// <summary>One field's part of a section; Tag is a TableSectionCell or a PropertyListCell.</summary>
    public class SectionCell
    {
        public IField Field { get; set; }
        public object Tag { get; set; }
        public SectionSet SectionSet { get; set; }
    }

    public class SectionCellEventArgs : EventArgs
    {
        public SectionCell SectionCell { get; set; }
    }

    public class ContentChangedEventArgs : EventArgs
    {
        public IEnumerable<IENContentObject> ChangedContents { get; set; }
    }

    public class ENCSectionConfiguration
    {
        public event EventHandler<ContentChangedEventArgs> ContentChanged;

        public void OnContentChanged(ContentChangedEventArgs e)
        {
            this.ContentChanged?.Invoke(this, e);
        }
    }

    /// <summary>A field on the client; Tag is its TableField or PropertyListField.</summary>
    public class ENCField : IField
    {
        public ENCField()
        {
            this.SectionConfiguration = new ENCSectionConfiguration();
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public ENCSectionConfiguration SectionConfiguration { get; private set; }

        public event EventHandler<SectionCellEventArgs> Show;

        /// <summary>Raises Show with the field's grid control as sender.</summary>
        public void OnShow(object gridControl, SectionCellEventArgs e)
        {
            this.Show?.Invoke(gridControl, e);
        }
    }
}
