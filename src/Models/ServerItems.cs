/*
 * Holds media servers for binding, each wrapped so that a list shows it by its server's Name.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DMCStack.MediaServer;

namespace Evravel.Models
{
    public class ServerItems : ObservableCollection<ServerUIItem>
    {
        public ServerItems()
            : base()
        { 
        }
    }

    public class ServerUIItem
    {
        public Server server { get; set; }

        public ServerUIItem(Server s)
        {
            server = s;
        }

        /// <summary>
        /// Lists without an item template call this, so each server appears under its name.
        /// </summary>
        public override string ToString()
        {
            return server.Name;
        }
    }
}
