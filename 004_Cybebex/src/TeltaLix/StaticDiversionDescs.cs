/*
 * A list of StaticDiversionDesc entries with lookups by static type, static type id and enable
 * flag. Each lookup walks the list under one private lock and returns the first match in list
 * order, so when keys repeat, the later entries are never found.
 */
using System.Collections.Generic;

namespace TeltaLix
{
    public class StaticDiversionDescs : List<StaticDiversionDesc>
    {
        /// <summary>
        /// A lock object private to this instance, taken by the lookups while they enumerate.
        /// </summary>
        private object itemSync = new object();

        public StaticDiversionDesc GetDiversionByStaticType(int statictype)
        {
            lock (itemSync)
            {
                foreach (var item in this)
                {
                    if (item.statictype == statictype)
                    {
                        return item;
                    }
                }
            }

            return null;

        }

        /// <summary>
        /// All three fields must match. Unlike the two-argument overload, this skips an entry with
        /// the right type and id but a different enable value.
        /// </summary>
        public StaticDiversionDesc GetDiversionByStaticTypeAndId(int statictype, int statictypeid, int enable)
        {
            lock (itemSync)
            {
                foreach (var item in this)
                {
                    if (item.statictype == statictype && item.statictypeid == statictypeid && item.enable == enable)
                    {
                        return item;
                    }
                }
            }

            return null;
        }
        public StaticDiversionDesc GetDiversionByStaticTypeAndId(int statictype, int statictypeid)
        {
            lock (itemSync)
            {
                foreach (var item in this)
                {
                    if (item.statictype == statictype && item.statictypeid == statictypeid)
                    {
                        return item;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// When no entry matches, the pair counts as locked; only an entry that is found can report
        /// false.
        /// </summary>
        public bool IsLocked(int statictype, int statictypeid)
        {
            lock (itemSync)
            {
                foreach (var item in this)
                {
                    if (item.statictype == statictype && item.statictypeid == statictypeid)
                    {
                        return item.locked;
                    }
                }
            }

            return true;
        }

    }
}
