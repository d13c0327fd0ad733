// Stand-in for Steamworks.AppId_t (Steamworks.NET): a Steam application or DLC id.
using System;

namespace Steamworks
{
    public struct AppId_t : IEquatable<AppId_t>
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public bool Equals(AppId_t other)
        {
            return m_AppId == other.m_AppId;
        }

        public override bool Equals(object other)
        {
            return other is AppId_t && Equals((AppId_t)other);
        }

        public override int GetHashCode()
        {
            return m_AppId.GetHashCode();
        }

        public override string ToString()
        {
            return m_AppId.ToString();
        }

        public static bool operator ==(AppId_t a, AppId_t b)
        {
            return a.m_AppId == b.m_AppId;
        }

        public static bool operator !=(AppId_t a, AppId_t b)
        {
            return a.m_AppId != b.m_AppId;
        }
    }
}
