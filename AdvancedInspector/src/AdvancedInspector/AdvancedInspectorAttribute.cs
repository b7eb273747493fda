/*
 * Marks a class, struct or interface for custom inspection with two flags, and holds one
 * process-wide refresh event shared by all uses. Handlers subscribe through a lock-free
 * add/remove, and Refresh passes its rebuild flag to the subscribed handlers.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace AdvancedInspector
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, Inherited = true)]
	public class AdvancedInspectorAttribute : Attribute
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static AdvancedInspectorForceRefresh Refresher;

		private bool inspectDefaultItems;
		
		/// <summary>
		/// Defaults to true, so the parameterless and single-flag constructors leave it on.
		/// </summary>
		private bool showScript = true;

		public AdvancedInspectorAttribute()
		{
		}
		
		public AdvancedInspectorAttribute(bool inspectDefaultItems)
		{
			this.inspectDefaultItems = inspectDefaultItems;
		}
		
		public AdvancedInspectorAttribute(bool inspectDefaultItems, bool showScript)
		{
			this.showScript = showScript;
			this.inspectDefaultItems = inspectDefaultItems;
		}

		public static event AdvancedInspectorForceRefresh OnForceRefresh
		{
			add
			{
				AdvancedInspectorForceRefresh current = AdvancedInspectorAttribute.Refresher;
				AdvancedInspectorForceRefresh expected;
				// Compare-and-swap retry: combines onto the snapshot and loops if another thread
				// changed Refresher meanwhile, so no concurrent subscription is lost.
				do
				{
					expected = current;
					current = Interlocked.CompareExchange<AdvancedInspectorForceRefresh>(ref AdvancedInspectorAttribute.Refresher, (AdvancedInspectorForceRefresh)Delegate.Combine(expected, value), current);
				}
				while ((object)current != (object)expected);
			}
			remove
			{
				AdvancedInspectorForceRefresh current = AdvancedInspectorAttribute.Refresher;
				AdvancedInspectorForceRefresh expected;
				// Same retry loop as add, using Delegate.Remove.
				do
				{
					expected = current;
					current = Interlocked.CompareExchange<AdvancedInspectorForceRefresh>(ref AdvancedInspectorAttribute.Refresher, (AdvancedInspectorForceRefresh)Delegate.Remove(expected, value), current);
				}
				while ((object)current != (object)expected);
			}
		}

		public static void Refresh(bool rebuild = false)
		{
			// With no subscribers Refresher is null, so the call is skipped.
			if (AdvancedInspectorAttribute.Refresher != null)
			{
				AdvancedInspectorAttribute.Refresher(rebuild);
			}
		}

		public bool InspectDefaultItems
		{
			get
			{
				return this.inspectDefaultItems;
			}
			set
			{
				this.inspectDefaultItems = value;
			}
		}

		public bool ShowScript
		{
			get
			{
				return this.showScript;
			}
			set
			{
				this.showScript = value;
			}
		}
	}
}
