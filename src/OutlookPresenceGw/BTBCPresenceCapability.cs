/*
 * Holds one presence capability as plain fields: its type, an integer availability, and capture
 * and render flags. The values are set through the constructor and exposed by read-write
 * properties. Each property is declared new, hiding the base class member of the same name.
 */
using System;
using System.Runtime.InteropServices;
using BroadsoftCollabLib;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    public class BTBCPresenceCapability : PresenceCapability, IPresenceCapability               
    {
        /// <summary>
        /// These defaults never survive construction, because the only constructor overwrites all
        /// four fields.
        /// </summary>
        PresenceCapabilityType m_presenceCapType = PresenceCapabilityType.ucPresenceCapabilityAudio;
        int m_AvailabilityInInt = 0;
        bool m_canRender = true;
        bool m_canCapture = true;

        /// <summary>
        /// Mind the parameter order: capture comes before render here, while the fields are
        /// declared the other way round. For example, (type, 0, true, false) gives CanCapture true
        /// and CanRender false.
        /// </summary>
        public BTBCPresenceCapability(PresenceCapabilityType _type, int _avaiablity,bool _canCap,bool _canRen)
        {
            m_presenceCapType = _type;
            m_AvailabilityInInt = _avaiablity;
            m_canRender = _canRen;
            m_canCapture = _canCap;
        }

        public new int Availability
        {
            get
            {
                return m_AvailabilityInInt;
            }
            set
            {
                m_AvailabilityInInt = value;
            }
        }

        public new bool CanCapture
        {
            get
            {
                return m_canCapture;
            }
            set
            {
                m_canCapture = value;
            }
        }

        public new bool CanRender
        {
            get
            {
                return m_canRender;
            }
            set
            {
                m_canRender = value;
            }
        }

        public new PresenceCapabilityType Type
        {
            get
            {
                return m_presenceCapType;
            }
            set
            {
                m_presenceCapType = value;
            }
        }
    }
}
