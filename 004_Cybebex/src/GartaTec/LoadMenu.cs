/*
 * Loads a menu tree from an XML file into one static field, then searches and changes it in place.
 * GetMenu must run first: it deserializes the file into totmenu and rewrites item labels through
 * UpdateLangConfVars. Most other methods walk totmenu.menu, or for some lookups
 * totmenu.options.menu, through at most three levels: the top-level items, their menu1 children
 * and those children's menu1 children. Flags written here, such as Active and visible, land on the
 * shared menu objects, so every holder of the tree sees them. A parent with exactly two children
 * whose first child names a config variable is treated as a toggle, and one child or its image is
 * chosen from that variable's value; VerifyField separately checks user input against a form
 * item's limits.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Schema;
using TeltaLix;
using Cybebex;

namespace GartaTec
{
    public static partial class LoadMenu
    {
        /// <summary>
        /// Root of the loaded tree; it is null until GetMenu succeeds. Several methods below
        /// (ClearMenuByMotherStatus, GetMenuListByMotherStat, GetMenuByMotherStat, the
        /// SetMenuitemHidden and GetMenuitem methods, GetForwardCommand) dereference it without a
        /// null check, so they must only be called after a successful load.
        /// </summary>
        public static ClientMenu.application totmenu;


        /// <summary>
        /// Returns a copy of the list without the first item whose lower-cased name contains "mex".
        /// For example, with names "Main", "Mexico" and "MEXT", only "Mexico" is removed. The
        /// caller's collection is left as it was, and every name in the list must be non-null.
        /// </summary>
        public static ObservableCollection<ClientMenu.menu> RemoveMex(ObservableCollection<ClientMenu.menu> arrayin)
        {
            // The copy is a new collection that holds the same menu objects, so removing an entry
            // does not change the caller's list.
            ObservableCollection<ClientMenu.menu> temparray = new ObservableCollection<ClientMenu.menu>(arrayin);
            int delindex = -1;
            for(int i = 0; i < temparray.Count; i++)
            {
                if (temparray[i].name.ToLower().Contains("mex"))
                {
                    delindex = i;
                    // Stopping at the first hit means any later matching items stay in the result.
                    break;
                }
            }

            if (delindex != -1)
            {
                temparray.RemoveAt(delindex);
            }

            return temparray;

        }



        /// <summary>
        /// Forwards to the name-based overload, so menuin must not be null.
        /// </summary>
        public static ObservableCollection<ClientMenu.menu> SettMenuActiveInactive(ClientMenu.menu menuin, bool active, ObservableCollection<ClientMenu.menu> menus = null)
        {            
           return SettMenuActiveInactive(menuin.name, active, menus);
        }

        /// <summary>
        /// Searches each top-level item, then its children, then its grandchildren, in that order,
        /// before moving on to the next top-level item. It sets Active on the first item whose name
        /// equals the given name exactly, with case counting. The collection it searched is
        /// returned, not a copy. Nothing changes if there is no match. Names at each visited level
        /// must be non-null.
        /// </summary>
        public static ObservableCollection<ClientMenu.menu> SettMenuActiveInactive(string name, bool active, ObservableCollection<ClientMenu.menu> menus = null)
        {
            if (menus == null)
            {
                // With no list given, the change goes straight into the shared loaded tree.
                menus = totmenu.menu;
            }

            for (int i = 0; i < menus.Count; i++)
            {
                if (menus[i].name.Equals(name))
                {
                    menus[i].Active = active;
                    // Returning at the first match means duplicate names found later or deeper
                    // keep their old Active value.
                    return menus;
                }
                else
                {
                    if (menus[i].menu1 != null && menus[i].menu1.Count > 0)
                    {
                        for (int j = 0; j < menus[i].menu1.Count; j++)
                        {
                            if (menus[i].menu1[j].name.Equals(name))
                            {
                                menus[i].menu1[j].Active = active;
                                return menus;
                            }
                            else
                            {
                                if (menus[i].menu1[j].menu1 != null && menus[i].menu1[j].menu1.Count > 0)
                                {
                                    for (int k = 0; k < menus[i].menu1[j].menu1.Count; k++)
                                    {
                                        if (menus[i].menu1[j].menu1[k].name.Equals(name))
                                        {
                                            menus[i].menu1[j].menu1[k].Active = active;
                                            return menus;
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            return menus;

        }


        /// <summary>
        /// Keeps only the top-level items that have no visible value or whose visible converts to a
        /// non-zero number. Items marked "0" by SetMenuitemHiddenByMotherStatus or
        /// SetMenuitemHiddenByName are dropped. The children of kept items pass through unfiltered.
        /// </summary>
        public static ObservableCollection<ClientMenu.menu> RemoveInvisible(ObservableCollection<ClientMenu.menu> arrayin)
        {
            ObservableCollection<ClientMenu.menu> retarray = new ObservableCollection<ClientMenu.menu>();

            for (int i = 0; i < arrayin.Count; i++)
            {
                if (arrayin[i].visible == null || arrayin[i].visible.ToInt() != 0)
                {
                    retarray.Add(arrayin[i]);
                }
            }


            return retarray;
        }

        /// <summary>
        /// An item counts as a toggle only if it has exactly two children and the first child has
        /// an action with a non-blank statusconfvar. The second child is not inspected.
        /// </summary>
        public static bool IsToggleMenu(ClientMenu.menu m)
        {
            if (m.menu1 != null && m.menu1.Count == 2)
            {
                ClientMenu.menu m1 = m.menu1[0];
                ClientMenu.menu m2 = m.menu1[1];
                if (m1.action != null && !String.IsNullOrWhiteSpace(m1.action.statusconfvar))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For a toggle, returns one of its two children; any other item is returned unchanged.
        /// With removeitem "1" on the first child (surrounding spaces allowed), a true config value
        /// gives the first child and false gives the second. Without it, true gives the second
        /// child and false gives the first.
        /// </summary>
        public static ClientMenu.menu CheckToggleReplace(ClientMenu.menu m)
        {
            if (IsToggleMenu(m))
            {
                ClientMenu.menu m1 = m.menu1[0];
                ClientMenu.menu m2 = m.menu1[1];
                // The config variable named on the first child decides the choice for the whole
                // pair.
                bool statusconfvalbool = ConfClass.GetConfBool(m1.action.statusconfvar);
                
                if (!String.IsNullOrWhiteSpace(m1.action.removeitem) && m1.action.removeitem.Trim().Equals("1"))
                {
                    if (statusconfvalbool)
                        return m1;
                    else
                        return m2;
                }
                else
                {
                    if (statusconfvalbool)
                        return m2;
                    else
                        return m1;
                }
            }
            else
            {
                return m;
            }

        }

        /// <summary>
        /// Returns true with errmsg cleared when the value fits the form item's limits. Otherwise
        /// it returns false with a translated message followed by the limit. Types not listed in
        /// the switch always pass. Only the type "Number" gets a numeric range check; the phone and
        /// extension types are checked by length only.
        /// </summary>
        public static bool VerifyField(ClientMenu.menuActionFormitem fm, string val, ref string errmsg)
        {
            switch (fm.type)
            {
                case "ExtensionNumber":
                case "Extension":
                case "ContactNumber":
                case "PhoneNumber":
                case "Number":
                    {
                        if (String.IsNullOrWhiteSpace(val))
                        {
                            // For number-like fields, a blank value is rejected only when a
                            // minimum length or a minimum value above zero is configured.
                            if (fm.minLength.ToInt() > 0)
                            {
                                //empty, but has minlength - error
                                errmsg = StringExtensions.translate("fieldnotblank");
                                return false;
                            }
                            if (fm.minVal.ToInt() > 0)
                            {
                                errmsg = StringExtensions.translate("fieldvaluenotlessthan") + " " + fm.minVal;
                                return false;
                            }
                            // Leaving the switch here means a blank value that passed the two
                            // checks above skips every length and range test.
                            break;
                        }
                        if (fm.minLength.ToInt() > val.Length)
                        {
                            // The message says "more than", so it shows the minimum minus one. For
                            // example, with minLength 3 and value "12", 3 > 2 fails and the
                            // message ends in "2".
                            errmsg = StringExtensions.translate("fieldcharactermorethan") + " " + (fm.minLength.ToInt() - 1);
                            return false;
                        }
                        // Fails when the value is longer than maxLength; the message shows
                        // maxLength itself because it says "less or equal".
                        if (fm.maxLength.ToInt() < val.Length)
                        {
                            errmsg = StringExtensions.translate("fieldcharslessorequal") + " " + fm.maxLength;
                            return false;
                        }
                        if (fm.type.Equals("Number"))
                        {
                            // Compares numeric values: with minVal 5 and value "3", 5 > 3 fails
                            // and the message reports 4. With maxVal 100 and value "150", the
                            // check below fails and reports 100.
                            if (fm.minVal.ToInt() > val.ToInt())
                            {
                                errmsg = StringExtensions.translate("fieldvaluemorethan") + " " + (fm.minVal.ToInt() - 1);
                                return false;
                            }
                            if (fm.maxVal.ToInt() < val.ToInt())
                            {
                                errmsg = StringExtensions.translate("fieldvaluelessorequal") + " " + fm.maxVal;
                                return false;
                            }
                        }
                        break;
                    }
                case "Input":
                    {
                        // Free-text fields have no value range; a blank value fails only when a
                        // minimum length above zero is set, and length limits apply only to
                        // non-blank text.
                        if (String.IsNullOrWhiteSpace(val))
                        {
                            if (fm.minLength.ToInt() > 0)
                            {
                                //empty, but has minlength - error
                                errmsg = StringExtensions.translate("fieldnotblank");
                                return false;
                            }
                        }
                        else
                        {
                            if (fm.minLength.ToInt() > val.Length)
                            {
                                errmsg = StringExtensions.translate("fieldcharactermorethan") + " " + (fm.minLength.ToInt() - 1);
                                return false;
                            }
                            if (fm.maxLength.ToInt() < val.Length)
                            {
                                errmsg = StringExtensions.translate("fieldcharslessorequal") + " " + fm.maxLength;
                                return false;
                            }
                        }
                        break;
                    }
            } //switch (fm.type)

            // Reached by every passing branch and by unlisted types, so the out message is always
            // reset on success.
            errmsg = String.Empty;
            return true;
        }

        /// <summary>
        /// Picks the image for an item, using the same toggle test as IsToggleMenu and the same
        /// config and removeitem inputs as CheckToggleReplace. The image always comes from the
        /// opposite child to the one CheckToggleReplace returns: with removeitem "1" and a true
        /// value, CheckToggleReplace gives the first child but this gives the second child's image.
        /// A non-toggle item gets its own img_resource.
        /// </summary>
        public static String CheckImageResource(ClientMenu.menu m)
        {

            if (m.menu1 != null && m.menu1.Count == 2)
            {
                ClientMenu.menu m1 = m.menu1[0];
                ClientMenu.menu m2 = m.menu1[1];
                if (m1.action != null && !String.IsNullOrWhiteSpace(m1.action.statusconfvar))
                {
                    bool statusconfvalbool = ConfClass.GetConfBool(m1.action.statusconfvar);
                    if (!String.IsNullOrWhiteSpace(m1.action.removeitem) && m1.action.removeitem.Trim().Equals("1"))
                    {
                        //true means second one (m2) is "on", statusconfvalbool true, then on is active
                        if (!statusconfvalbool)
                            return m1.img_resource;
                        else
                            return m2.img_resource;
                    }
                    else
                    {
                        if (!statusconfvalbool)
                            return m2.img_resource;
                        else
                            return m1.img_resource;
                    }

                }
            }
            return m.img_resource;
        }

        /// <summary>
        /// True only for names exactly "menutest" or "menutest2"; a null name gives false.
        /// GetPresetMenu uses this to find the preset menu.
        /// </summary>
        public static bool isQikRuleMenu(ClientMenu.menu menu)
        {
            if (menu.name != null)
            {
                if (menu.name.Equals("menutest") || menu.name.Equals("menutest2"))
                {

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Recomputes Active from the given status for every item that has an action, across all
        /// three levels. Items without an action keep their current Active value. It returns
        /// without effect when no tree is loaded.
        /// </summary>
        public static void SetMenuFromMyStatus(MobComm.UserStatus us)
        {
            if (totmenu == null || totmenu.menu == null)
                return;

            foreach (ClientMenu.menu m in totmenu.menu)
            {
                if (m.action != null)
                    m.Active = MobComm.IsMenuActive(m, us);
                if (m.menu1 != null && m.menu1.Count > 0)
                {
                    foreach (ClientMenu.menu m1 in m.menu1)
                    {
                        if (m1.action != null)
                        {
                            m1.Active = MobComm.IsMenuActive(m1, us);
                        }
                        if (m1.menu1 != null && m1.menu1.Count > 0)
                        {
                            foreach (ClientMenu.menu m2 in m1.menu1)
                            {
                                if (m2.action != null)
                                {
                                    m2.Active = MobComm.IsMenuActive(m2, us);
                                }

                            }


                        }

                    }
                }


            }


        }

        /// <summary>
        /// For every item with a non-blank langconfvar, across all three levels, replaces
        /// str_resource with "/" followed by the config string of that variable. For example,
        /// langconfvar "x" with config value "Hello" gives "/Hello". GetMenu calls it right after
        /// loading. It checks totmenu for null, but totmenu.menu must also be set.
        /// </summary>
        public static void UpdateLangConfVars()
        {
            if (totmenu == null)
                return;

            foreach (ClientMenu.menu m in totmenu.menu)
            {
                if (m.langconfvar != null && !m.langconfvar.Trim().Equals(""))
                    m.str_resource = "/" + ConfClass.GetConfString(m.langconfvar);
                if (m.menu1 != null && m.menu1.Count > 0)
                {
                    foreach (ClientMenu.menu m1 in m.menu1)
                    {
                        if (m1.langconfvar != null && !m1.langconfvar.Trim().Equals(""))
                            m1.str_resource = "/" + ConfClass.GetConfString(m1.langconfvar);
                        if (m1.menu1 != null && m1.menu1.Count > 0)
                        {
                            foreach (ClientMenu.menu m2 in m1.menu1)
                            {
                                if (m2.langconfvar != null && !m2.langconfvar.Trim().Equals(""))
                                    m2.str_resource = "/" + ConfClass.GetConfString(m2.langconfvar);

                            }


                        }

                    }
                }


            }


        }


        /// <summary>
        /// Clears Active on every item at any of the three levels whose action motherstat equals
        /// the argument. Unlike the name and visibility setters, it does not stop at the first
        /// match. It never sets Active to true.
        /// </summary>
        public static void ClearMenuByMotherStatus(int motherstat)
        {
            foreach (ClientMenu.menu m in totmenu.menu)
            {                
                if (m.action != null)
                {
                    if (motherstat == m.action.motherstat.ToInt())
                        m.Active = false; 
                }
                if (m.menu1 != null && m.menu1.Count > 0)
                {
                    foreach (ClientMenu.menu m1 in m.menu1)
                    {
                        if (m1.action != null)
                        {
                            if (motherstat == m1.action.motherstat.ToInt())
                                m1.Active = false;
                        }
                        if (m1.menu1 != null && m1.menu1.Count > 0)
                        {
                            foreach (ClientMenu.menu m2 in m1.menu1)
                            {
                                if (m2.action != null)
                                {
                                    if (motherstat == m2.action.motherstat.ToInt())
                                        m2.Active = false;
                                }
                            }


                        }

                    }
                }


            }


        }

        /// <summary>
        /// Finds texts for the group whose items carry the given motherstat. Both outputs start as
        /// "Not found". A top-level parent matches when its first child's action, or else its first
        /// grandchild's action, has that motherstat. overalltext then becomes the parent's
        /// translated label, and removestext the label of the first child with that motherstat and
        /// removeitem exactly "1". It returns true only once such a remove item is found.
        /// </summary>
        public static bool GetMenuListStringsByMotherStat(int motherstatus, ref string overalltext, ref string removestext)
        {
            overalltext = "Not found";
            removestext = "Not found";
            if (totmenu == null || totmenu.menu == null)
                return false;

            try
            {
                foreach (ClientMenu.menu m in totmenu.menu)
                {
                    if (m.menu1 != null && m.menu1.Count > 0)
                    {

                        // This branch is tried first; the else-if below is used only when the
                        // first child has no action or a different motherstat.
                        if (m.menu1[0].action != null && m.menu1[0].action.motherstat.ToInt() == motherstatus)
                        {
                            if (m.str_resource != null)
                                overalltext = m.str_resource.translate();
                            foreach (ClientMenu.menu m1 in m.menu1)
                            {
                                if (m1 != null)
                                {
                                    if (m1.action != null)
                                    {
                                        // removeitem is compared without trimming here, so " 1"
                                        // does not count, unlike in CheckToggleReplace.
                                        if (m1.action.removeitem != null)
                                        {
                                            if (m1.action.motherstat.ToInt() == motherstatus && m1.action.removeitem.Equals("1"))
                                            {
                                                if (m1.str_resource != null)
                                                    removestext = m1.str_resource.translate();
                                                return true;
                                            }
                                        }
                                    }
                                }

                            }
                            // A matched parent without a remove child moves on to the next parent;
                            // overalltext keeps its value unless a later parent also matches.
                            continue;
                        }
                        else if (m.menu1 != null && m.menu1.Count > 0 && m.menu1[0].menu1 != null && m.menu1[0].menu1.Count > 0 && m.menu1[0].menu1[0].action != null)
                        {
                            if (m.menu1[0].menu1[0].action.motherstat.ToInt() == motherstatus)
                            {
                                if (m.str_resource != null)
                                    overalltext = m.str_resource.translate();
                                // In this branch the match came from a grandchild, but the remove
                                // item is still looked for among the direct children in m.menu1.
                                foreach (ClientMenu.menu m1 in m.menu1)
                                {
                                    if (m1 != null)
                                    {
                                        if (m1.action != null)
                                        {
                                            if (m1.action.removeitem != null)
                                            {
                                                if (m1.action.motherstat.ToInt() == motherstatus && m1.action.removeitem.Equals("1"))
                                                {
                                                    if (m1.str_resource != null)
                                                        removestext = m1.str_resource.translate();
                                                    return true;
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // On an exception the outputs keep whatever was already written and the method
                // falls through to return false.
                Logging.WriteLogEntry(exc, "GetMenuListStringsByMotherStat", 2);

            }
            return false;


        }

        /// <summary>
        /// Returns the first submenu list whose first item's action has the given motherstat, and
        /// reports its depth in menulevel. A list of children of a top-level item gives 1, and a
        /// list of grandchildren gives 2. It returns null, leaving menulevel unchanged, when
        /// nothing matches.
        /// </summary>
        public static ObservableCollection<ClientMenu.menu> GetMenuListByMotherStat(int motherstatus, ref int menulevel)
        {
            int qikdbbsmenulevel = 0;
            ObservableCollection<ClientMenu.menu> menu = null;
            foreach (ClientMenu.menu m in totmenu.menu)
            {
                if (m.menu1 != null && m.menu1.Count > 0)
                {
                    // The counter goes to 1 while the parent's own child list is tested, to 2
                    // while the grandchild lists are tested, and the two decrements bring it back
                    // to 0. Every top-level parent therefore starts from the same base, and items
                    // without children never change it.
                    qikdbbsmenulevel++;
                    if (m.menu1[0].action != null && m.menu1[0].action.motherstat.ToInt() == motherstatus)
                    {
                        menu = m.menu1;
                        menulevel = qikdbbsmenulevel;
                        return menu;
                    }
                    qikdbbsmenulevel++;
                    foreach (ClientMenu.menu m1 in m.menu1)
                    {
                        if (m1.menu1 != null && m1.menu1.Count > 0 && m1.menu1[0].action != null)
                        {
                            if (m1.menu1[0].action.motherstat.ToInt() == motherstatus)
                            {
                                menu = m1.menu1;
                                menulevel = qikdbbsmenulevel;
                                return menu;
                            }
                        }
                    }
                    qikdbbsmenulevel--;
                    qikdbbsmenulevel--;
                }

            }
            return menu;

        }

        /// <summary>
        /// Maps the flag to the int overload: true searches for removeitem 1, false for 0.
        /// </summary>
        public static ClientMenu.menu GetMenuByMotherStat(int motherstat, bool removeitem, int forwardtype = 0, int forwardsubtype = 0)
        {
            int remimtype = 0;
            if (removeitem)
                remimtype = 1;
            return GetMenuByMotherStat(motherstat, remimtype, forwardtype, forwardsubtype);
        }

        /// <summary>
        /// With no forward search requested, every item passes. Otherwise only the item's forward
        /// type is compared with fwtype; the subtype arguments do not affect the result.
        /// </summary>
        public static bool CheckForwarding(bool searchforward, string forwardtype, string forwardsubtype, int fwtype, int fwsubtype)
        {
            if (!searchforward)
                return true;
            if (forwardtype.ToInt() == fwtype)
                return true;

            return false;
        }

        /// <summary>
        /// Returns the first item in parent, child, grandchild order whose action matches the
        /// removeitem value and motherstat. When forwardtype is non-zero, the item's forward type
        /// must also equal it. It returns null if nothing matches. A forwardtype of 0 turns the
        /// forward filter off rather than searching for type 0.
        /// </summary>
        public static ClientMenu.menu GetMenuByMotherStat(int motherstat, int removeitem, int forwardtype = 0, int forwardsubtype = 0)
        {

            bool searchforward = false;
            if (forwardtype != 0)
                searchforward = true;

            foreach (ClientMenu.menu m in totmenu.menu)
            {
                if (m.action != null && m.action.removeitem.ToInt() == removeitem && motherstat == m.action.motherstat.ToInt() && CheckForwarding(searchforward, m.action.forwardtype, m.action.forwardsubtype, forwardtype, forwardsubtype))
                {
                   
                    return m;
                }
                if (m.menu1 != null && m.menu1.Count > 0)
                {
                    foreach (ClientMenu.menu m1 in m.menu1)
                    {
                        if (m1.action != null && m1.action.removeitem.ToInt() == removeitem && motherstat == m1.action.motherstat.ToInt() && CheckForwarding(searchforward, m1.action.forwardtype, m1.action.forwardsubtype, forwardtype, forwardsubtype))
                        {                           
                            return m1;
                        }

                        if (m1.menu1 != null && m1.menu1.Count > 0)
                        {
                            foreach (ClientMenu.menu m2 in m1.menu1)
                            {
                                if (m2.action != null && m2.action.removeitem.ToInt() == removeitem && motherstat == m2.action.motherstat.ToInt() && CheckForwarding(searchforward, m2.action.forwardtype, m2.action.forwardsubtype, forwardtype, forwardsubtype))
                                {                                   

                                    return m2;
                                }
                            }
                        }

                    }
                }

            }

            return null;

        }
        /// <summary>
        /// Shows or hides the item named "dialfromdeskphone", but only when a tree with a main menu
        /// is loaded.
        /// </summary>
        public static void SetDialFromDesktopPhoneVisibility(bool visible)
        {
            if (totmenu != null && totmenu.menu != null)
            {
                SetMenuitemHiddenByName(visible, "dialfromdeskphone");
            }

        }

        public static void SetTwinningVisibility(bool visible)
        {
            if (totmenu != null && totmenu.menu != null)
            {
                // The guard above is what protects the helper, which dereferences totmenu itself.
                SetMenuitemHiddenByMotherStatus(visible, 12);
            }

        }

        public static void SetTransferVisibility(bool visible)
        {
            if (totmenu != null && totmenu.menu != null)
            {
                SetMenuitemHiddenByMotherStatus(visible, 24);
            }
        }

        /// <summary>
        /// Writes "1" or "0" to visible on the first item, in parent, child, grandchild order, for
        /// which HasMotherStatus is true, then stops. RemoveInvisible later drops items holding
        /// "0". It needs a loaded tree.
        /// </summary>
        public static void SetMenuitemHiddenByMotherStatus(bool visible, int motherstatus)
        {
            String vis = "1";
            if (!visible)
            {
                vis = "0";
            }
            foreach (ClientMenu.menu m in totmenu.menu)
            {
                if (m.HasMotherStatus(motherstatus))
                {
                    m.visible = vis;
                    return;
                }

                if (m.menu1 != null && m.menu1.Count > 0)
                {
                    foreach (ClientMenu.menu m1 in m.menu1)
                    {
                        if (m1.HasMotherStatus(motherstatus))
                        {
                            m1.visible = vis;
                            return;
                        }

                        if (m1.menu1 != null && m1.menu1.Count > 0)
                        {
                            foreach (ClientMenu.menu m2 in m1.menu1)
                            {
                                if (m2.HasMotherStatus(motherstatus))
                                {
                                    m2.visible = vis;
                                    return;
                                }
                            }
                        }

                    }
                }

            }

        }

        /// <summary>
        /// Writes "1" or "0" to visible on the first item, in parent, child, grandchild order,
        /// whose name equals either given name, then stops. Items with a null name are skipped.
        /// </summary>
        public static void SetMenuitemHiddenByName(bool visible, String name, string name2= "")
        {
            String vis = "1";
            if (!visible)
            {
                vis = "0";
            }
            foreach (ClientMenu.menu m in totmenu.menu)
            {
                if (m.name != null)
                {
                    if (m.name.Equals(name) || m.name.Equals(name2))
                    {
                        m.visible = vis;
                        return;
                    }
                }

                if (m.menu1 != null && m.menu1.Count > 0)
                {
                    foreach (ClientMenu.menu m1 in m.menu1)
                    {
                        if (m1.name != null)
                        {
                            if (m1.name.Equals(name) || m1.name.Equals(name2))
                            {
                                m1.visible = vis;
                                return;
                            }
                        }

                        if (m1.menu1 != null && m1.menu1.Count > 0)
                        {
                            foreach (ClientMenu.menu m2 in m1.menu1)
                            {
                                if (m2.name != null)
                                {
                                    if (m2.name.Equals(name) || m2.name.Equals(name2))
                                    {
                                        m2.visible = vis;
                                        return;
                                    }
                                }
                            }
                        }

                    }
                }

            }

        }

        /// <summary>
        /// Searches the options tree, totmenu.options.menu, not the main menu, for the first item
        /// named name or name2. It returns null if none matches. totmenu and its options must be
        /// set.
        /// </summary>
        public static ClientMenu.menu GetMenuitemByName(String name, string name2 = "")
        {

            foreach (ClientMenu.menu m in totmenu.options.menu)
            {
                if (m.name != null)
                {
                    if (m.name.Equals(name) || m.name.Equals(name2))
                    {
                        return m;
                    }
                }

                if (m.menu1 != null && m.menu1.Count > 0)
                {
                    foreach (ClientMenu.menu m1 in m.menu1)
                    {
                        if (m1.name != null)
                        {
                            if (m1.name.Equals(name) || m1.name.Equals(name2))
                            {
                                return m1;
                            }
                        }

                        if (m1.menu1 != null && m1.menu1.Count > 0)
                        {
                            foreach (ClientMenu.menu m2 in m1.menu1)
                            {
                                if (m2.name != null)
                                {
                                    if (m2.name.Equals(name) || m2.name.Equals(name2))
                                    {

                                        return m2;
                                    }
                                }
                            }
                        }

                    }
                }

            }
            return null;
        }

        /// <summary>
        /// Same search as GetMenuitemByName, but over the main menu, totmenu.menu.
        /// </summary>
        public static ClientMenu.menu GetMenuitemCommandByName(String name, string name2 = "")
        {

            foreach (ClientMenu.menu m in totmenu.menu)
            {
                if (m.name != null)
                {
                    if (m.name.Equals(name) || m.name.Equals(name2))
                    {
                        return m;
                    }
                }

                if (m.menu1 != null && m.menu1.Count > 0)
                {
                    foreach (ClientMenu.menu m1 in m.menu1)
                    {
                        if (m1.name != null)
                        {
                            if (m1.name.Equals(name) || m1.name.Equals(name2))
                            {
                                return m1;
                            }
                        }

                        if (m1.menu1 != null && m1.menu1.Count > 0)
                        {
                            foreach (ClientMenu.menu m2 in m1.menu1)
                            {
                                if (m2.name != null)
                                {
                                    if (m2.name.Equals(name) || m2.name.Equals(name2))
                                    {

                                        return m2;
                                    }
                                }
                            }
                        }

                    }
                }

            }
            return null;
        }

        /// <summary>
        /// Searches the options tree for the first item whose translated label equals desc exactly.
        /// Each label is translated anew on every comparison, so the result follows the current
        /// translation.
        /// </summary>
        public static ClientMenu.menu GetMenuitemByDescTranslated(String desc)
        {
            foreach (ClientMenu.menu m in totmenu.options.menu)
            {
                if (m.str_resource != null && m.str_resource.translate().Equals(desc))
                {
                    return m;
                }

                if (m.menu1 != null && m.menu1.Count > 0)
                {
                    foreach (ClientMenu.menu m1 in m.menu1)
                    {
                        if (m1.str_resource != null && m1.str_resource.translate().Equals(desc))
                        {
                            return m1;
                        }

                        if (m1.menu1 != null && m1.menu1.Count > 0)
                        {
                            foreach (ClientMenu.menu m2 in m1.menu1)
                            {
                                if (m2.str_resource != null && m2.str_resource.translate().Equals(desc))
                                {
                                    return m2;
                                }
                            }
                        }

                    }
                }

            }
            return null;
        }
        /// <summary>
        /// Returns the first item whose action is not flagged by removeitem and whose forward type
        /// and forward subtype both equal the arguments. Unlike CheckForwarding, the subtype is
        /// compared here. It returns null when none is found.
        /// </summary>
        public static ClientMenu.menu GetForwardCommand(int forwardtype, int forwardsubtype)
        {
            foreach (ClientMenu.menu m in totmenu.menu)
            {
                if (m.action != null && !m.action.removeitem.ToBool() && forwardtype == m.action.forwardtype.ToInt() && forwardsubtype == m.action.forwardsubtype.ToInt())
                {                    
                    return m;
                }
                if (m.menu1 != null && m.menu1.Count > 0)
                {
                    foreach (ClientMenu.menu m1 in m.menu1)
                    {
                        if (m1.action != null && !m1.action.removeitem.ToBool() && forwardtype == m1.action.forwardtype.ToInt() && forwardsubtype == m1.action.forwardsubtype.ToInt())
                        {                          
                            return m1;
                        }
                        if (m1.menu1 != null && m1.menu1.Count > 0)
                        {
                            foreach (ClientMenu.menu m2 in m1.menu1)
                            {
                                if (m2.action != null && !m2.action.removeitem.ToBool() && forwardtype == m2.action.forwardtype.ToInt() && forwardsubtype == m2.action.forwardsubtype.ToInt())
                                {                                    
                                    return m2;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Builds a small application with one main item and one options item, serializes it to
        /// memory and reads the XML back as text, then discards the result. It does not touch
        /// totmenu. The options step requires the application constructor to have created options
        /// with a menu list.
        /// </summary>
        public static void TestMenu()
        {
            System.Xml.Serialization.XmlSerializer xmls;
            ClientMenu.application app = new ClientMenu.application();
            app.menu = new ObservableCollection<ClientMenu.menu>();
            app.menu.Add(new ClientMenu.menu());
            app.menu[0].action = new ClientMenu.menuAction();
            app.menu[0].action.data = "testdata";

            app.options.menu.Add(new ClientMenu.menu());
            app.options.menu[0].action = new ClientMenu.menuAction();
            app.options.menu[0].action.data = "testoption";

            xmls = CachingXmlSerializerFactory.Create(app.GetType());
            MemoryStream ms = new MemoryStream();
            xmls.Serialize(ms, app);
            // Rewinding is needed because serializing leaves the position at the end, and
            // ReadToEnd would otherwise read nothing.
            ms.Position = 0;
            StreamReader sr = new StreamReader(ms, Encoding.UTF8);
            sr.ReadToEnd();
        }

        /// <summary>
        /// Looks in the Edit menu's children for the first one whose action data contains "_" +
        /// setting + ";". It returns that child's form item label named "_" + setting if one
        /// exists, otherwise the child's own label, both translated. It returns an empty string
        /// when there is no Edit menu or no match.
        /// </summary>
        public static String GetDescForSetting(String setting)
        {
            ClientMenu.menu editmenu = GetEditMenu();
            if (editmenu != null)
            {
                foreach (ClientMenu.menu m in editmenu.menu1)
                {
                    // The trailing ";" keeps a setting from matching a longer one that starts the
                    // same: "_vol;" is not found inside "_volume;".
                    if (m.action != null && m.action.data != null && m.action.data.Contains("_" + setting + ";"))
                    {
                        if (m.action.formitem != null && m.action.formitem.Length > 0)
                        {
                            foreach (ClientMenu.menuActionFormitem cm in m.action.formitem)
                            {
                                if (cm.name.Equals("_" + setting))
                                {
                                    return cm.str_resource.translate();
                                }
                            }
                        }
                        return m.str_resource.translate();
                    }

                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the first form item named "_" + confclassname among all Edit menu children, or
        /// null. Unlike GetDescForSetting, it does not require the name to appear in the action
        /// data.
        /// </summary>
        public static ClientMenu.menuActionFormitem GetEditMenuItem(String confclassname)
        {
            ClientMenu.menu editmenu = GetEditMenu();
            if (editmenu != null)
            {
                foreach (ClientMenu.menu m in editmenu.menu1)
                {
                    if (m.action != null && m.action.formitem != null && m.action.formitem.Length > 0)
                    {
                        foreach (ClientMenu.menuActionFormitem cm in m.action.formitem)
                        {
                            if (cm.name.Equals("_" + confclassname))
                            {
                                return cm;
                            }
                        }
                    }

                }
                return null;
            }
            return null;
        }


        /// <summary>
        /// Returns the first options item named exactly "Edit", or null when no tree, options or
        /// options menu is loaded. Options item names must be non-null.
        /// </summary>
        public static ClientMenu.menu GetEditMenu()
        {

            if (totmenu != null && totmenu.options != null && totmenu.options.menu != null)
            {
                foreach (ClientMenu.menu m in totmenu.options.menu)
                {
                    if (m.name.Equals("Edit"))
                    {
                        return m;
                    }
                }
                return null;
            }
            return null;

        }

        /// <summary>
        /// Finds the preset menu and passes it by reference to HandleRequest.HandleReq, which may
        /// put a result in ret. A non-null result must be a MobComm.ArrayOfMenus, or the cast
        /// throws. It is stored in ConfClass.Presmenu before its menus are checked against the
        /// settings.
        /// </summary>
        public static void SetPresetRules()
        {
            object ret = null; 
            ClientMenu.menu qikruleMenu = GetPresetMenu();
            HandleRequest.HandleReq(ref qikruleMenu, false, ref ret, false, true, false);
            if (ret != null)
            {               
                MobComm.ArrayOfMenus presetrules = (MobComm.ArrayOfMenus)ret;
                ConfClass.Presmenu = presetrules;
                ConfClass.CheckSettingsForPresetRules(presetrules.menus);
            }
        }

        /// <summary>
        /// Only top-level items are checked, and the first one that isQikRuleMenu accepts is
        /// returned.
        /// </summary>
        public static ClientMenu.menu GetPresetMenu()
        {
            if (totmenu != null && totmenu.menu != null)
            {
                foreach (ClientMenu.menu m in totmenu.menu)
                {
                    if (LoadMenu.isQikRuleMenu(m))
                    {
                        return m;
                    }

                }
                return null;
            }
            return null;

        }


        /// <summary>
        /// Opens the file from isolated storage and deserializes it into totmenu, logs the raw file
        /// text, then rewrites labels through UpdateLangConfVars. Any exception makes it return
        /// false, with errmsg holding the exception message followed directly by the inner message,
        /// with no separator. totmenu is replaced as soon as deserializing succeeds, so an
        /// exception in a later step returns false with the new tree already in place.
        /// </summary>
        public static bool GetMenu(String folderandfile, ref String errmsg)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer xmls = CachingXmlSerializerFactory.Create(typeof(ClientMenu.application));

                MIsolatedStorageFileStream myIsolatedStorageStreamRead = AppSettings.isoStorage.OpenFile(folderandfile, FileMode.Open);
                StreamReader sr = new StreamReader(myIsolatedStorageStreamRead);
                totmenu = (ClientMenu.application)xmls.Deserialize(sr);
                // Both the rewind and discarding the reader's buffer are needed to read the whole
                // file again; without them ReadToEnd would return only what is left after
                // deserializing.
                myIsolatedStorageStreamRead.Position = 0;
                sr.DiscardBufferedData();
                Logging.WriteLogEntry(sr.ReadToEnd(),0);
                sr.Close();
                // This must come after totmenu is assigned, since it rewrites the labels of the
                // tree just loaded.
                LoadMenu.UpdateLangConfVars();
                if (myIsolatedStorageStreamRead != null)
                    myIsolatedStorageStreamRead.Close();
            }
            catch (Exception exc)
            {
                Logging.WriteLogEntry(exc, "GetMenu Exception",0);
                errmsg = exc.Message;
                if (exc.InnerException != null)
                    errmsg += exc.InnerException.Message;
                return false;
            }
            return true;


        }


        /// <summary>
        /// Logs the name, then returns true only for "system" or "Admin", with case counting. The
        /// name must not be null.
        /// </summary>
        public static bool OptionExcluded(String optionname)
        {
            Logging.WriteLogEntry("Option name: " + optionname,0);
            if (optionname.Equals("system") || optionname.Equals("Admin"))
            {
                return true;
            }
            return false;
        }

    }

}
