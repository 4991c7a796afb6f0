using System;
using System.Runtime.InteropServices;

namespace IAUDIOX2Lib
{
	internal sealed partial class _DiAudioX2Events_EventProvider
	{
		/// <summary>
		/// Unadvises every sink helper and releases the connection point; errors are ignored.
		/// </summary>
		public void Finalize()
		{
			lock (this)
			{
				try
				{
					if (m_ConnectionPoint != null)
					{
						foreach (_DiAudioX2Events_SinkHelper helper in m_aEventSinkHelpers)
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
						Marshal.ReleaseComObject(m_ConnectionPoint);
					}
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
