using System;
using System.Diagnostics;
using System.Threading;

namespace AdvancedInspector
{
	/// <summary>
	/// Inherited = true, so types derived from a marked type also report this attribute when looked
	/// up with inheritance.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, Inherited = true)]
	public class AdvancedInspectorAttribute : Attribute
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static AdvancedInspectorForceRefresh Refresher;

		private bool inspectDefaultItems;
		
		/// <summary>
		/// Defaults to true unless a constructor or setter turns it off.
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
				AdvancedInspectorForceRefresh advancedInspectorForceRefresh = AdvancedInspectorAttribute.Refresher;
				AdvancedInspectorForceRefresh advancedInspectorForceRefresh1;
				do
				{
					advancedInspectorForceRefresh1 = advancedInspectorForceRefresh;
					// The swap only lands if Refresher is unchanged since it was read; otherwise
					// the loop retries with the newer list, so concurrent subscriptions are not
					// lost.
					advancedInspectorForceRefresh = Interlocked.CompareExchange<AdvancedInspectorForceRefresh>(ref AdvancedInspectorAttribute.Refresher, (AdvancedInspectorForceRefresh)Delegate.Combine(advancedInspectorForceRefresh1, value), advancedInspectorForceRefresh);
				}
				while ((object)advancedInspectorForceRefresh != (object)advancedInspectorForceRefresh1);
			}
			remove
			{
				AdvancedInspectorForceRefresh advancedInspectorForceRefresh = AdvancedInspectorAttribute.Refresher;
				AdvancedInspectorForceRefresh advancedInspectorForceRefresh1;
				do
				{
					advancedInspectorForceRefresh1 = advancedInspectorForceRefresh;
					// Same retry loop as add; removing a handler that was never added leaves the
					// list unchanged.
					advancedInspectorForceRefresh = Interlocked.CompareExchange<AdvancedInspectorForceRefresh>(ref AdvancedInspectorAttribute.Refresher, (AdvancedInspectorForceRefresh)Delegate.Remove(advancedInspectorForceRefresh1, value), advancedInspectorForceRefresh);
				}
				while ((object)advancedInspectorForceRefresh != (object)advancedInspectorForceRefresh1);
			}
		}

		/// <summary>
		/// Does nothing when nobody has subscribed; otherwise every handler receives the same
		/// rebuild flag.
		/// </summary>
		public static void Refresh(bool rebuild = false)
		{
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
