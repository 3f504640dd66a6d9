// Stand-in for Steamworks.NET: AppId_t, an application or add-on id.
using System;

namespace Steamworks
{
	public partial struct AppId_t : IEquatable<AppId_t>
	{
		/// <summary>
		/// This stub lacks Steamworks.NET's AppId_t.Invalid and uint conversion operators.
		/// </summary>
		public uint m_AppId;

		public AppId_t(uint value)
		{
			m_AppId = value;
		}

		public bool Equals(AppId_t other) => m_AppId == other.m_AppId;
		public override bool Equals(object obj) => obj is AppId_t other && Equals(other);
		public override int GetHashCode() => m_AppId.GetHashCode();
		public override string ToString() => m_AppId.ToString();
		public static bool operator ==(AppId_t x, AppId_t y) => x.m_AppId == y.m_AppId;
		public static bool operator !=(AppId_t x, AppId_t y) => !(x == y);
	}
}
