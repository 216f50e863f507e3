using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Cybebex;

namespace GartaTec
{
    /// <summary>
    /// XML model of the configuration's conf/menu.xml (root "application") and of the menus the
    /// server sends in ArrayOfMenus. Every value is an attribute except the child menus, the
    /// action and its form items, which are elements.
    /// </summary>
    public class ClientMenu
    {
        [XmlRoot("application")]
        public class application
        {
            [XmlElement("menu")]
            public ObservableCollection<menu> menu = new ObservableCollection<menu>();

            [XmlElement("options")]
            public applicationOptions options = new applicationOptions();
        }

        /// <summary>
        /// The options menu (action bar overflow); its "Edit" entry holds the settings form.
        /// </summary>
        public class applicationOptions
        {
            [XmlElement("menu")]
            public ObservableCollection<menu> menu = new ObservableCollection<menu>();
        }

        [XmlRoot("menu")]
        public class menu
        {
            [XmlAttribute] public string name;
            [XmlAttribute] public string str_resource;
            [XmlAttribute] public string img_resource;
            [XmlAttribute] public string infotext;
            [XmlAttribute] public string langconfvar;
            /// <summary>Null or non-zero shows the item; "0" hides it (LoadMenu.RemoveInvisible).</summary>
            [XmlAttribute] public string visible;
            /// <summary>"1" section header, "3" swipeable rule row, anything else a plain row.</summary>
            [XmlAttribute] public string Menutype;
            [XmlAttribute] public int id;
            [XmlAttribute] public int presetrule;
            [XmlAttribute] public int Static;
            [XmlAttribute] public int StaticId;
            [XmlAttribute] public int timeid;
            [XmlAttribute] public int activated;
            [XmlAttribute] public bool companyrule;

            [XmlElement("action")]
            public menuAction action;

            /// <summary>Sub menus: the nested "menu" elements.</summary>
            [XmlElement("menu")]
            public ObservableCollection<menu> menu1 = new ObservableCollection<menu>();

            /// <summary>Device-side state: the item's request is running or its status is set.</summary>
            [XmlIgnore]
            public bool Active;

            public bool HasMotherStatus(int motherstat)
            {
                return action != null && action.motherstat.ToInt() == motherstat;
            }

            public bool HasSubMenuOrFormItem()
            {
                return (menu1 != null && menu1.Count > 0) || (action != null && action.formitem != null && action.formitem.Length > 0);
            }
        }

        public class menuAction
        {
            [XmlAttribute] public string data;
            [XmlAttribute] public string databackup;
            [XmlAttribute] public string dobackupalways;
            [XmlAttribute] public string statusconfvar;
            [XmlAttribute] public string statusconfval;
            [XmlAttribute] public string removeitem;
            [XmlAttribute] public string motherstat;
            [XmlAttribute] public string forwardtype;
            [XmlAttribute] public string forwardsubtype;
            /// <summary>"1" gives 24-hour times and dates in the form's result.</summary>
            [XmlAttribute] public string ct;

            [XmlElement("formitem")]
            public menuActionFormitem[] formitem;
        }

        public class menuActionFormitem
        {
            [XmlAttribute] public string name;
            [XmlAttribute] public string type;
            [XmlAttribute] public string str_resource;
            [XmlAttribute] public string infotext;
            [XmlAttribute] public string minLength;
            [XmlAttribute] public string maxLength;
            [XmlAttribute] public string minVal;
            [XmlAttribute] public string maxVal;
        }

        /// <summary>
        /// Returns a new list where every run of preset rules of one kind (static, timed, own) is
        /// preceded by a header item (Menutype "1"). Items already headers are dropped first.
        /// </summary>
        public static ObservableCollection<menu> AddQikRuleHeaders(ObservableCollection<menu> menus)
        {
            var ret = new ObservableCollection<menu>();
            string last = null;
            foreach (menu m in menus.Where(x => x.Menutype != "1"))
            {
                string head = m.Static != 0 ? "staticrules" : m.timeid != 0 ? "timerules" : "rules";
                if (m.presetrule == 1 && head != last)
                    ret.Add(new menu { name = head, str_resource = head, Menutype = "1" });
                if (m.presetrule == 1)
                    last = head;
                ret.Add(m);
            }
            return ret;
        }

        /// <summary>
        /// The sub menu of the first item (at any depth) with the given name, or null.
        /// </summary>
        public static ObservableCollection<menu> GetMenuByName(ObservableCollection<menu> menus, string name)
        {
            if (menus == null)
                return null;
            foreach (menu m in menus)
            {
                if (m.name == name)
                    return m.menu1;
                var sub = GetMenuByName(m.menu1, name);
                if (sub != null)
                    return sub;
            }
            return null;
        }
    }
}
