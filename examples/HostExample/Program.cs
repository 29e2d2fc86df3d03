/*
 * Loads a page file and builds a Page on it. Runs the one action named by the second argument,
 * then prints the resulting fixed values. Only configure writes the file back, and only when the
 * dialog reports a change. Usage errors and unknown actions return 2 before anything is printed.
 */
using System;
using System.Xml;

namespace HostExample
{
    /// <summary>
    /// Loads the add-in on the field of a page file, performs one action and prints the fixed values.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms dialogs opened by configure need a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2 || (args[1] == "addproperty" && args.Length < 3))
            {
                Console.Error.WriteLine("usage: HostExample.exe PAGE_FILE show|addrow|addproperty NAME|configure");
                return 2;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(args[0]);
            Page page = new Page(doc);
            switch (args[1])
            {
                case "show":
                    page.Show();
                    break;
                case "addrow":
                    page.AddRow(true);
                    break;
                case "addproperty":
                    // A property added here is always both text and fixed-values.
                    page.AddProperty(args[2], true, true);
                    break;
                case "configure":
                    if (page.Configure())
                        doc.Save(args[0]);
                    break;
                default:
                    Console.Error.WriteLine("unknown action: " + args[1]);
                    return 2;
            }
            Console.Write(page.FixedValues());
            return 0;
        }
    }
}
