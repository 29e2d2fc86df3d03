// Stand-in for the host client framework: only what the add-in calls.
using System.Xml;

namespace LanveTec.ENFramework.Server
{
    /// <summary>An object that handles the commands sent to the server for it.</summary>
    public interface IENCommandHandler
    {
        XmlElement DoCommand(XmlElement verbNode, XmlDocument resultDoc);
    }
}
