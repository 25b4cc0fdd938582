/*
 * Exposes contacts to COM callers as a collection holding exactly one custom group, whose count is
 * read live from the contact manager. IMClientGroupCollection answers every lookup with that group
 * or with position 0. Enumeration goes through ImClientEnum over a snapshot of the registered
 * groups. Most members write a trace line naming the class and member before answering.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using BroadsoftCollabLib;
using System.Security.Policy;

namespace OutlookPresenceGw
{
    /// <summary>
    /// Array enumerator following the IEnumerator contract: position -1 means before the first
    /// item, and MoveNext must return true before Current is valid.
    /// </summary>
    [ComVisible(true)]
    public class ImClientEnum : IEnumerator
    {
        public IMClientGroup[] _groups;

        private int position = -1;

        public ImClientEnum(IMClientGroup[] list)
        {
            _groups = list;
        }

        public bool MoveNext()
        {
            // Past the end, position keeps growing, so further calls keep returning false until
            // Reset.
            position++;
            return (position < _groups.Length);
        }

        public void Reset()
        {
            position = -1;
        }

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public IMClientGroup Current
        {
            get
            {
                // Before the first MoveNext or after the last item, the index is out of range;
                // that error is rethrown as InvalidOperationException, as the enumerator contract
                // expects.
                try
                {
                    return _groups[position]; 
                }
                catch (IndexOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
            }
        }
    }

    /// <summary>
    /// The one custom group: every contact that the contact manager holds.
    /// </summary>
    [ComVisible(true)]
    public class IMClientGroup : BroadsoftCollabLib.Group
    {
        private BTBCContactManager m_contactManager;

        public IMClientGroup(BTBCContactManager _contactManager)
        {
            m_contactManager = _contactManager;
        }

        /// <summary>
        /// Read on each access, so the count tracks contacts added or removed after the group was
        /// built.
        /// </summary>
        public int Count
        {
            get { return m_contactManager.getContactCount(); }
        }
    }

    [ComVisible(true)]
    public class IMClientGroupCollection : BroadsoftCollabLib.GroupCollection, BroadsoftCollabLib.IGroupCollection, System.Collections.IEnumerable
    {
        /// <summary>
        /// Holds the one group registered in the constructor under ucCustomGroup; enumeration reads
        /// this dictionary, not _group.
        /// </summary>
        public Dictionary<IMClientGroup, GroupType> _groups = new Dictionary<IMClientGroup, GroupType>();
        public IMClientGroup _group;
        public int _count;
        public IMClientGroupCollection(BTBCContactManager _contactManager)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
            _group = new IMClientGroup(_contactManager);
            _groups.Add(_group, GroupType.ucCustomGroup);
        }
        public int Count
        {
            get
            {
                // Reflection gives the accessor name here, so property getters log as get_Count or
                // get_Item.
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                return 1;
            }
        }

        public Group this[int _index]
        {
            get
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // Any index, including a negative one or one past 0, returns the same group.
                return _group;
            }
            set
            {
                LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
                // Only _group changes; the dictionary keeps the constructor's group, so
                // enumeration still yields that one. A Group that is not an IMClientGroup fails
                // the cast with InvalidCastException.
                _group = (IMClientGroup)value;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            return this.GetEnumerator();
        }
        public System.Collections.IEnumerator GetEnumerator()
        {
            // The keys are copied into an array, so later changes to _groups do not affect this
            // enumerator.
            List<IMClientGroup> list = new List<IMClientGroup>(_groups.Keys);
            return new ImClientEnum(list.ToArray());
        }

        public GroupCollection GetGroupsByType(GroupType _groupType)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // Every group type, ucCustomGroup or not, gets this same collection back.
            return this;
        }

        public int IndexOf(Group _group)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);
            // The single group is at position 0.
            return 0;
        }

        public bool TryGetGroup(string _groupName, out Group _value)
        {
            LOG.LogMsg(GetType().Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, LOG.BTBCOLLogLevel.BTBCOL_TRACE);

            _value = null;

            return true;
        }
    }
}
