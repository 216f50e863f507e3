/*
 * Holds conversations in an ordered, string-keyed dictionary and prunes it against a second
 * collection. Entries are matched by conversationid rather than by key. Hiding a conversation sets
 * the flag here and in the shared store CurrentMessages.cre, so that store must be set before such
 * a call.
 */
using System;
using System.Collections.Generic;

using TeltaLix;
using static TeltaLix.MobComm;

namespace Cybebex
{
    public class ConversationCollection : TeltaLix.OrderedDictionary<String, Conversation>
    {
        public ConversationCollection()
            : base()
        {
        }

        /// <summary>
        /// An entry survives when any incoming value has an equal conversationid, even under a
        /// different key. A null local value never matches and is removed, and an empty input
        /// removes every entry.
        /// </summary>
        public void DeleteUnused(ConversationCollection convsin)
        {
            // Keys are removed only after the scan, since removing inside the index loop would
            // shift later entries and skip them.
            List<string> todelete = new List<string>();
            for (var i = 0; i < this.Count; i++)
            {
                bool found = false;
                foreach (KeyValuePair<string, Conversation> kvp in convsin)
                {
                    var serverconversation = kvp.Value;
                    var localconversation = this.ValueAt(i);
                    if (localconversation != null && serverconversation.conversationid.Equals(localconversation.conversationid))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    if (!todelete.Contains(this.KeyAt(i)))
                        todelete.Add(this.KeyAt(i));
                }
            }
            if (todelete.Count > 0)
            {
                foreach (string key in todelete)
                {
                    this.Remove(key);
                }
            }
        }

        /// <summary>
        /// Copies the pairs in the source's order; a null source gives an empty collection.
        /// </summary>
        public ConversationCollection(TeltaLix.OrderedDictionary<string, Conversation> convsin)
            : base()
        {
            if (convsin != null)
            {
                foreach (KeyValuePair<string, Conversation> kvp in convsin)
                {
                    this.Add(kvp.Key, kvp.Value);
                }
            }
        }

        public void SetMessagesInConversationHidden(string key, bool hide)
        {
            if (this.ContainsKey(key))
            {
                // Without a messageschdbid nothing changes, so the local flag and the message
                // store stay in step.
                if (this[key].messageschdbid != null)
                {
                    this[key]._hidden = hide;
                    CurrentMessages.cre.setHidden(this[key].messageschdbid, hide);
                }
            }
        }
    }
}
