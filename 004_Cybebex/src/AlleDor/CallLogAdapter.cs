/*
 * Holds call log entries for a ListView in two lists: itemsorg keeps every entry received, and
 * items is what the list shows. UpdateCallLogItems drops entries of Type 2 or 3 from itemsorg,
 * appends the new batch and calls Sort. Sort rebuilds items as a filtered copy in descending
 * datemsepoch order, chosen by ConfClass.CurrentCallLogSortType. GetView reads items by position
 * and gets its texts and image names from ConfClass.GetCallLogData.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App; 
using System.Linq;
using Cybebex;
using static TeltaLix.MobComm;
using TeltaLix;

namespace AlleDor
{
  /// <summary>
  /// Callog adapter.
  /// </summary>
  public class CallLogAdapter : BaseAdapter<CallLogItem>,TeltaLix.ICybebexDataSoource
  {
    #region fields
    // Reference to items
    public List<CallLogItem> items;
    /// <summary>
    /// After construction, itemsorg and items are the same list; they separate only when Sort
    /// assigns a new list to items.
    /// </summary>
    public List<CallLogItem> itemsorg;

    private Activity context;
    #endregion

    #region methods

    public void OnResume()
    {
    }

    public void OnPause()
    {
    }

    /// <summary>
    /// Lock taken only by RemoveRemoteItems.
    /// </summary>
    private object RemoveSync = new object();

    /// <summary>
    /// CallLogAdapter constructor.
    /// </summary>
    /// <param name="context">Context.</param>
    /// <param name="items">Items.</param>
    public CallLogAdapter(Activity context, TeltaLix.OrderedDictionary<long, CallLogItem> items)
    {
      this.context = context;
      if(items != null && items.Count >0)
      {
        // ToList copies the dictionary's values into a new list, so later changes to the
        // dictionary do not reach the adapter.
        this.items = items.Values.ToList();       
        this.itemsorg = this.items; 
      }
      else 
      {
        this.items = new List<CallLogItem>();
        this.itemsorg = this.items;
      }
    }


    /// <summary>
    /// Gets the item identifier.
    /// </summary>
    /// <returns>The item identifier.</returns>
    /// <param name="position">Position.</param>
    public override long GetItemId(int position)
    {
      return position;
    }


    /// <summary>
    /// Gets the <see cref="CallLogAdapter"/> with the specified position.
    /// </summary>
    /// <param name="position">Position.</param>
    public override CallLogItem this[int position]
    {
      get 
      { 
        return items[position]; 
      }
    }


    /// <summary>
    /// Gets the count.
    /// </summary>
    /// <value>The count.</value>
    public override int Count
    {
      get 
      {
        if (items == null)
          return 0;
        else
          return items.Count();
      }
    }


    /// <summary>
    /// Sorts the items.
    /// </summary>
    public void Sort()
    {
      // With no entries nothing changes, and items keeps the list it already holds, which may be
      // the same list as itemsorg.
      if (itemsorg == null || itemsorg.Count < 1)
        return;
      
      List<CallLogItem> sortlist = null;
      // Sort type 1 keeps Direction 3, type 3 keeps Direction 1, types 2 and 4 keep the matching
      // Direction, and any other type keeps every entry.
      switch (ConfClass.CurrentCallLogSortType)
      {
        case 1:
          // OrderBy followed by Reverse gives descending datemsepoch, and entries with equal
          // values come out in the reverse of their itemsorg order. For example, 5, 9, 7 becomes
          // 9, 7, 5.
          sortlist = itemsorg.Where(s => s.Direction == 3).OrderBy(s => s.datemsepoch).Reverse().ToList();
          break;
        case 3:
          sortlist = itemsorg.Where(s => s.Direction == 1).OrderBy(s => s.datemsepoch).Reverse().ToList();
          break;
        case 2:
          sortlist = itemsorg.Where(s => s.Direction == 2).OrderBy(s => s.datemsepoch).Reverse().ToList();
          break;
        case 4:
          sortlist = itemsorg.Where(s => s.Direction == 4).OrderBy(s => s.datemsepoch).Reverse().ToList();
          break;
        default:
          sortlist = itemsorg.OrderBy(o => o.datemsepoch).Reverse().ToList();
          break;
      }
      // items now refers to a new list, separate from itemsorg.
      items = sortlist;
      sortlist = null; 
    }

    /// <summary>
    /// Updates all calllogitems.
    /// </summary>
    /// <param name="citems">Citems.</param>
    public void UpdateCallLogItems(TeltaLix.OrderedDictionary<long, CallLogItem> citems)
    {
      Logging.WriteLogEntry("CallLogAdapter UpdateCallLogItems RemoveRemoteItems");
      RemoveRemoteItems(); 
      if (citems != null && citems.Count > 0)
      {
        // The batch is added to the full list, and items is pointed back at it so Sort starts from
        // every entry. Sort then gives items its own filtered copy.
        itemsorg.AddRange(citems.Values.ToList());  
        this.items  = itemsorg; 
        Sort(); 
      }
      else 
      {
        Logging.WriteLogEntry("CallLogAdapter UpdateCallLogItems no items"); 
      }
    }

    public void RemoveRemoteItems()
    {
      lock (RemoveSync)
      {
        if (items == null || itemsorg == null)
          return; 
        List<int> removelist = new List<int>();
        // Indices are collected from the end, so removelist is in descending order. For example,
        // Types 1, 2, 3 at indices 0, 1, 2 give a removelist of 2, 1.
        for (int i = itemsorg.Count - 1; itemsorg.Count > 0 && i > -1; i--)
        {
          if (itemsorg[i].Type == 2 || itemsorg[i].Type == 3)
          {
            removelist.Add(i);
          }
        }
        
        for (int i = 0; i < removelist.Count; i++)
        {
          if (itemsorg.Count > removelist[i]) 
          {
            // Removing the highest index first keeps the lower indices still waiting to be removed
            // valid; the example above leaves only the Type 1 entry.
            itemsorg.RemoveAt(removelist[i]); 
          }
        }
        // When items is a separate sorted copy it is filtered too; when it is the same list, the
        // loop above has already handled it.
        if (items != itemsorg)
          items.RemoveAll(s => s.Type == 2 || s.Type == 3);
      }
    }

    /// <summary>
    /// Gets the view.
    /// </summary>
    /// <returns>The view.</returns>
    /// <param name="position">Position.</param>
    /// <param name="convertView">Convert view.</param>
    /// <param name="parent">Parent.</param>
    public override View GetView(int position, View convertView, ViewGroup parent)
    {
      // The position indexes items, the filtered and sorted list, not itemsorg.
      CallLogItem mivi = items.ElementAt(position);

      UserStatus us = mivi.us;
      View view = convertView;

      if (view == null)
      { 
        view = context.LayoutInflater.Inflate(CybebexRes.getResId("CallLogRow", context, CybebexRes.ResourceTypes.layout), null);
        view.LayoutParameters = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, LayoutHelper.rowheight);
      }

      string callogdate = string.Empty;
      string callogduration = string.Empty;
      string callogtype = string.Empty;
      string callogdirection = string.Empty;
      string callogname = string.Empty;
      string callognumber = string.Empty;

      ImageView calltypeImage = view.FindViewById<ImageView>(CybebexRes.getResId("calltypeimage", context, CybebexRes.ResourceTypes.id));
      ImageView directionImage = view.FindViewById<ImageView>(CybebexRes.getResId("directionimage", context, CybebexRes.ResourceTypes.id));

      // Fills all six strings through ref; callogtype and callogdirection are drawable names that
      // are resolved below.
      ConfClass.GetCallLogData(mivi, ref callogdate, ref callogduration, ref callogtype, ref callogdirection, ref callogname, ref callognumber); 
      
      calltypeImage.SetImageResource(CybebexRes.getResId(callogtype, context, CybebexRes.ResourceTypes.drawable));
      directionImage.SetImageResource(CybebexRes.getResId(callogdirection, context, CybebexRes.ResourceTypes.drawable));
      view.FindViewById<TextView>(CybebexRes.getResId("callogdate", context, CybebexRes.ResourceTypes.id)).Text = callogdate;
      view.FindViewById<TextView>(CybebexRes.getResId("callogduration", context, CybebexRes.ResourceTypes.id)).Text = callogduration;
      view.FindViewById<TextView>(CybebexRes.getResId("callogname", context, CybebexRes.ResourceTypes.id)).Text = callogname;
      view.FindViewById<TextView>(CybebexRes.getResId("callognumber", context, CybebexRes.ResourceTypes.id)).Text = callognumber;     

      return view;
    }
    #endregion
  }
}
