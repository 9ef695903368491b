using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrimeDex.DIF4.Screening.Dosing;

namespace BrimeDex.DIF4.Core.Dosing
{
	/// <summary>
	/// A strongly-typed collection of <see cref="DosingMessage">DosingMessage</see> objects.
	/// </summary>
    [Serializable]
	public sealed class DosingMessages : CollectionBase
	{
		DosingMessages()
		{
		}

		/// <summary>
		/// Load collection.
		/// </summary>
		/// <param name="msgs">Collection of <c>DosingMessage</c>.</param>
		internal DosingMessages(DosingMessage[] msgs) : base(msgs.Length)
		{
			// Null entries are dropped, so Count can be lower than the capacity taken from
			// msgs.Length. A null array throws before the loop.
			foreach (DosingMessage dm in msgs)
			{
				if (dm != null)
				{
					List.Add(dm);
				}
			}
		}

		/// <summary>
		/// Retrieves the dosing message collection that matches categories of the dosingmessage family type provided.
		/// </summary>
		/// <param name="item">The instance of the <c>DosingMessageFamily</c> object.</param>
		/// <returns>Filtered list collection of <c>DosingMessages</c></returns>
		public DosingMessages FilterInclude(DosingMessageFamily item)
		{
			// A null family here still becomes a one-element array and does not hit the null-array
			// shortcut.
			return FilterInclude(new List<DosingMessageFamily> { item }.ToArray());
		}
		/// <summary>
		/// Retrieves the dosing message collection that matches the dosingmessage type provided.
		/// </summary>
		/// <param name="items">Array of the instances of the <c>DosingMessageType</c> objects.
		/// if items is null, the collection returned this.</param>
		/// <returns>Filtered list collection of <c>DosingMessages</c></returns>
		public DosingMessages FilterInclude(DosingMessageType[] items)
		{
			if (items == null)
			{
				// A null filter returns this same instance, not a copy; callers that change the
				// result change the source.
				return this;
			}

			var list = new List<DosingMessage>();

			lock(this)
			{
				foreach (DosingMessage dm in this)
				{
					if (items.Contains(dm.Type))
					{
						// found a match
						list.Add(dm);
					}
				}
			}
			return new DosingMessages(list.ToArray());
		}

		/// <summary>
		/// Retrieves the dosing message collection that matches the dosingmessage type provided.
		/// </summary>
		/// <param name="item">The instance of the <c>DosingMessageType</c> object.
		/// if item is null, the collection returned this</param>
		/// <returns>Filtered list collection of <c>DosingMessages</c></returns>
		public DosingMessages FilterInclude(DosingMessageType item)
		{
			if (item == null)
			{
				return this;
			}

			var list = new List<DosingMessage>();
			lock(this)
			{
				foreach (DosingMessage dm in this)
				{
					if (dm.Type.Equals(item))
					{
						// found a match
						list.Add(dm);
					}
				}
			}
			return new DosingMessages(list.ToArray());
		}

		/// <summary>
		/// Retrieves the dosing message collection that excludes the messages in the categories
		/// provided.
		/// </summary>
		/// <param name="items">Array of the instances of the <c>DosingMessageType</c> objects.
		/// if items is null, the collection returned this.</param>
		/// <returns>Filtered list collection of <c>DosingMessages</c></returns>
		public DosingMessages FilterExclude(DosingMessageType[] items)
		{
			if (items == null)
			{
				return this;
			}

			var list = new List<DosingMessage>();
			lock(this)
			{
				foreach (DosingMessage dm in this)
				{
					if (!items.Contains(dm.Type))
					{
						list.Add(dm);
					}
				}
			}
			return new DosingMessages(list.ToArray());
		}

		/// <summary>
		/// Retrieves the dosing message collection that excludes the messages that match the provided type.
		/// </summary>
		/// <param name="item">The instance of the <c>DosingMessageType</c> object.
		/// If item is null, the collection returned is this</param>
		/// <returns>Filtered list collection of <c>DosingMessages</c></returns>
		public DosingMessages FilterExclude(DosingMessageType item)
		{
			if (item == null)
			{
				return this;
			}

			DosingMessageType[] items = new[] { item };
			return FilterExclude(items);
		}

		/// <summary>
		/// Retrieves the dosing message collection that matches the messages in the categories
		/// provided.
		/// </summary>
		/// <param name="items">Array of the instances of the <c>DosingMessageFamily</c> objects.
		/// if items is null, the collection returned this.</param>
		/// <returns>Filtered list collection of <c>DosingMessages</c></returns>
		public DosingMessages FilterInclude(DosingMessageFamily[] items)
		{
			if (items == null)
			{
				return this;
			}

			var list = new List<DosingMessage>();
			lock(this)
			{
				foreach (DosingMessage dm in this)
				{
					foreach (DosingMessageFamily item in items)
					{
						// A message is added once for each family in items that matches, so
						// duplicate families in items duplicate the messages.
						if (dm.Type.Family.Equals(item))
						{
							// found a match
							list.Add(dm);
						}
					}
				}
			}
			return new DosingMessages(list.ToArray());
		}

		/// <summary>
		/// Extracts the types names [using enum] of the messages in the collection.
		/// </summary>
		/// <returns>Dosing Message Type array</returns>
		public DosingMessageType[] GetDosingMessageTypes()
		{
			// Order follows first appearance in the collection; List.Contains makes this quadratic
			// in the number of distinct types.
			var amsgs = new List<DosingMessageType>();
			lock(this)
			{
				foreach (DosingMessage dm in this)
				{
					if (!amsgs.Contains(dm.Type))
					{
						amsgs.Add(dm.Type);
					}
				}
			}
			return amsgs.ToArray();
		}

		/// <summary>
		/// Extracts the family names [using enum] of the messages in the collection.
		/// </summary>
		/// <returns>Dosing Message Family array</returns>
		public DosingMessageFamily[] GetDosingMessageFamilies()
		{
			var amsgs = new List<DosingMessageFamily>();
			lock(this)
			{
				foreach (DosingMessage dm in this)
				{
					if (!amsgs.Contains(dm.Type.Family))
					{
						amsgs.Add(dm.Type.Family);
					}
				}
			}
			return amsgs.ToArray();
		}

		/// <summary>
		/// Get an empty collection.  No do not use this to check if
		/// you have data in the collection.  Use the count property
		/// instead.
		/// </summary>
		internal readonly static DosingMessages Empty = new DosingMessages();
	}
}
