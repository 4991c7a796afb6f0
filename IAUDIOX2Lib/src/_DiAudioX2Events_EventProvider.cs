/*
 * Connects the events of a COM object to .NET delegates through a COM connection point. The
 * constructor keeps the object as an IConnectionPointContainer, and the first add_ call looks up
 * one connection point through Init. Each add_ call creates a new sink helper, advises it on that
 * connection point, stores the returned cookie and the handler in it, and appends it to a shared
 * list. Each remove_ call finds the first helper whose field for that event equals the handler,
 * unadvises its cookie and drops it from the list. When that helper was the last one, the
 * connection point is released and both fields go back to null, so a later add_ starts over; every
 * add and remove runs under a lock on the instance.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;

namespace IAUDIOX2Lib
{
    [ComVisible(false)]
	internal sealed partial class _DiAudioX2Events_EventProvider : _DiAudioX2Events_Event, IDisposable
	{
		 // Private fields.
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Sink helpers currently advised, one per add_ call, each holding one event's delegate and
		/// its cookie. This is null before the first add_ and again after the last helper is
		/// removed, and the remove_ methods treat null as nothing to do.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Connection point found by Init. Null means it has not been looked up yet or has already
		/// been released, and the add_ methods use that to decide whether to call Init.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Looks up the connection point for the fixed interface ID below and starts an empty
		/// helper list. It is called from the add_ methods while the lock is held and the
		/// connection point is null.
		/// </summary>
		private void Init()
		{
			IConnectionPoint tmpConnectionPoint = null;
			Guid tmpIID = new Guid(0x92a52323, 0x5888, 0x4ae9, 0xa8, 0x9f, 0x09, 0xe6, 0x19, 0x6d, 0x7f, 0x6d);
			// If FindConnectionPoint throws, neither field is assigned, so m_ConnectionPoint stays
			// null and the next add_ call tries Init again.
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
			m_ConnectionPoint = tmpConnectionPoint;
			// Creating the list here keeps it created together with the connection point, in the
			// same way the remove_ methods clear both together.
			m_aEventSinkHelpers = new ArrayList();
		}

 		/// <summary>
 		/// Adds an EndPlay handler. Each call advises a new helper, so adding the same handler
 		/// twice gives two helpers with separate cookies, and two remove_EndPlay calls are needed
 		/// to drop both.
 		/// </summary>
 		public void add_EndPlay(_DiAudioX2Events_EndPlayEventHandler handler)
		{
			// Locking on the instance serializes adds and removes, so the lazy Init and the list
			// changes cannot interleave between threads.
			lock(this)
			{
				// Lazy setup: no connection point is looked up until the first handler of any
				// event is added, or the first one added after the last was removed.
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				// Advise registers the helper with the COM object and returns the cookie that
				// Unadvise needs later. If Advise throws, the helper is never stored, so nothing
				// is left for a remove_ call to find.
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				// The remove_ loop reads the cookie back from the helper, so it is stored on the
				// helper itself.
				tmpSinkHelper.m_dwCookie = tmpCookie;
				// Only the EndPlay field is set, so the remove_ methods for other events skip this
				// helper because their field on it is null.
				tmpSinkHelper.m_EndPlayDelegate = handler;
				// Appended only after Advise returns, so every entry in the list holds a cookie
				// from Advise.
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Removes an EndPlay handler by scanning for the first helper whose EndPlay delegate
		/// equals it. A handler that was never added, or a null handler, matches nothing and
		/// changes nothing.
		/// </summary>
		public void remove_EndPlay(_DiAudioX2Events_EndPlayEventHandler handler)
		{
			lock(this)
			{
				// A null list means no handler has been added since construction, or since the
				// last one was removed, so there is nothing to unadvise.
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				// The count is taken before any removal. The loop breaks right after RemoveAt, so
				// the shifted indexes are never read.
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					// Delegate.Equals compares target and method, so a new delegate built from the
					// same method and object matches the one added earlier.
					if ((tmpSinkHelper.m_EndPlayDelegate != null) && (tmpSinkHelper.m_EndPlayDelegate.Equals(handler)))
					{
						// The entry leaves the list before Unadvise runs, so it is already gone
						// from the list even if Unadvise throws.
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						// tmpCount is the count before removal, so a value of 1 means the list is
						// now empty. For example, adding an EndPlay and a MouseDown handler gives
						// 2 helpers. Removing EndPlay sees 2 and keeps the connection point, and
						// then removing MouseDown sees 1 and tears it down.
						if (tmpCount <= 1)	/// this is the last callback
						{
							// Drops the wrapper's reference to the connection point right away
							// instead of waiting for garbage collection.
							Marshal.ReleaseComObject(m_ConnectionPoint);
							// Clearing both fields makes the next add_ call run Init again, and
							// makes remove_ calls return early until then.
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						// Stops at the first match, so one call removes one subscription even if
						// the same handler was added several times.
						break;
					}
				}
			}
		}
 		/// <summary>
 		/// Adds a ChangeSelPos handler. Helpers for all events share this one connection point and
 		/// one list, so the list holds entries for different events mixed together.
 		/// </summary>
 		public void add_ChangeSelPos(_DiAudioX2Events_ChangeSelPosEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_ChangeSelPosDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// The last-helper check counts helpers of every event, not just ChangeSelPos. Removing
		/// this handler tears down the connection point only when no handler of any event remains.
		/// </summary>
		public void remove_ChangeSelPos(_DiAudioX2Events_ChangeSelPosEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_ChangeSelPosDelegate != null) && (tmpSinkHelper.m_ChangeSelPosDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
 		/// <summary>
 		/// Each subscription costs its own Advise call on the COM object, even when helpers for
 		/// other events already exist.
 		/// </summary>
 		public void add_ChangeShowPos(_DiAudioX2Events_ChangeShowPosEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_ChangeShowPosDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Index is the position in the mixed list. With helpers [EndPlay, ChangeShowPos], the
		/// match is found at index 1 and only that entry is removed.
		/// </summary>
		public void remove_ChangeShowPos(_DiAudioX2Events_ChangeShowPosEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_ChangeShowPosDelegate != null) && (tmpSinkHelper.m_ChangeShowPosDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
 		/// <summary>
 		/// Init is reached only with the lock held, so two threads adding the first handlers at the
 		/// same time still look up the connection point once.
 		/// </summary>
 		public void add_MouseDown(_DiAudioX2Events_MouseDownEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_MouseDownDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Unadvise uses the cookie saved in the matched helper, so only the subscription made for
		/// this handler is cut and the others on the same connection point stay.
		/// </summary>
		public void remove_MouseDown(_DiAudioX2Events_MouseDownEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_MouseDownDelegate != null) && (tmpSinkHelper.m_MouseDownDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
 		/// <summary>
 		/// A null handler still gets an advised helper, but its MouseMove field stays null, so
 		/// remove_MouseMove never matches that helper.
 		/// </summary>
 		public void add_MouseMove(_DiAudioX2Events_MouseMoveEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_MouseMoveDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// The null check comes first, so helpers made for other events, whose MouseMove field is
		/// null, are skipped without calling Equals.
		/// </summary>
		public void remove_MouseMove(_DiAudioX2Events_MouseMoveEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_MouseMoveDelegate != null) && (tmpSinkHelper.m_MouseMoveDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
 		/// <summary>
 		/// Entries are appended in the order of add_ calls across all events, and that order
 		/// decides which entry a remove_ scan reaches first.
 		/// </summary>
 		public void add_MouseUp(_DiAudioX2Events_MouseUpEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_MouseUpDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// If several helpers hold equal MouseUp delegates, the earliest one added is removed.
		/// </summary>
		public void remove_MouseUp(_DiAudioX2Events_MouseUpEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_MouseUpDelegate != null) && (tmpSinkHelper.m_MouseUpDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
 		/// <summary>
 		/// Adds a KeyDown handler, with its cookie and delegate held on a new helper.
 		/// </summary>
 		public void add_KeyDown(_DiAudioX2Events_KeyDownEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_KeyDownDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Teardown happens inside the lock. A concurrent add_ either runs before it, using the old
		/// connection point, or runs after it and calls Init again.
		/// </summary>
		public void remove_KeyDown(_DiAudioX2Events_KeyDownEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_KeyDownDelegate != null) && (tmpSinkHelper.m_KeyDownDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
 		/// <summary>
 		/// Adds a KeyPress handler. If Init or Advise throws, the exception leaves the lock and the
 		/// list stays as it was.
 		/// </summary>
 		public void add_KeyPress(_DiAudioX2Events_KeyPressEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_KeyPressDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// After teardown the list field is null, and the break keeps the loop from touching it
		/// again.
		/// </summary>
		public void remove_KeyPress(_DiAudioX2Events_KeyPressEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_KeyPressDelegate != null) && (tmpSinkHelper.m_KeyPressDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
 		/// <summary>
 		/// Adds a KeyUp handler, with its cookie and delegate held on a new helper.
 		/// </summary>
 		public void add_KeyUp(_DiAudioX2Events_KeyUpEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_KeyUpDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// If the handler is not found, the loop runs to tmpCount and returns with the list and
		/// connection point unchanged.
		/// </summary>
		public void remove_KeyUp(_DiAudioX2Events_KeyUpEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_KeyUpDelegate != null) && (tmpSinkHelper.m_KeyUpDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
 		/// <summary>
 		/// Adds a Message handler, with its cookie and delegate held on a new helper.
 		/// </summary>
 		public void add_Message(_DiAudioX2Events_MessageEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_MessageDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Matching reads only the Message field, so the same delegate object added under another
		/// event is never removed here.
		/// </summary>
		public void remove_Message(_DiAudioX2Events_MessageEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_MessageDelegate != null) && (tmpSinkHelper.m_MessageDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
 		/// <summary>
 		/// Adds a ProgressIndicator handler, with its cookie and delegate held on a new helper.
 		/// </summary>
 		public void add_ProgressIndicator(_DiAudioX2Events_ProgressIndicatorEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_ProgressIndicatorDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// An empty but non-null list does not arise here, because the last removal sets the list
		/// to null. The early return therefore covers the case of no subscriptions.
		/// </summary>
		public void remove_ProgressIndicator(_DiAudioX2Events_ProgressIndicatorEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_ProgressIndicatorDelegate != null) && (tmpSinkHelper.m_ProgressIndicatorDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
 		/// <summary>
 		/// Adds a ValidShowRange handler, with its cookie and delegate held on a new helper.
 		/// </summary>
 		public void add_ValidShowRange(_DiAudioX2Events_ValidShowRangeEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_ValidShowRangeDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Removes a ValidShowRange handler, giving up the connection point when no helper of any
		/// event is left.
		/// </summary>
		public void remove_ValidShowRange(_DiAudioX2Events_ValidShowRangeEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_ValidShowRangeDelegate != null) && (tmpSinkHelper.m_ValidShowRangeDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Adds a NewDataComing handler, with its cookie and delegate held on a new helper.
		/// </summary>
		public void add_NewDataComing(_DiAudioX2Events_NewDataComingEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_NewDataComingDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}

		/// <summary>
		/// Removes a NewDataComing handler, unadvising only the cookie of the first matching
		/// helper.
		/// </summary>
		public void remove_NewDataComing(_DiAudioX2Events_NewDataComingEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_NewDataComingDelegate != null) && (tmpSinkHelper.m_NewDataComingDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Adds an IsPCM handler, with its cookie and delegate held on a new helper.
		/// </summary>
		public void add_IsPCM(_DiAudioX2Events_IsPCMEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();

				_DiAudioX2Events_SinkHelper tmpSinkHelper = new _DiAudioX2Events_SinkHelper();
				int tmpCookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_IsPCMDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}

		/// <summary>
		/// Removes an IsPCM handler. The list and connection point are cleared together when the
		/// last helper of any event goes.
		/// </summary>
		public void remove_IsPCM(_DiAudioX2Events_IsPCMEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				int tmpCount;
				tmpCount = m_aEventSinkHelpers.Count;		
				for (int Index = 0;Index < tmpCount; Index++)
				{
					_DiAudioX2Events_SinkHelper tmpSinkHelper = ((_DiAudioX2Events_SinkHelper)(m_aEventSinkHelpers[Index]));
					if ((tmpSinkHelper.m_IsPCMDelegate != null) && (tmpSinkHelper.m_IsPCMDelegate.Equals(handler)))
					{
						m_aEventSinkHelpers.RemoveAt(Index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (tmpCount <= 1)	/// this is the last callback
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}


 		/// <summary>
 		/// Takes the COM object whose events are exposed. No connection point is looked up until
 		/// the first add_ call.
 		/// </summary>
 		public _DiAudioX2Events_EventProvider(object RCWObj)
		{
			// For a COM object this cast queries for IConnectionPointContainer and throws
			// InvalidCastException if the object does not implement it.
			m_ConnectionPointContainer = (IConnectionPointContainer)(RCWObj);
		}
		// From IDisposable
		public void Dispose()
        {
            // Finalize is a plain cleanup method here (C# cannot call a destructor), so only
            // explicit disposal runs it; collection does not.
            Finalize();
            // Tells the runtime not to run a finalizer for this instance after explicit disposal.
            GC.SuppressFinalize(this);
        }
    }
}
