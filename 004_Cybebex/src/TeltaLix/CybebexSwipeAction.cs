/*
 * Describes one swipe action by its action code, text, hex color, icon and id. The empty
 * constructor leaves every field at its default, while the other constructor defaults icon to ""
 * and id to -1.
 */
namespace TeltaLix
{
    public class CybebexSwipeAction
    {
        public int swipeaction;
        public string text;
        public string hexcolor;
        public string icon;
        public int id;

        public CybebexSwipeAction() { }
        public CybebexSwipeAction(int _swipeaction, string _text, string _hexcolor, string _icon = "", int _id = -1)
        {
            swipeaction = _swipeaction;
            text = _text;
            hexcolor = _hexcolor;
            icon = _icon;
            id = _id;
        }

      
    }
}
