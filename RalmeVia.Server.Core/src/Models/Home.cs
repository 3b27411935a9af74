/*
 * Page data for the home view: menu items with a name and URL, which the constructor creates as an
 * empty list, and an updater port number.
 */
using System.Collections.Generic;

namespace RalmeVia.Server.Core.Models
{
    public class HomeModel
    {
        public HomeModel()
        {
            Items = new List<MenuItemModel>();
        }

        public List<MenuItemModel> Items { get; set; }

        public int UpdaterPort { get; set; }
    }

    public class MenuItemModel
    {
        public string Name { get; set; }

        public string Url { get; set; }
    }
}
